internal static partial class ShapeLayoutHelper2
{
	/// <summary>
	/// Builds a text frame. When the outline defaults ask for more than one column, it returns a
	/// group holding one text box per column, placed side by side; otherwise it returns a single
	/// box. Only the first box receives the format's paragraphs, and the column boxes get the index
	/// values set through fevc and fewd.
	/// </summary>
	internal static ZenbeMex.Drawing.ShapeBase BuildTextBoxColumns(ShapeFormat3 format, System.Drawing.RectangleF bounds, ZenbeMex.DocumentBase document)
	{
		ChartDefaults defaults = format.GetOutline().dhka();
		int columnCount = defaults.bxmd();
		// A column count of zero, one or a negative number takes the single-box path below.
		if (columnCount > 1)
		{
			ZenbeMex.Drawing.GroupShape groupShape = new ZenbeMex.Drawing.GroupShape(document);
			groupShape.Width = UnitConverter4.dosr(bounds.Width);
			groupShape.Height = UnitConverter4.dosr(bounds.Height);
			// Example: bounds 300 wide with 3 columns give a columnWidth of 100 in the units of
			// the bounds.
			double columnWidth = bounds.Width / columnCount;
			double left = 0.0;
			ZenbeMex.Drawing.Shape[] columns = new ZenbeMex.Drawing.Shape[columnCount];
			for (int i = 0; i < columnCount; i++)
			{
				// Unless MathUtil.adyp holds for the group width, each column's width is feub()
				// scaled by dosr(columnWidth) over the group width, which for equal columns is one
				// share each. Otherwise every column takes the full feub().
				double width = ((!MathUtil.adyp(groupShape.Width)) ? (UnitConverter4.dosr(columnWidth) / groupShape.Width * groupShape.feub()) : groupShape.feub());
				// Every column uses the group's full feuc() as its height.
				double height = groupShape.feuc();
				columns[i] = CreateTextBox(format, document, width, height, left, i == 0);
				// Inner gaps are split evenly: each side of a column gets half of the bxmh
				// spacing, so two neighbours together leave the whole spacing between them.
				columns[i].TextBox.InternalMarginLeft = UnitConverter4.dosx(defaults.bxmh()) / 2.0;
				columns[i].TextBox.InternalMarginRight = UnitConverter4.dosx(defaults.bxmh()) / 2.0;
				// Columns get 1-based positions through fevc; fewd is raised to feva()+1 only
				// while feva() is below the column count.
				columns[i].fevc(i + 1);
				if (columns.Length > columns[i].feva())
				{
					columns[i].fewd(columns[i].feva() + 1);
				}
				groupShape.AppendChild(columns[i]);
				// left accumulates in the same units as width, so column i starts where column i-1
				// ends.
				left += width;
			}
			// The outer edges drop the half spacing and take the frame's own left and right
			// margins, overriding what the loop set on the first and last columns.
			columns[0].TextBox.InternalMarginLeft = UnitConverter4.dosx(defaults.bxlw());
			columns[columns.Length - 1].TextBox.InternalMarginRight = UnitConverter4.dosx(defaults.bxlv());
			// Auto-fit is applied only to the last column, so any overflow clone is based on the
			// final column.
			ApplyAutoFit(columns[columns.Length - 1], defaults);
			return groupShape;
		}
		// Single-box path: one text box covering the full bounds, placed at left 0.
		double shapeWidth = UnitConverter4.dosr(bounds.Width);
		double shapeHeight = UnitConverter4.dosr(bounds.Height);
		ZenbeMex.Drawing.Shape shape = CreateTextBox(format, document, shapeWidth, shapeHeight, 0.0, true);
		ApplyAutoFit(shape, defaults);
		return shape;
	}

	private static ZenbeMex.Drawing.Shape CreateTextBox(ShapeFormat3 format, ZenbeMex.DocumentBase document, double width, double height, double left, bool fillText)
	{
		ChartDefaults defaults = format.GetOutline().dhka();
		// Margins, anchor, layout flow and wrap mode all come from the same outline defaults;
		// callers may overwrite the margins afterwards, as the column path does.
		ZenbeMex.Drawing.Shape shape = new ZenbeMex.Drawing.Shape(document, ZenbeMex.Drawing.ShapeType.TextBox);
		shape.Width = width;
		shape.Height = height;
		// With Stroked and Filled both off, the box has neither an outline nor a fill.
		shape.Stroked = false;
		shape.Filled = false;
		shape.TextBox.InternalMarginBottom = UnitConverter4.dosx(defaults.bxlt());
		shape.TextBox.InternalMarginLeft = UnitConverter4.dosx(defaults.bxlw());
		shape.TextBox.InternalMarginRight = UnitConverter4.dosx(defaults.bxlv());
		shape.TextBox.InternalMarginTop = UnitConverter4.dosx(defaults.bxlu());
		shape.TextBox.fezq(TextLayoutConverter.ToTextBoxAnchor(defaults.bxlx()));
		shape.TextBox.LayoutFlow = TextLayoutConverter.ToLayoutFlow(defaults.bxmk(), false);
		shape.TextBox.TextBoxWrapMode = defaults.bxmm();
		// FitShapeToText is turned on here only when bxlp() is a DefaultHandler; ApplyAutoFit may
		// still turn it on later.
		shape.TextBox.FitShapeToText = (object)defaults.bxlp() is DefaultHandler;
		shape.Left = left;
		if (fillText)
		{
			AppendParagraphs(format, shape);
		}
		// Trimming runs even for boxes that received no paragraphs.
		TrimParagraphs(defaults, shape);
		return shape;
	}

	private static void TrimParagraphs(ChartDefaults defaults, ZenbeMex.Drawing.Shape shape)
	{
		// Empty list-item paragraphs are removed from each end repeatedly, until the end paragraph
		// has content, is not a list item, or none are left. Empty paragraphs in the middle stay.
		while (shape.FirstParagraph != null && !shape.FirstParagraph.HasChildNodes && shape.FirstParagraph.IsListItem)
		{
			shape.FirstParagraph.Remove();
		}
		while (shape.LastParagraph != null && !shape.LastParagraph.HasChildNodes && shape.LastParagraph.IsListItem)
		{
			shape.LastParagraph.Remove();
		}
		// When bxmi() is false, the outer spacing is cleared: no space before the first paragraph
		// and none after the last.
		if (!defaults.bxmi())
		{
			ZenbeMex.Paragraph firstParagraph = shape.FirstParagraph;
			if (firstParagraph != null)
			{
				firstParagraph.ParagraphFormat.SpaceBefore = 0.0;
			}
			ZenbeMex.Paragraph lastParagraph = shape.LastParagraph;
			if (lastParagraph != null)
			{
				lastParagraph.ParagraphFormat.SpaceAfter = 0.0;
			}
		}
	}

	private static void ApplyAutoFit(ZenbeMex.Drawing.Shape shape, ChartDefaults defaults)
	{
		// Only Overflow and FitShape act; any other bxml() value leaves the shape as built.
		switch (defaults.bxml())
		{
		case ShapeFill.Overflow:
			// Overflow does nothing when the wrap mode is None.
			if (defaults.bxmm() != ZenbeMex.Drawing.TextBoxWrapMode.None)
			{
				ZenbeMex.Drawing.Shape source = shape;
				// nextId is taken before fewd changes. Example: with feva() at 2, the source's
				// fewd becomes 3 and the clone gets fevc(3) and fewd(0).
				int nextId = source.feva() + 1;
				source.fewd(source.feva() + 1);
				// The clone made with Clone(false) is appended to the first paragraph of the first
				// section's body, which requires shape.Document to be a ZenbeMex.Document.
				ZenbeMex.Drawing.Shape overflow = (ZenbeMex.Drawing.Shape)source.Clone(false);
				overflow.fevc(nextId);
				overflow.fewd(0);
				((ZenbeMex.Document)shape.Document).FirstSection.Body.FirstParagraph.AppendChild(overflow);
			}
			break;
		case ShapeFill.FitShape:
			shape.TextBox.FitShapeToText = true;
			break;
		}
	}

	private static void AppendParagraphs(ShapeFormat3 format, ZenbeMex.Drawing.Shape shape)
	{
		// One dictionary per box: paragraphs with the same list key share one list and keep
		// counting, while each call here starts its own lists.
		StringIntDictionary listIds = new StringIntDictionary();
		foreach (Paragraph3 item in format.GetOutline().dhkb())
		{
			shape.AppendChild(CreateParagraph(item, shape.Document, listIds));
		}
	}

	private static ZenbeMex.Paragraph CreateParagraph(Paragraph3 source, ZenbeMex.DocumentBase document, StringIntDictionary listIds)
	{
		ZenbeMex.Paragraph paragraph = new ZenbeMex.Paragraph(document);
		// maxSize is the largest enbm() among the child items, starting from 0; ComputeIndent uses
		// it for proportional spacing, so a paragraph without children gives 0.
		double maxSize = 0.0;
		foreach (ChildNode2 item in source.GetChildren())
		{
			maxSize = System.Math.Max(maxSize, item.egim().ebbq().enbm());
			// A child may convert to zero, one or several nodes; all of them are appended in
			// order.
			ZenbeMex.Node[] nodes = ConvertNode(item, document);
			foreach (ZenbeMex.Node child in nodes)
			{
				paragraph.AppendChild(child);
			}
		}
		ApplyParagraphFormat(paragraph, source, maxSize);
		ApplyListFormat(paragraph, source, listIds);
		// When ebcd() holds on the run properties and the last child is an IParagraphHost, that
		// child's runs are passed to fhli.
		IParagraphHost host = paragraph.LastChild as IParagraphHost;
		if (source.EnsureRunProps().ebcd() && host != null)
		{
			paragraph.fhli(host.GetRuns());
		}
		return paragraph;
	}

	private static void ApplyListFormat(ZenbeMex.Paragraph paragraph, Paragraph3 source, StringIntDictionary listIds)
	{
		ParagraphFormat4 format = source.EnsureParagraphProps();
		// A paragraph with an outline level above 0 but no list info gets a new TypedValue set
		// from a string-table entry. This writes into the source's paragraph properties, so later
		// reads such as BuildListKey see it.
		if (format.GetOutlineLevel() > 0 && format.GetListInfo() == null)
		{
			format.SetListInfo(new TypedValue());
			format.GetListInfo().Set(StringTable.cgza(1247150924));
		}
		// Paragraphs without list numbering leave here without a list id.
		if (!format.HasListNumbering())
		{
			return;
		}
		int listId = GetOrCreateListId(listIds, source, paragraph.Document);
		// The list id is stored under property key 1120; paragraphs with the same key reuse the
		// same id.
		paragraph.fhlu().eekw(1120, listId);
		// Inherited values come from fhmq().fgfg() when fhmq() exists, and otherwise from the
		// paragraph's own fhlv() bag.
		PropertyBag4 props = ((paragraph.fhmq() == null) ? paragraph.fhlv() : paragraph.fhmq().fgfg());
		// Each inherit flag is true when its info object is missing or its own flag (dbsl, bqui,
		// ckoo) is set.
		bool inheritFill = format.GetOutlineInfo() == null || format.GetOutlineInfo().dbsl();
		bool inheritFont = format.GetFrameInfo() == null || format.GetFrameInfo().bqui();
		bool inheritSize = format.GetShadingInfo() == null || format.GetShadingInfo().ckoo();
		FillFormat2 fill = ((!inheritFill) ? new FormulaNode(format.GetOutlineInfo().dbsm()) : ((FillFormat2)TextLayoutConverter.NullIfBtr(props.eeky(830))));
		// An explicit font goes through ResolveThemeFont, which falls back to
		// PropertyId.MinorLatin.
		ThemeFontReference font = ((!inheritFont) ? ResolveThemeFont(format.GetFrameInfo().bquj(), PropertyId.MinorLatin, paragraph.Document.fcrz()) : ((ThemeFontReference)props.eeky(230)));
		int size = ((!inheritSize) ? format.GetShadingInfo().ckom(props) : props.OutlineLevel());
		// Fill (830) and font (230) are written only when they are non-null, while size (190) is
		// always written.
		if (fill != null)
		{
			paragraph.fhlv().eekw(830, fill);
		}
		if (font != null)
		{
			paragraph.fhlv().eekw(230, font);
		}
		paragraph.fhlv().eekw(190, size);
	}

	private static int GetOrCreateListId(StringIntDictionary listIds, Paragraph3 source, ZenbeMex.DocumentBase document)
	{
		// Ids are cached per key in listIds, so a new list is created only for the first paragraph
		// with a given key.
		string key = BuildListKey(source);
		if (!listIds.ContainsKey(key))
		{
			TypedValue listInfo = source.EnsureParagraphProps().GetListInfo();
			ZenbeMex.Lists.List list;
			switch (listInfo.GetKind())
			{
			// Picture bullets: the image bytes become an inline image shape sized to the image's
			// own point size. It is registered with fgkh, and the returned id is attached to level
			// 0 of a bullet list.
			case ShapeCurve.Picture:
			{
				ZenbeMex.Drawing.Shape shape = new ZenbeMex.Drawing.Shape(document, ZenbeMex.Drawing.ShapeType.Image);
				shape.ImageData.ImageBytes = listInfo.GetObject().ceju();
				shape.WrapType = ZenbeMex.Drawing.WrapType.Inline;
				ZenbeMex.Drawing.ImageSize imageSize = shape.ImageData.ImageSize;
				shape.fett(imageSize.WidthPoints, imageSize.HeightPoints);
				int pictureBulletId = document.Lists.fgkh(shape);
				list = document.Lists.Add(ZenbeMex.Lists.ListTemplate.BulletDefault);
				list.ListLevels[0].fgnm(pictureBulletId);
				break;
			}
			case ShapeCurve.Character:
				list = document.Lists.Add(ZenbeMex.Lists.ListTemplate.NumberDefault);
				// Only the first character of the list string becomes the number format.
				list.ListLevels[0].NumberFormat = listInfo.GetString()[0].ToString();
				break;
			default:
			{
				list = document.Lists.Add(ZenbeMex.Lists.ListTemplate.NumberDefault);
				// Kinds that have no case in ApplyNumberStyle keep the level 0 settings of the
				// NumberDefault template.
				ApplyNumberStyle(list.ListLevels[0], listInfo.GetKind());
				break;
			}
			}
			// Only level 0 is configured: it gets a single list-aligned tab stop at 0, and
			// property 1160 is set to 0.
			ZenbeMex.TabStopCollection tabStopCollection = new ZenbeMex.TabStopCollection();
			tabStopCollection.Add(new ZenbeMex.TabStop(0.0, ZenbeMex.TabAlignment.List, ZenbeMex.TabLeader.None));
			list.ListLevels[0].fgnv().cghf(tabStopCollection);
			list.ListLevels[0].fgnv().eekw(1160, 0);
			listIds.Add(key, list.ListId);
		}
		return listIds[key];
	}

	private static void ApplyNumberStyle(ZenbeMex.Lists.ListLevel level, ShapeCurve scheme)
	{
		// Each scheme sets a number style and one of five shared format entries. Every ParenBoth
		// case uses one entry, every ParenR case a second, every Period case a third, every Plain
		// case a fourth and every Minus case a fifth. Schemes without a case leave the level
		// unchanged.
		switch (scheme)
		{
		case ShapeCurve.AlphaLcParenBoth:
			level.NumberStyle = ZenbeMex.NumberStyle.LowercaseLetter;
			level.NumberFormat = StringTable.cgza(1247150907);
			break;
		case ShapeCurve.AlphaUcParenBoth:
			level.NumberStyle = ZenbeMex.NumberStyle.UppercaseLetter;
			level.NumberFormat = StringTable.cgza(1247150907);
			break;
		case ShapeCurve.AlphaLcParenR:
			level.NumberStyle = ZenbeMex.NumberStyle.LowercaseLetter;
			level.NumberFormat = StringTable.cgza(1247150897);
			break;
		case ShapeCurve.AlphaUcParenR:
			level.NumberStyle = ZenbeMex.NumberStyle.UppercaseLetter;
			level.NumberFormat = StringTable.cgza(1247150897);
			break;
		case ShapeCurve.AlphaLcPeriod:
			level.NumberStyle = ZenbeMex.NumberStyle.LowercaseLetter;
			level.NumberFormat = StringTable.cgza(1247150888);
			break;
		case ShapeCurve.AlphaUcPeriod:
			level.NumberStyle = ZenbeMex.NumberStyle.UppercaseLetter;
			level.NumberFormat = StringTable.cgza(1247150888);
			break;
		case ShapeCurve.ArabicParenBoth:
			level.NumberStyle = ZenbeMex.NumberStyle.Arabic;
			level.NumberFormat = StringTable.cgza(1247150907);
			break;
		case ShapeCurve.ArabicParenR:
			level.NumberStyle = ZenbeMex.NumberStyle.Arabic;
			level.NumberFormat = StringTable.cgza(1247150897);
			break;
		case ShapeCurve.ArabicPeriod:
			level.NumberStyle = ZenbeMex.NumberStyle.Arabic;
			level.NumberFormat = StringTable.cgza(1247150888);
			break;
		case ShapeCurve.ArabicPlain:
			level.NumberStyle = ZenbeMex.NumberStyle.Arabic;
			level.NumberFormat = StringTable.cgza(1247179712);
			break;
		case ShapeCurve.RomanLcParenBoth:
			level.NumberStyle = ZenbeMex.NumberStyle.LowercaseRoman;
			level.NumberFormat = StringTable.cgza(1247150907);
			break;
		case ShapeCurve.RomanUcParenBoth:
			level.NumberStyle = ZenbeMex.NumberStyle.UppercaseRoman;
			level.NumberFormat = StringTable.cgza(1247150907);
			break;
		case ShapeCurve.RomanLcParenR:
			level.NumberStyle = ZenbeMex.NumberStyle.LowercaseRoman;
			level.NumberFormat = StringTable.cgza(1247150897);
			break;
		case ShapeCurve.RomanUcParenR:
			level.NumberStyle = ZenbeMex.NumberStyle.UppercaseRoman;
			level.NumberFormat = StringTable.cgza(1247150897);
			break;
		case ShapeCurve.RomanLcPeriod:
			level.NumberStyle = ZenbeMex.NumberStyle.LowercaseRoman;
			level.NumberFormat = StringTable.cgza(1247150888);
			break;
		case ShapeCurve.RomanUcPeriod:
			level.NumberStyle = ZenbeMex.NumberStyle.UppercaseRoman;
			level.NumberFormat = StringTable.cgza(1247150888);
			break;
		// The three circled-number schemes map to the same style and format.
		case ShapeCurve.CircleNumDbPlain:
			level.NumberStyle = ZenbeMex.NumberStyle.NumberInCircle;
			level.NumberFormat = StringTable.cgza(1247179712);
			break;
		case ShapeCurve.CircleNumWdBlackPlain:
			level.NumberStyle = ZenbeMex.NumberStyle.NumberInCircle;
			level.NumberFormat = StringTable.cgza(1247179712);
			break;
		case ShapeCurve.CircleNumWdWhitePlain:
			level.NumberStyle = ZenbeMex.NumberStyle.NumberInCircle;
			level.NumberFormat = StringTable.cgza(1247179712);
			break;
		// The Db variants map exactly like their plain Arabic counterparts.
		case ShapeCurve.ArabicDbPeriod:
			level.NumberStyle = ZenbeMex.NumberStyle.Arabic;
			level.NumberFormat = StringTable.cgza(1247150888);
			break;
		case ShapeCurve.ArabicDbPlain:
			level.NumberStyle = ZenbeMex.NumberStyle.Arabic;
			level.NumberFormat = StringTable.cgza(1247179712);
			break;
		case ShapeCurve.Ea1ChsPeriod:
			level.NumberStyle = ZenbeMex.NumberStyle.SimpChinNum3;
			level.NumberFormat = StringTable.cgza(1247150888);
			break;
		case ShapeCurve.Ea1ChsPlain:
			level.NumberStyle = ZenbeMex.NumberStyle.SimpChinNum3;
			level.NumberFormat = StringTable.cgza(1247179712);
			break;
		case ShapeCurve.Ea1ChtPeriod:
			level.NumberStyle = ZenbeMex.NumberStyle.TradChinNum3;
			level.NumberFormat = StringTable.cgza(1247150888);
			break;
		case ShapeCurve.Ea1ChtPlain:
			level.NumberStyle = ZenbeMex.NumberStyle.TradChinNum3;
			level.NumberFormat = StringTable.cgza(1247179712);
			break;
		case ShapeCurve.Ea1JpnChsDbPeriod:
			level.NumberStyle = ZenbeMex.NumberStyle.Kanji;
			level.NumberFormat = StringTable.cgza(1247150888);
			break;
		case ShapeCurve.Ea1JpnKorPlain:
			level.NumberStyle = ZenbeMex.NumberStyle.HanjaReadDigit;
			level.NumberFormat = StringTable.cgza(1247179712);
			break;
		case ShapeCurve.Ea1JpnKorPeriod:
			level.NumberStyle = ZenbeMex.NumberStyle.HanjaReadDigit;
			level.NumberFormat = StringTable.cgza(1247150888);
			break;
		case ShapeCurve.Arabic1Minus:
			level.NumberStyle = ZenbeMex.NumberStyle.Arabic1;
			level.NumberFormat = StringTable.cgza(1247150887);
			break;
		case ShapeCurve.Arabic2Minus:
			level.NumberStyle = ZenbeMex.NumberStyle.Arabic2;
			level.NumberFormat = StringTable.cgza(1247150887);
			break;
		case ShapeCurve.Hebrew2Minus:
			level.NumberStyle = ZenbeMex.NumberStyle.Hebrew1;
			level.NumberFormat = StringTable.cgza(1247150887);
			break;
		case ShapeCurve.ThaiAlphaPeriod:
			level.NumberStyle = ZenbeMex.NumberStyle.ThaiCardinalText;
			level.NumberFormat = StringTable.cgza(1247150888);
			break;
		case ShapeCurve.ThaiAlphaParenR:
			level.NumberStyle = ZenbeMex.NumberStyle.ThaiCardinalText;
			level.NumberFormat = StringTable.cgza(1247150897);
			break;
		case ShapeCurve.ThaiAlphaParenBoth:
			level.NumberStyle = ZenbeMex.NumberStyle.ThaiCardinalText;
			level.NumberFormat = StringTable.cgza(1247150907);
			break;
		case ShapeCurve.ThaiNumPeriod:
			level.NumberStyle = ZenbeMex.NumberStyle.ThaiArabic;
			level.NumberFormat = StringTable.cgza(1247150888);
			break;
		case ShapeCurve.ThaiNumParenR:
			level.NumberStyle = ZenbeMex.NumberStyle.ThaiArabic;
			level.NumberFormat = StringTable.cgza(1247150897);
			break;
		case ShapeCurve.ThaiNumParenBoth:
			level.NumberStyle = ZenbeMex.NumberStyle.ThaiArabic;
			level.NumberFormat = StringTable.cgza(1247150907);
			break;
		case ShapeCurve.HindiAlphaPeriod:
			level.NumberStyle = ZenbeMex.NumberStyle.HindiCardinalText;
			level.NumberFormat = StringTable.cgza(1247150888);
			break;
		case ShapeCurve.HindiNumPeriod:
			level.NumberStyle = ZenbeMex.NumberStyle.HindiArabic;
			level.NumberFormat = StringTable.cgza(1247150888);
			break;
		case ShapeCurve.HindiNumParenR:
			level.NumberStyle = ZenbeMex.NumberStyle.HindiArabic;
			level.NumberFormat = StringTable.cgza(1247150897);
			break;
		case ShapeCurve.HindiAlpha1Period:
			level.NumberStyle = ZenbeMex.NumberStyle.HindiLetter1;
			level.NumberFormat = StringTable.cgza(1247150888);
			break;
		}
	}

	/// <summary>
	/// The key combines kind, level, text and a hash of the picture bytes (0 when the info holds no
	/// object). Paragraphs that differ in any of these, even only in level, get separate lists.
	/// </summary>
	private static string BuildListKey(Paragraph3 source)
	{
		ParagraphFormat4 format = source.EnsureParagraphProps();
		int kind = (int)format.GetListInfo().GetKind();
		int level = format.GetListInfo().GetLevel();
		string text = format.GetListInfo().GetString();
		int imageHash = (format.GetListInfo().IsObject() ? format.GetListInfo().GetObject().ceju().GetHashCode() : 0);
		return string.Format(StringTable.cgza(1247150878), kind, level, text, imageHash);
	}

	private static ZenbeMex.Node[] ConvertNode(ChildNode2 node, ZenbeMex.DocumentBase document)
	{
		// Dispatches on the runtime type of the source node; unmatched types convert to an empty
		// array and so are dropped from the output.
		if (node is ListLevel5 listLevel)
		{
			return dhmn(listLevel, document);
		}
		if (node is DocumentBody lineBreak)
		{
			return ConvertLineBreak(lineBreak, document);
		}
		if (node is CompositeNode7 math)
		{
			return ConvertMath(math, document);
		}
		if (node is FieldMarker field)
		{
			return ConvertField(field, document);
		}
		return new ZenbeMex.Node[0];
	}

	private static ZenbeMex.Node[] ConvertField(FieldMarker field, ZenbeMex.DocumentBase document)
	{
		// The field becomes one run whose text is the field's name, with properties built by
		// gvf.boeh against the document's fcrz().
		PropertyBag4 props = gvf.boeh(field.egim(), document.fcrz());
		return new ZenbeMex.Node[1] { new ZenbeMex.Run(document, field.GetName(), props) };
	}

	private static ZenbeMex.Node[] ConvertMath(CompositeNode7 math, ZenbeMex.DocumentBase document)
	{
		// Children are converted recursively through ConvertNode and appended in order, so nested
		// content is rebuilt inside the OfficeMath.
		ZenbeMex.Math.OfficeMath officeMath = new ZenbeMex.Math.OfficeMath(document, math.GetOwner());
		gvf.boeh(math.egim(), document.fcrz()).eeky((BorderStyleTarget)officeMath.fhfd());
		foreach (ChildNode2 item in math.GetChildren())
		{
			ZenbeMex.Node[] nodes = ConvertNode(item, document);
			foreach (ZenbeMex.Node child in nodes)
			{
				officeMath.AppendChild(child);
			}
		}
		return new ZenbeMex.Node[1] { officeMath };
	}

	private static ZenbeMex.Run CreateRun(ZenbeMex.DocumentBase document, string text, PropertyBag4 props)
	{
		ZenbeMex.Run run = new ZenbeMex.Run(document, text, props);
		if (string.IsNullOrEmpty(text))
		{
			return run;
		}
		string fontName = FontRunVisitor.ClassifyCharacter(text[0]);
		string eastAsian = ((ZenbeMex.Document)document).Theme.MinorFonts.EastAsian;
		if (fontName != StringTable.cgza(1247023619) && props.Indent1() != 1024 && props.Indent1() != 0 && props.HasAnyBorder() && string.IsNullOrEmpty(eastAsian))
		{
			run.Font.NameFarEast = fontName;
		}
		return run;
	}

	private static bool ContainsSpecialCharacter(string text)
	{
		foreach (char c in text)
		{
			if (CharClassifier2.apek(c))
			{
				return true;
			}
		}
		return false;
	}

	private static ZenbeMex.Node[] ConvertLineBreak(DocumentBody lineBreak, ZenbeMex.DocumentBase document)
	{
		// The result is one run holding a line-break character, with the source's properties
		// applied to the run's fgfg().
		ZenbeMex.Run run = new ZenbeMex.Run(document, ZenbeMex.ControlChar.LineBreak);
		gvf.boeh(lineBreak.egim(), document.fcrz()).eeky((BorderStyleTarget)run.fgfg());
		return new ZenbeMex.Node[1] { run };
	}

	private static void ApplyParagraphFormat(ZenbeMex.Paragraph paragraph, Paragraph3 source, double maxSize)
	{
		// Properties are written by numeric key into fhlu(), and the shading is replaced with a
		// new Shading.
		paragraph.fhlu().eekw(1470, false);
		paragraph.fhlu().cghf(new ZenbeMex.Shading());
		gvf.boeh(source.EnsureRunProps(), paragraph.Document.fcrz()).eeky((BorderStyleTarget)paragraph.fhlv());
		// Keys 1200 and 1220 take their spacing from the left and bottom border values;
		// proportional values are scaled by maxSize.
		paragraph.fhlu().eekw(1200, ComputeIndent(maxSize, source.EnsureParagraphProps().GetLeftBorder()));
		paragraph.fhlu().eekw(1220, ComputeIndent(maxSize, source.EnsureParagraphProps().GetBottomBorder()));
		paragraph.fhlu().eekw(1650, ToLineSpacing(source.EnsureParagraphProps().GetTopBorder()));
		paragraph.fhlu().eekw(1020, source.EnsureParagraphProps().GetAlignment());
		paragraph.fhlu().eekw(1510, ToBaselineAlignment(source.EnsureParagraphProps().GetTabSettings()));
		int firstLineIndent = UnitConverter4.dorz(source.EnsureParagraphProps().GetRightIndent());
		int leftIndent = UnitConverter4.dorz(source.EnsureParagraphProps().GetSpaceBefore());
		// A negative first-line value on a paragraph without numbering is replaced by the negated
		// left value. Example: left 360 and first-line -200 give -360, so the hanging part equals
		// the left indent.
		if (firstLineIndent < 0 && !source.EnsureParagraphProps().HasListNumbering())
		{
			firstLineIndent = -leftIndent;
		}
		paragraph.fhlu().eekw(1170, firstLineIndent);
		paragraph.fhlu().eekw(1160, leftIndent);
		paragraph.fhlu().eekw(1150, UnitConverter4.dorz(source.EnsureParagraphProps().GetSpaceAfter()));
		paragraph.fhlu().eekw(1560, source.EnsureParagraphProps().GetPageBreakBefore());
		// Key 1080 stores the negation of GetKeepWithNext().
		paragraph.fhlu().eekw(1080, !source.EnsureParagraphProps().GetKeepWithNext());
		ZenbeMex.TabStopCollection tabStopCollection = new ZenbeMex.TabStopCollection();
		// The tab stop sits at the left indent only for a paragraph without list numbering and at
		// outline level 0; all other paragraphs get a tab at 0.
		double position = ((!source.EnsureParagraphProps().HasListNumbering() && source.EnsureParagraphProps().GetOutlineLevel() == 0) ? UnitConverter4.dosx(source.EnsureParagraphProps().GetLeftIndent()) : 0.0);
		tabStopCollection.Add(new ZenbeMex.TabStop(position, ZenbeMex.TabAlignment.Left, ZenbeMex.TabLeader.None));
		paragraph.fhlu().cghf(tabStopCollection);
		// The default tab stop is document-wide, so the last paragraph with a positive tab decides it.
		if (tabStopCollection[0].Position > 0.0)
		{
			((ZenbeMex.Document)paragraph.Document).DefaultTabStop = tabStopCollection[0].Position;
		}
	}

	private static ThemeFontReference ResolveThemeFont(RangeMarkers marker, PropertyId flags, ZenbeMex.Themes.Theme theme)
	{
		// A null marker gives empty text. Whenever StringHelper.dwlf returns false for the text,
		// the reference is built from the flags instead of from a name.
		string text = ((marker != null) ? DocumentDataSource.ecle(marker.eous(), theme) : string.Empty);
		if (!StringHelper.dwlf(text))
		{
			return ThemeFontReference.FromFlags(flags);
		}
		return ThemeFontReference.FromName(text);
	}

	private static FieldInfo2 ToLineSpacing(BorderLine spacing)
	{
		// HangingIndent gives exact spacing from its dgdo().enbm() value. FirstLineIndent gives a
		// multiple, aglv() times dosp(12.0) truncated to an int (aglv 1.5 gives 1.5 × dosp(12.0)).
		// Anything else, including null, gives AtLeast 0.
		if (spacing is HangingIndent)
		{
			return new FieldInfo2(UnitConverter4.dosp(((HangingIndent)spacing).dgdo().enbm()), ZenbeMex.LineSpacingRule.Exactly);
		}
		if (spacing is FirstLineIndent)
		{
			return new FieldInfo2((int)(((FirstLineIndent)spacing).aglv() * UnitConverter4.dosp(12.0)), ZenbeMex.LineSpacingRule.Multiple);
		}
		return new FieldInfo2(0, ZenbeMex.LineSpacingRule.AtLeast);
	}

	private static int ComputeIndent(double size, BorderLine spacing)
	{
		// HangingIndent is absolute, while FirstLineIndent scales with the largest child size:
		// aglv() 0.5 with size 20 gives dosp(10.0). Any other value, including null, gives 0.
		if (spacing is HangingIndent)
		{
			return UnitConverter4.dosp(((HangingIndent)spacing).dgdo().enbm());
		}
		if (spacing is FirstLineIndent)
		{
			return UnitConverter4.dosp(((FirstLineIndent)spacing).aglv() * size);
		}
		return 0;
	}

	private static ZenbeMex.BaselineAlignment ToBaselineAlignment(TierKind kind)
	{
		switch (kind)
		{
		case TierKind.Auto:
			return ZenbeMex.BaselineAlignment.Auto;
		case TierKind.Bottom:
			return ZenbeMex.BaselineAlignment.Bottom;
		case TierKind.Center:
			return ZenbeMex.BaselineAlignment.Center;
		case TierKind.Top:
			return ZenbeMex.BaselineAlignment.Top;
		// Kinds not listed above fall back to Baseline.
		default:
			return ZenbeMex.BaselineAlignment.Baseline;
		}
	}
}
