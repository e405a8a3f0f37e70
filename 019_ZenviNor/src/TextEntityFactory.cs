/// <summary>
/// Builds vector geometry for a CAD text entity from loaded shape font files, and falls back to
/// CadTextOutliner when no matching font file is found or a glyph cannot be produced.
/// BuildTextEntity resolves the primary and big font names and picks the loaded files with
/// SelectFonts. MeasureText then walks the string: TryDecodeChar maps each character or %% code to
/// a glyph shape, and LayoutText scales, offsets and projects that shape into polyline children of
/// the drawing. Finally the drawing's transform gets the text rotation and any mirroring the
/// generation flags request.
/// </summary>
internal sealed class TextEntityFactory
{
    private readonly CadTextOutliner outliner = new CadTextOutliner();

    internal NodeBase5 BuildTextEntity(string isEmbed, ZenviNor.FileFormats.Cad.CadObjects.CadText cadText, CadRenderer converter, TransformEntry render, ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint insertPoint)
    {
        string text;
        VisitableNode2 drawing = new VisitableNode2();
        string cadPrimaryFont;
        // The style may be null, in which case GetBigFontName returns the suffix alone.
        ZenviNor.FileFormats.Cad.CadTables.CadStyleTableObject cadStyleTableObject = TextGeometryHelper.FindStyle(converter.GetEldeTix(), cadText.StyleType, null);
        // isEmbed is used as the primary font file name. It gets the resource-string suffix when
        // it lacks it, so it can match loaded file names.
        if (!isEmbed.EndsWith(ResourceStrings2.GetString(-923314413)))
        {
            cadPrimaryFont = isEmbed + ResourceStrings2.GetString(-923314413);
            isEmbed = cadPrimaryFont;
        }

        text = GetBigFontName(cadStyleTableObject);
        // Both names are lowercased here. SelectFonts lowercases the file names and the primary
        // name but not the big font name.
        LinetypeFile[] array = SelectFonts(converter.shxFonts, isEmbed.ToLower(), text.ToLower());
        LinetypeFile cadFont = array[0];
        LinetypeFile cadBigFont2 = array[1];
        // When neither font is loaded, the outliner renders the text instead.
        if (cadFont == null && cadBigFont2 == null)
        {
            return outliner.CreateShape(cadText, converter, render, insertPoint);
        }

        // The big font, when present, decides the glyph kind and advance. The array passed on
        // holds the primary, big and main fonts in that order.
        LinetypeFile cadMainFont = cadBigFont2 ?? cadFont;
        double textHeight = cadText.TextHeight;
        // MeasureText fills drawing with glyph polylines. A result of -1 means a glyph was
        // missing, and the partly filled drawing is discarded in favour of the outliner's shape.
        if (MeasureText(TextHelpers2.NormalizeText(cadText.DefaultValue), textHeight, converter, new LinetypeFile[3]
        {
            cadFont,
            cadBigFont2,
            cadMainFont
        }, render, insertPoint, cadText.ScaleX, drawing) == -1.0)
        {
            return outliner.CreateShape(cadText, converter, render, insertPoint);
        }

        // The bounds start inverted at the float maximum, so Recalculate can shrink them to the
        // drawing's extent under a fresh transform.
        var xmin = new Vector3D2(3.4028234663852886E+38, 3.4028234663852886E+38);
        drawing.SetCurrent(new Transform2());
        Vector3D2 ymdr = new Vector3D2(-3.4028234663852886E+38, -3.4028234663852886E+38);
        drawing.Recalculate(ref xmin, ref ymdr, drawing.GetCurrent(), false);
        // Rotations below about 1e-4 are ignored. Inside an insert, each glyph gets its own
        // transform that rotates about the insertion point, with the renderer's translation added
        // in X and subtracted in Y and Z. Otherwise the whole drawing rotates about its lower-left
        // bound.
        if (System.Math.Abs(cadText.TextRotation) > 9.999999747378752E-05)
        {
            if (converter.PeekInsert() != null)
            {
                for (int i = 0; i < drawing.ChildCount(); i++)
                {
                    ShapeGroup cadTextPrimitive = (ShapeGroup)drawing[i];
                    cadTextPrimitive.SetCurrent(new Transform2());
                    cadTextPrimitive.GetCurrent().RotateAt(cadText.TextRotation, new Vector3D2(insertPoint.X + converter.GetTransform().GetElements()[0, 3], insertPoint.Y - converter.GetTransform().GetElements()[1, 3], insertPoint.Z - converter.GetTransform().GetElements()[2, 3]));
                }
            }
            else
            {
                drawing.GetCurrent().RotateAt(cadText.TextRotation, new Vector3D2(xmin.GetX(), xmin.GetY()));
            }
        }

        // Flag 4 or 6 scales Y by -1 and flag 2 or 6 scales X by -1, so 6 applies both. Each flip
        // translates by the transform's current offsets, scales, then translates back along the
        // flipped axis only.
        if (cadText.GenerationFlag == 4 || cadText.GenerationFlag == 6)
        {
            double num = drawing.GetCurrent().GetOffsetX();
            double num2 = drawing.GetCurrent().GetOffsetY();
            drawing.GetCurrent().Translate(num, num2);
            drawing.GetCurrent().Scale(1.0, -1.0);
            drawing.GetCurrent().Translate(0.0 - num, 0.0);
        }

        if (cadText.GenerationFlag == 2 || cadText.GenerationFlag == 6)
        {
            double num4 = drawing.GetCurrent().GetOffsetX();
            double num5 = drawing.GetCurrent().GetOffsetY();
            drawing.GetCurrent().Translate(num4, num5);
            drawing.GetCurrent().Scale(-1.0, 1.0);
            drawing.GetCurrent().Translate(0.0, 0.0 - num5);
        }

        return drawing;
    }

    internal static double MeasureText(string value, double targetHeight, CadRenderer cadConverter, LinetypeFile[] fontFiles, TransformEntry render, ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint insertPoint, double cadWidthScale, VisitableNode2 every)
    {
        if (cadConverter.GetRasterizationOptions().Quality.TextThicknessNormalization)
        {
            // With thickness normalization on, every glyph polyline uses a new TransformEntry for
            // the same owner, built with 1e-6.
            render = new TransformEntry(render.GetOwner(), 1E-06f);
        }

        // Running X advance, starting at 0 and passed to LayoutText as each glyph's dx.
        double num = 0.0;
        // Space width factor: 1.0 when the main font's name starts with the resource-string
        // prefix, otherwise 0.6.
        double num10 = fontFiles[2].GetDefinition().Name.StartsWith(ResourceStrings2.GetString(-923311313)) ? 1.0 : 0.6;
        Vector3D2 ymdr = null;
        for (int i = 0; i < value.Length; i++)
        {
            char c = value[i];
            // TryDecodeChar may consume several characters and writes the last consumed index back
            // into i, so the loop's i++ moves past the sequence. A false result, for '%%' followed
            // by anything other than a digit or '%', skips both percent signs and the character
            // after them without output.
            if (TryDecodeChar(value, i, targetHeight, cadConverter.GetEldeTix().SpecifiedEncoding, fontFiles[0], fontFiles[1], out PolylineBounds drawingCadShape, out i))
            {
                // A sequence that yields no glyph, even after the '?' fallback, aborts measurement
                // with -1.
                if (drawingCadShape == null)
                {
                    return -1.0;
                }

                Vector3D2 ymdr2 = PointExtensions2.Clone(drawingCadShape.GetExtent());
                // ymdr accumulates each glyph's scratch point Y. From the second glyph on, the Y
                // of the extent vector is raised by that running total before layout.
                if (ymdr == null)
                {
                    ymdr = new Vector3D2(0.0, drawingCadShape.scratchPoint.GetY());
                }
                else
                {
                    Vector3D2 ymi = drawingCadShape.GetExtent();
                    ymi.SetY(ymi.GetY() + ymdr.GetY());
                    ymdr.SetY(ymdr.GetY() + drawingCadShape.scratchPoint.GetY());
                }

                // Each glyph is placed at the current advance with no vertical shift. Its kind
                // comes from the primary font, or from the big font when there is no primary font.
                LayoutText(
                    drawingCadShape, 
                    insertPoint, 
                    cadWidthScale,
                    num, 
                    0.0, 
                    every, 
                    cadConverter,
                    render, 
                    fontFiles[0]?.GetKind() ?? fontFiles[1].GetKind(), 
                    null);

                // A space advances by its extent width, read before layout, times the factor; an
                // extent of 2.0 with factor 0.6 gives 1.2. Any other character advances by its
                // advance for the main font kind, scaled by cadWidthScale.
                if (c == ' ')
                {
                    num += ymdr2.GetX() * num10;
                }
                else
                {
                    num += cadWidthScale * drawingCadShape.GetAdvance(fontFiles[2].GetKind());
                }
            }
        }
        // BuildTextEntity only tests this total for -1.
        return num;
    }

    internal static bool TryDecodeChar(string text, int charIndex, double reqHeight, ZenviNor.CodePages codePage, LinetypeFile cadFont, LinetypeFile cadBigFont, out PolylineBounds cadShape, out int endCharIndex)
    {
        char c = text[charIndex];
        LinetypeFile cadMainFont = cadBigFont ?? cadFont;
        cadShape = null;
        // endCharIndex starts at charIndex, so an ordinary character consumes one position.
        endCharIndex = charIndex;
        if (c == '%' && charIndex < text.Length - 2 && text[charIndex + 1] == '%')
        {
            // '%%' followed by three digits, such as '%%176', is read as a glyph number. The
            // number is looked up in the main font and then in the primary font, and the four
            // extra characters are consumed.
            if (charIndex < text.Length - 4 && char.IsDigit(text[charIndex + 2]) && char.IsDigit(text[charIndex + 3]) && char.IsDigit(text[charIndex + 4]))
            {
                if (uint.TryParse(text.Substring(charIndex + 2, 3), out uint result))
                {
                    cadShape = cadMainFont.GetScaledLinetype(result, reqHeight);
                    if (cadShape == null && cadFont != null)
                    {
                        cadShape = cadFont.GetLinetype(result, reqHeight, 1.0);
                    }

                    charIndex += 4;
                    endCharIndex = charIndex;
                }
                else
                {
                    // If the parse fails, the '%' glyph itself is used and only one character is
                    // consumed.
                    cadShape = cadMainFont.GetScaledLinetype(c, reqHeight);
                }
            }
            else
            {
                // For '%%%', a literal '%' comes from the main font and only the first '%' is
                // consumed. The check at charIndex < text.Length - 2 keeps text[charIndex + 2] in
                // range.
                if (text[charIndex + 2] == '%')
                {
                    cadShape = cadMainFont.GetScaledLinetype(c, reqHeight);
                    cadShape?.ApplyKind(cadMainFont.GetKind(), cadBigFont);
                    if (cadShape == null && cadFont != null)
                    {
                        cadShape = cadFont.GetLinetype(c, reqHeight, 1.0);
                    }
                }
                else
                {
                    // Any other '%%x' returns false with the index set on x, so no glyph is
                    // produced for it.
                    endCharIndex = charIndex + 2;
                    return false;
                }
            }
        }
        else if (cadMainFont.GetKind() == CharsetKind.BigFont)
        {
            // With a big font as the main font, the character is encoded with the big font's code
            // page, or with the page derived from codePage when the font names none. When
            // GetCharCode reports a two-character unit, one extra character is consumed.
            string codeText = ((cadBigFont.GetDefinition().GetCodePageName() == string.Empty) || (cadBigFont.GetDefinition().GetCodePageName() == null)) ? ZenviNor.CodePagesConvertHelper.GetCode(codePage) : cadBigFont.GetDefinition().GetCodePageName();
            char nextChar = (charIndex < text.Length - 1) ? text[charIndex + 1] : '\0';
            bool unicode = false;
            uint nativeValue = GlyphPathBuilder.GetCharCode(cadBigFont.GetKind(), c, nextChar, ref unicode, System.Text.Encoding.GetEncoding(codeText));
            if (unicode)
            {
                endCharIndex++;
            }

            cadShape = cadBigFont.GetScaledLinetype(nativeValue, reqHeight);
            cadShape?.ApplyBigFont(cadMainFont, cadBigFont, reqHeight);
            cadShape?.ApplyKind(cadMainFont.GetKind(), cadBigFont);
            if (cadShape == null && cadFont != null)
            {
                cadShape = cadFont.GetLinetype(c, reqHeight, 1.0);
            }
        }
        else
        {
            // Any other main font looks up the character directly at scale 1.0.
            cadShape = cadMainFont.GetLinetype(c, reqHeight, 1.0);
        }

        // A missing glyph falls back to '?' from the big font and then from the primary font.
        // cadShape can still be null afterwards, which MeasureText treats as failure.
        if (cadShape == null)
        {
            char c2 = '?';
            if (cadBigFont != null && cadBigFont.GetDefinition() != null)
            {
                string codeText2 = ((cadBigFont.GetDefinition().GetCodePageName() == string.Empty) || (cadBigFont.GetDefinition().GetCodePageName() == null)) ? ZenviNor.CodePagesConvertHelper.GetCode(codePage) : cadBigFont.GetDefinition().GetCodePageName();
                bool unicode2 = false;
                cadShape = cadBigFont.GetScaledLinetype(GlyphPathBuilder.GetCharCode(cadBigFont.GetKind(), c2, '\0', ref unicode2, System.Text.Encoding.GetEncoding(codeText2)), reqHeight);
            }

            cadShape?.ApplyKind(cadMainFont.GetKind(), cadBigFont);
            if (cadShape == null && cadFont != null)
            {
                cadShape = cadFont.GetLinetype('?', reqHeight, 1.0);
            }
        }

        // True means a glyph lookup was attempted, whether or not cadShape was found.
        return true;
    }

    internal static bool TryGetFontName(ZenviNor.FileFormats.Cad.EldeTix eldeTix, string textStyle, out string fontFile)
    {
        // Stays empty when no style matches.
        fontFile = string.Empty;
        ZenviNor.FileFormats.Cad.CadTables.CadStyleTableObject cadStyleTableObject = TextGeometryHelper.FindStyle(eldeTix, textStyle, null);
        if (cadStyleTableObject == null)
        {
            return false;
        }

        fontFile = cadStyleTableObject.PrimaryFontName;
        // Returns true only when the style has no first xdata string and its primary font name
        // lacks the resource-string suffix. fontFile is set from the style either way.
        return string.IsNullOrEmpty(TextGeometryHelper.GetFirstXdataString(cadStyleTableObject.XdataContainer.GetAcadData())) && !fontFile.EndsWith(ResourceStrings2.GetString(-923312038));
    }

    internal static string GetBigFontName(ZenviNor.FileFormats.Cad.CadTables.CadStyleTableObject style)
    {
        string text = string.Empty;
        if (style != null && !string.IsNullOrEmpty(style.BigFontName))
        {
            text = style.BigFontName;
        }

        // The result always ends with the suffix, so a missing style or big font name yields the
        // suffix alone.
        if (!text.EndsWith(ResourceStrings2.GetString(-923314413)))
        {
            text += ResourceStrings2.GetString(-923314413);
        }

        return text;
    }

    internal static LinetypeFile[] SelectFonts(LinetypeFile[] cadShapeFiles, string textFile, string bigTextFile)
    {
        LinetypeFile cadFont = null;
        LinetypeFile cadBigFont = null;
        if (cadShapeFiles != null)
        {
            for (int i = 0; i < cadShapeFiles.Length; i++)
            {
                LinetypeFile cadShapeFile = cadShapeFiles[i];
                // Files that are not big fonts match the primary name, with both sides lowercased.
                // A big font file is matched against bigTextFile as given, so that argument must
                // already be lowercase.
                if (cadShapeFile.GetKind() != CharsetKind.BigFont && string.Equals(cadShapeFile.GetName().ToLower(), textFile.ToLower()))
                {
                    cadFont = cadShapeFile;
                }

                if (cadShapeFile.GetKind() == CharsetKind.BigFont && !string.IsNullOrEmpty(bigTextFile) && string.Equals(cadShapeFile.GetName().ToLower(), bigTextFile))
                {
                    cadBigFont = cadShapeFile;
                }

                // Stops once the primary font is found and the big font is either found or not
                // requested. Otherwise the scan runs to the end, and either slot may stay null.
                if (cadFont != null && (cadBigFont != null || string.IsNullOrEmpty(bigTextFile)))
                {
                    break;
                }
            }
        }
        // Index 0 holds the primary font and index 1 the big font.
        return new LinetypeFile[2] { cadFont, cadBigFont };
    }

    internal static void LayoutText(PolylineBounds shape, ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint insertion, double widthScale, double dx, double dy, VisitableNode2 drawing, CadRenderer context, TransformEntry render, CharsetKind shapeFileType, Vector3D2 originshift)
    {

		// A null originshift is treated as zero.
		if (originshift == null) {
			originshift = new Vector3D2();
		}

		// A width scale differing from 1 by more than about 1e-4 multiplies every point's X in
		// place, changing the shape passed in.
		if (System.Math.Abs(widthScale - 1.0) > 9.999999747378752E-05) {
             PointSequence[] array2 = shape.GetSequences();
			foreach (PointSequence gparray in array2) {
				System.Collections.Generic.List<Vector3D2>.Enumerator enumerator = gparray.GetPoints().GetEnumerator();
				try {
					while (enumerator.MoveNext()) {
						Vector3D2 ygpy = enumerator.Current;
						ygpy.SetX(ygpy.GetX() * widthScale);
					}
				} finally {
					enumerator.Dispose();
				}
			}
		}

		Vector3D2 ymdr;
        // Shapes glyphs are shifted so their minimum X lands at the insertion X plus dx, and their
        // extent Y is subtracted from the insertion Y. Unifont and big-font glyphs get the same Y
        // shift without the minimum-X correction, and other kinds are not offset.
        if (shapeFileType == CharsetKind.Shapes) {
			Vector3D2 ygpy2 = PointExtensions2.Clone(shape.GetExtent());
			shape = shape.Offset(new Vector3D2(- shape.minPoint.GetX() + insertion.X + dx, insertion.Y - ygpy2.GetY() + dy));
		}

		if (shapeFileType == CharsetKind.Unifont) {
			shape = shape.Offset(new Vector3D2(insertion.X + dx, insertion.Y - (ymdr = PointExtensions2.Clone(shape.GetExtent())).GetY() + dy));
		}

		if (shapeFileType == CharsetKind.BigFont) {
			shape = shape.Offset(new Vector3D2(insertion.X + dx, insertion.Y - (ymdr = PointExtensions2.Clone(shape.GetExtent())).GetY() + dy));
		}

        // Each point sequence becomes one polyline child. Its points are projected through the
        // renderer's transform and quality settings and then shifted by originshift.
        PointSequence[] array3 = shape.GetSequences();
		foreach (PointSequence gparray2 in array3) {
			System.Collections.Generic.List<Vector3D2> vertices = new System.Collections.Generic.List<Vector3D2>();
			System.Collections.Generic.List<Vector3D2>.Enumerator enumerator = gparray2.GetPoints().GetEnumerator();
			try {
				while (enumerator.MoveNext()) {
					Vector3D2 ymiPoint4 = enumerator.Current ;
					Vector3D2 point3D6 = EntityRendererBase.ProjectPoint(new ZenviNor.Primitives.Point3D(ymiPoint4.GetX(), ymiPoint4.GetY(), ymiPoint4.GetZ()), context.GetTransform(), context.GetRasterizationQuality());
					point3D6.SetX(point3D6.GetX() + originshift.GetX());
					point3D6.SetY(point3D6.GetY() + originshift.GetY());
					vertices.Add(point3D6);
				}
			} finally {
				enumerator.Dispose();
			}

			ShapeGroup shape3 = PolylineConverter.CreatePolylineEntity(render, vertices, null, 0.0);
			drawing.AddChild(shape3);
		}
	}
}
