/*
 * Turns an Aspose.Slides background or fill into CSS background declarations and records the
 * chosen fill kind on the render node's context. ConvertBackground hands the background's fill to
 * ConvertFill, which reads the fill type from either a fill format or its effective data and
 * branches to the solid, gradient, pattern or picture helpers. Gradient formats and stops pass
 * through two adapters so both source kinds are read the same way. The stops are gathered into a
 * position-sorted list before a linear or radial gradient is built. Patterns become a stripe or
 * dot gradient laid over the back color.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

using GalnoRas.Editor.HtmlCss.Css.DataTypes;
using GalnoRas.Editor.HtmlCss.Resources.Images;

/// <summary>
/// Converts slide fills into CSS background declarations.
/// </summary>
internal static partial class FillToCssConverter
{       
    /// <summary>
    /// Analyzes background image and Set appropriate CSS resource for render.
    /// </summary>
    /// <param name="background">Image to analyze and save resource about.</param>
    /// <param name="renderInfo">The render info.</param>
    /// <returns>Created background declaration.</returns>
    internal static CssDeclarationBlock ConvertBackground(Aspose.Slides.IBackground background, ElementNode4 renderInfo)
    {
        // Only the background is checked here; renderInfo must also be non-null because
        // ConvertFill reads its context.
        if (background == null)
        {
            throw new ArgumentNullException("background", "Internal error - Input element image stream cannot be NULL");
        }

        // A fresh block is filled by ConvertFill and returned, and it comes back empty when the
        // fill type has no matching branch.
        CssDeclarationBlock backgroundImage = new CssDeclarationBlock();
        ConvertFill(background.FillFormat, backgroundImage, renderInfo);
        return backgroundImage;
    }

    /// <summary>
    /// Analyzes background image and Set appropriate CSS resource for render.
    /// </summary>
    /// <param name="format">Fillformat source about image patterns and etc.</param>
    /// <param name="declaration">The declaration.</param>
    /// <param name="renderInfo">The render info.</param>
    internal static void ConvertFill(Aspose.Slides.IFillParamSource format, CssDeclarationBlock declaration, DocumentNode renderInfo)
    {
        if (format == null)
        {
            throw new ArgumentNullException("format", "Internal error - Input element image stream cannot be NULL");
        }

        if (declaration == null)
        {
            throw new ArgumentNullException("declaration", "Internal error - Input element image stream cannot be NULL");
        }

        // The source may be a fill format or its effective data, so both casts are tried, and each
        // branch below reads the fill format first.
        var fillFormat = format as Aspose.Slides.IFillFormat;      
        var fillEffectiveData = format as Aspose.Slides.IFillFormatEffectiveData;            
		
        // When the source is neither kind, the type falls back to NoFill, which still produces a
        // background entry.
        Aspose.Slides.FillType backgroundType = (fillFormat != null ? fillFormat.FillType : 
            (fillEffectiveData != null ? fillEffectiveData.FillType : Aspose.Slides.FillType.NoFill)
            );

        // Only effective data carries RotateWithShape; when it is false, TransformValue.Fixed goes
        // into the block, and a fill format source never adds it.
        if (fillEffectiveData != null)
        {
            if (fillEffectiveData.RotateWithShape == false)
            {
                declaration.AddOrReplace(TransformValue.Fixed);
            }
        }

        // The fill kind is recorded on the render context before the switch, so it is set even for
        // types that add no CSS.
        renderInfo.GetContext().AddAttribute(ShapeFillAttribute.FillTypeFromCode((int)backgroundType));
        BackgroundProperty imageSpec = new BackgroundProperty();

        switch (backgroundType)
        {
            case Aspose.Slides.FillType.NoFill:
                imageSpec.SetColor(BackgroundColorValue.Color);
                declaration.AddOrReplace(imageSpec);
                break;
            case Aspose.Slides.FillType.Solid:
                // The solid color comes from the fill format, else the effective data, else
                // transparent, and its four ARGB channels are copied one for one.
                Color renderedColor = (fillFormat != null ? fillFormat.SolidFillColor.Color : 
                    fillEffectiveData != null ? fillEffectiveData.SolidFillColor : 
                    Color.Transparent);
                imageSpec.SetColor(BackgroundColorValue.FromColor(ArgbColor.FromRgba(renderedColor.R, renderedColor.G, renderedColor.B, renderedColor.A)));
                declaration.AddOrReplace(imageSpec);
                SolidColorBackground(renderedColor, declaration);
                break;

            case Aspose.Slides.FillType.Gradient:
                GradientFormatAdapter gradientFormatAdapter;
                // The adapter is built from whichever source is present; with neither, the branch
                // ends and no gradient is added.
                if (fillFormat != null)
                {
                    gradientFormatAdapter = new GradientFormatAdapter(fillFormat.GradientFormat);
                }
                else if (fillEffectiveData != null)
                {
                    gradientFormatAdapter = new GradientFormatAdapter(fillEffectiveData.GradientFormat);
                }
                else
                {
                    break;
                }

                // A null result means an unsupported gradient shape or an empty stop list, and in
                // that case nothing is added to the block.
                ImageSource3 bckImage = IGradientFormatToHtml(gradientFormatAdapter, renderInfo);
                if (bckImage != null)
                {
                    imageSpec.SetImage(new BackgroundImageValue((IImage)bckImage));
                    declaration.Add(imageSpec);
                }
                break;

            case Aspose.Slides.FillType.Pattern:
                // Pattern fills are converted only from a fill format, so an effective-data source
                // leaves the block unchanged for this type.
                if (fillFormat != null)
                {
                    PatternBackground(fillFormat.PatternFormat, declaration, renderInfo);
                }
                break;
            case Aspose.Slides.FillType.Picture:
                // The picture comes from the fill format, else the effective data; the helper
                // ignores a null image, which leaves no background entry.
                var bckPicture = fillFormat != null ? fillFormat.PictureFillFormat.Picture.Image :
                    fillEffectiveData != null ? fillEffectiveData.PictureFillFormat.Picture.Image :
                    null;

                HtmlPictureBackgroundImage(bckPicture, declaration);
                break;
            default:
                break;
        }
    }


    /// <summary>
    /// Process Aspose gradient format to CSS gradient background image
    /// </summary>
    /// <param name="gradientFormat">Gradient format adapter from Aspose</param>
    /// <param name="renderInfo">The render info.</param>
    /// <returns>
    /// Gradient image with gradient parameters, or null for an unsupported shape.
    /// </returns>
    private static ImageSource3 IGradientFormatToHtml(GradientFormatAdapter gradientFormat, DocumentNode renderInfo)
    {
        // The gradient shape is recorded on the context before conversion, including for shapes
        // that end up returning null.
        renderInfo.GetContext().AddAttribute(ShapeFillAttribute.GradientShapeFromCode((int)gradientFormat.GetGradientShape()));
        switch (gradientFormat.GetGradientShape())
        {
            case Aspose.Slides.GradientShape.Linear:
                // Linear angles are shifted by 270 degrees. For example, a source angle of 90
                // gives -180deg and 180 gives -90deg.
                float gradientAngle = gradientFormat.GetLinearAngle() - 270;
                // Only an angle of exactly zero, positive or negative, passes this test, and it is
                // mapped to 90deg rather than -270deg.
                if (Math.Abs(gradientFormat.GetLinearAngle()) <= 0.0f)
                {
                    gradientAngle = 90.0f;
                }

                AngleValue angle = AngleValue.FromValueWithUnit(gradientAngle, AngleValue.Unit.Degree);

                return RegularGradient(gradientFormat.GetGradientStops(), angle);

            // Rectangle and path gradients use the same radial gradient as radial ones, built from
            // the stops and the direction.
            case Aspose.Slides.GradientShape.Rectangle:
            case Aspose.Slides.GradientShape.Radial:
            case Aspose.Slides.GradientShape.Path:
                return RadialGradient(gradientFormat.GetGradientStops(), gradientFormat.GetGradientDirection());

            // Any other shape yields null, which ConvertFill treats as no gradient.
            default:
                return null;
        }
    }

    /// <summary>
    /// Translate pattern to css
    /// </summary>
    /// <param name="pattern">Aspose pattern</param>
    /// <param name="renderInfo">The image result background declaration.</param>
    /// <param name="addInfo">Additional render information</param>
    private static void PatternBackground(Aspose.Slides.IPatternFormat pattern, CssDeclarationBlock renderInfo, DocumentNode addInfo)
    {
        // The pattern style is recorded on the context before the switch, so unsupported styles
        // are recorded too.
        addInfo.GetContext().AddAttribute(ShapeFillAttribute.GradientPatternStyleFromCode((int)pattern.PatternStyle));
        switch (pattern.PatternStyle)
        {
            // Line styles call the stripe overload with the invert flag, offset, tile size,
            // tile-size flag, angle in degrees, band edge and period in points. Horizontal styles
            // use 0 degrees, vertical 90, downward diagonals 45 and upward diagonals -45.
            case Aspose.Slides.PatternStyle.NarrowHorizontal:
                ApplyPatternStyle(pattern, renderInfo, false, (float)0, (float)0, false, 0, 1, 1.5);
                break;
            case Aspose.Slides.PatternStyle.NarrowVertical:
                ApplyPatternStyle(pattern, renderInfo, false, (float)0, (float)0, false, 90, 1, 1.5);
                break;
            case Aspose.Slides.PatternStyle.LightHorizontal:
                ApplyPatternStyle(pattern, renderInfo, false, (float)0, (float)0, false, 0, 1, 2);
                break;
            case Aspose.Slides.PatternStyle.LightVertical:
                ApplyPatternStyle(pattern, renderInfo, false, (float)0, (float)0, false, 90, 1, 2);
                break;
            // The dark line styles set invert, which swaps the roles of the fore and back colors
            // in the stripe.
            case Aspose.Slides.PatternStyle.DarkHorizontal:
                ApplyPatternStyle(pattern, renderInfo, true, (float)0, (float)0, false, 0, 1, 2);
                break;
            case Aspose.Slides.PatternStyle.DarkVertical:
                ApplyPatternStyle(pattern, renderInfo, true, (float)0, (float)0, false, 90, 1, 2);
                break;
            case Aspose.Slides.PatternStyle.WideDownwardDiagonal:
                ApplyPatternStyle(pattern, renderInfo, false, (float)0, (float)0, false, 45, 2, 5);
                break;
            case Aspose.Slides.PatternStyle.WideUpwardDiagonal:
                ApplyPatternStyle(pattern, renderInfo, false, (float)0, (float)0, false, -45, 2, 5);
                break;
            case Aspose.Slides.PatternStyle.DarkDownwardDiagonal:
                // These diagonal styles also set the tile-size flag with a size of 4, so the
                // stripe repeats in a 4px by 4px tile.
                ApplyPatternStyle(pattern, renderInfo, true, 0f, 4f, true, 45, 1, 2);
                break;
            case Aspose.Slides.PatternStyle.DarkUpwardDiagonal:
                ApplyPatternStyle(pattern, renderInfo, true, (float)0, (float)4, true, -45, 1, 2);
                break;
            case Aspose.Slides.PatternStyle.LightUpwardDiagonal:
                ApplyPatternStyle(pattern, renderInfo, false, (float)0, (float)4, true, -45, 1, 2);
                break;
            case Aspose.Slides.PatternStyle.LightDownwardDiagonal:
                ApplyPatternStyle(pattern, renderInfo, false, (float)0, (float)4, true, 45, 1, 2);
                break;
            // Percent styles call the dot overload with the inner and outer stop percentages first
            // and then the offset and tile size in pixels, and the declaration is the fourth
            // argument here. Percent20, for example, puts the fore color at 20% and transparency
            // at 40% in a 6px tile offset by 3px.
            case Aspose.Slides.PatternStyle.Percent05:
                ApplyPatternStyle(pattern, (float)5, (float)20, renderInfo, (float)4, (float)8);
                break;
            case Aspose.Slides.PatternStyle.Percent10:
                ApplyPatternStyle(pattern, (float)10, (float)20, renderInfo, (float)4, (float)8);
                break;
            case Aspose.Slides.PatternStyle.Percent20:
                ApplyPatternStyle(pattern, (float)20, (float)40, renderInfo, (float)3, (float)6);
                break;
            case Aspose.Slides.PatternStyle.Percent25:
                ApplyPatternStyle(pattern, (float)25, (float)50, renderInfo, (float)3, (float)6);
                break;
            case Aspose.Slides.PatternStyle.Percent30:
                ApplyPatternStyle(pattern, (float)30, (float)60, renderInfo, (float)2, (float)4);
                break;
            case Aspose.Slides.PatternStyle.Percent40:
                ApplyPatternStyle(pattern, (float)40, (float)60, renderInfo, (float)3, (float)6);
                break;
            case Aspose.Slides.PatternStyle.Percent50:
                ApplyPatternStyle(pattern, (float)50, (float)100, renderInfo, (float)3, (float)6);
                break;
            // From Percent60 on, the inner stop is 0% and only the outer stop grows, from 120% up
            // to 180% at Percent90.
            case Aspose.Slides.PatternStyle.Percent60:
                ApplyPatternStyle(pattern, (float)0, (float)120, renderInfo, (float)3, (float)6);
                break;
            case Aspose.Slides.PatternStyle.Percent70:
                ApplyPatternStyle(pattern, (float)0, (float)140, renderInfo, (float)3, (float)6);
                break;
            case Aspose.Slides.PatternStyle.Percent75:
                ApplyPatternStyle(pattern, (float)0, (float)150, renderInfo, (float)4, (float)8);
                break;
            case Aspose.Slides.PatternStyle.Percent80:
                ApplyPatternStyle(pattern, (float)0, (float)160, renderInfo, (float)4, (float)8);
                break;
            case Aspose.Slides.PatternStyle.Percent90:
                ApplyPatternStyle(pattern, (float)0, (float)180, renderInfo, (float)4, (float)8);
                break;
            // These named styles and any unlisted style get no pattern image; only the back color
            // is added to the block.
            case Aspose.Slides.PatternStyle.SmallCheckerBoard:
            case Aspose.Slides.PatternStyle.Trellis:
            case Aspose.Slides.PatternStyle.SmallGrid:
            case Aspose.Slides.PatternStyle.DottedDiamond:
            case Aspose.Slides.PatternStyle.DashedUpwardDiagonal:
            case Aspose.Slides.PatternStyle.DashedDownwardDiagonal:
            default:
                Color backColor = pattern.BackColor.Color;
                renderInfo.Add(BackgroundColorValue.FromColor(ArgbColor.FromRgba(backColor.R, backColor.G, backColor.B, backColor.A)));
                break;
        }
    }

    /// <summary>
    /// Setup pattern style
    /// </summary>
    /// <param name="pattern">Pattern to draw</param>
    /// <param name="renderInfo">Background information declaration</param>
    /// <param name="invert">Invert pattern.</param>
    /// <param name="aLength">A component length</param>
    /// <param name="bLength">B component length</param>
    /// <param name="pattern2">Draw secon pattern</param>
    /// <param name="angle">Drawing angle</param>
    /// <param name="borderWidth">Border with</param>
    /// <param name="pixelScale">Pixel scaler</param>
    private static void ApplyPatternStyle(Aspose.Slides.IPatternFormat pattern, CssDeclarationBlock renderInfo, bool invert, float aLength, float bLength, bool pattern2, int angle, int borderWidth, double pixelScale)
    {
        // With invert set, the two colors swap roles: the stripe takes the pattern's back color
        // and the background color underneath takes its fore color.
        Color fore = invert ? pattern.BackColor.Color : pattern.ForeColor.Color;
        Color back = invert ? pattern.ForeColor.Color : pattern.BackColor.Color;
        ArgbColor color = ArgbColor.FromRgba(fore.R, fore.G, fore.B, fore.A);
        ArgbColor color2 = ArgbColor.KnownColors.Transparent;
        // Keys 1 to 4 only fix the order of the four stops; the CSS positions come from the stop
        // lengths.
        SortedList<float, ColorStop2> stops = new SortedList<float, ColorStop2>();
        // Without invert, the image is transparent up to borderWidth and fore-colored from
        // borderWidth to pixelScale, so the back color shows in the gap. LightHorizontal gives
        // transparent from 0 to 1pt and fore color from 1 to 2pt. DarkHorizontal inverts this into
        // a back-colored band from 0 to 1pt over a fore-colored background.
        stops.Add(1f, ColorStop2.FromColor(invert ? color : color2));
        stops.Add(2f, ColorStop2.FromColorAndPosition(invert ? color : color2, Length.FromValueWithUnit(borderWidth, Length.Unit.Pt)));
        stops.Add(3f, ColorStop2.FromColorAndPosition(invert ? color2 : color, Length.FromValueWithUnit(borderWidth, Length.Unit.Pt)));
        stops.Add(4f, ColorStop2.FromColorAndPosition(invert ? color2 : color, Length.FromValueWithUnit(pixelScale, Length.Unit.Pt)));
        LinearGradient mi = LinearGradient.Create(true, AngleValue.FromValueWithUnit(angle, AngleValue.Unit.Degree), stops);
        BackgroundProperty bgImg = new BackgroundProperty();
        bgImg.SetImage(new BackgroundImageValue((IImage)mi));
        bgImg.GetImage().GetImages().Add((IImage)mi);

        bgImg.SetColor(BackgroundColorValue.FromColor(ArgbColor.FromRgba(back.R, back.G, back.B, back.A)));
        bgImg.SetPosition(BackgroundPosition3.ParsePair("left", "top"));
        // Both offsets use aLength, and every caller passes 0, so the stripe starts at the top
        // left corner.
        BackgroundPosition backgroundPosition = BackgroundPosition.FromOffsets(BackgroundPosition.HorizontalDirection.FromLeftToRight, Length.FromValueWithUnit(aLength, Length.Unit.Px), BackgroundPosition.VerticalDirection.FromTopToBottom, Length.FromValueWithUnit(aLength, Length.Unit.Px));
        bgImg.GetPosition().GetPositions().Add(backgroundPosition);
        renderInfo.Add(bgImg);
        // bLength is used only here, as a square tile size; every caller that sets pattern2 passes
        // 4, which gives a 4px by 4px tile.
        if (pattern2)
        {
            bgImg.SetSize(BackgroundSizeValue.FromLengths(Length.FromValueWithUnit(bLength, Length.Unit.Px), Length.FromValueWithUnit(bLength, Length.Unit.Px)));
        }
    }


    /// <summary>
    /// Setup pattern style
    /// </summary>
    /// <param name="pattern">Pattern to draw</param>
    /// <param name="aLength">A component length.</param>
    /// <param name="bLength">The B component length.</param>
    /// <param name="renderInfo">Background information declaration</param>
    /// <param name="borderWidth">Width of the border line.</param>
    /// <param name="pix">Pixel scale</param>
    private static void ApplyPatternStyle(Aspose.Slides.IPatternFormat pattern, float aLength, float bLength, CssDeclarationBlock renderInfo, float borderWidth, float pix)
    {
        // Dot patterns never swap colors: the fore color forms the spot and the back color fills
        // behind it.
        Color fore = pattern.ForeColor.Color;
        Color back = pattern.BackColor.Color;

        // The spot holds the fore color up to aLength percent and fades to transparent by bLength
        // percent.
        ColorStop2 color = ColorStop2.FromColorAndPosition(ArgbColor.FromRgba(fore.R, fore.G, fore.B, fore.A), Length.FromValueWithUnit(aLength, Length.Unit.Percent));
        ColorStop2 color2 = ColorStop2.FromColorAndPosition(ArgbColor.KnownColors.Transparent, Length.FromValueWithUnit(bLength, Length.Unit.Percent));
        RadialGradientImage mi = RadialGradientImage.Create(false, RadialGradientImage.EndingShapeType.Default, color, color2);
        BackgroundProperty bgImg = new BackgroundProperty();
        bgImg.SetImage(new BackgroundImageValue((IImage)mi));
        bgImg.GetImage().GetImages().Add((IImage)mi);

        // The gradient is sized to a square tile of pix by pix pixels and shifted by borderWidth
        // pixels on both axes, so Percent05 gives an 8px tile offset by 4px.
        bgImg.SetSize(BackgroundSizeValue.FromLengths(Length.FromValueWithUnit(pix, Length.Unit.Px), Length.FromValueWithUnit(pix, Length.Unit.Px)));
        bgImg.SetColor(BackgroundColorValue.FromColor(ArgbColor.FromRgba(back.R, back.G, back.B, back.A)));
        bgImg.SetPosition(BackgroundPosition3.ParsePair("left", "top"));
        BackgroundPosition backgroundPosition = BackgroundPosition.FromOffsets(BackgroundPosition.HorizontalDirection.FromLeftToRight, Length.FromValueWithUnit(borderWidth, Length.Unit.Px), BackgroundPosition.VerticalDirection.FromTopToBottom, Length.FromValueWithUnit(borderWidth, Length.Unit.Px));
        bgImg.GetPosition().GetPositions().Add(backgroundPosition);
        renderInfo.Add(bgImg);
    }


    /// <summary>
    /// Prepare linear gradient data from the gradient stops.
    /// </summary>
    /// <param name="items">The gradient stops</param>
    /// <param name="angle">The gradient angle.</param>
    /// <returns>
    /// A linear gradient, or null when there are no stops.
    /// </returns>
    private static LinearGradient RegularGradient(System.Collections.IEnumerable items, AngleValue angle)
    {
        // An empty stop list gives null, which the callers treat as no gradient.
        SortedList<float, ColorStop2> info = GradientStopsToStopInfo(items);
        if (info.Count == 0)
        {
            return null;
        }

        return LinearGradient.Create(false, angle, info);
    }

    /// <summary>
    /// Builds a radial gradient from the stops, extends it to the farthest corner and places its
    /// center by the gradient direction. It returns null when there are no stops.
    /// </summary>
    private static RadialGradientImage RadialGradient(System.Collections.IEnumerable items, Aspose.Slides.GradientDirection direction)
    {
        SortedList<float, ColorStop2> info = GradientStopsToStopInfo(items);
        if (info.Count == 0)
        {
            return null;
        }

        // FarthestCorner makes the last stop reach the box corner that lies farthest from the
        // gradient's center.
        var gradientBackgroundImage = RadialGradientImage.Create(false, RadialGradientImage.EndingShapeType.Default, info);
        gradientBackgroundImage.Add(RadialGradientImage.Extent.FarthestCorner);

        // FromCenter centers at 50% 50%, FromCorner2 at left bottom, FromCorner3 at right top and
        // FromCorner4 at right bottom, and any other direction uses the default position.
        switch (direction)
        {
            case Aspose.Slides.GradientDirection.FromCenter:
                gradientBackgroundImage.Add(BackgroundPosition.FromOffsets(BackgroundPosition.HorizontalDirection.FromLeftToRight, Length.FromValueWithUnit(50, Length.Unit.Percent), BackgroundPosition.VerticalDirection.FromTopToBottom, Length.FromValueWithUnit(50, Length.Unit.Percent)));
                break;
            case Aspose.Slides.GradientDirection.FromCorner2:
                gradientBackgroundImage.Add(BackgroundPosition.FromOffsets(BackgroundPosition.HorizontalDirection.FromLeftToRight, Length.FromValueWithUnit(0, Length.Unit.Percent),
                                                                      BackgroundPosition.VerticalDirection.FromTopToBottom, Length.FromValueWithUnit(100, Length.Unit.Percent)));
                break;
            case Aspose.Slides.GradientDirection.FromCorner3:
                gradientBackgroundImage.Add(BackgroundPosition.FromOffsets(BackgroundPosition.HorizontalDirection.FromLeftToRight, Length.FromValueWithUnit(100, Length.Unit.Percent),
                                                                      BackgroundPosition.VerticalDirection.FromTopToBottom, Length.FromValueWithUnit(0, Length.Unit.Percent)));
                break;
            case Aspose.Slides.GradientDirection.FromCorner4:
                gradientBackgroundImage.Add(BackgroundPosition.FromOffsets(BackgroundPosition.HorizontalDirection.FromLeftToRight, Length.FromValueWithUnit(100, Length.Unit.Percent),
                                                                      BackgroundPosition.VerticalDirection.FromTopToBottom, Length.FromValueWithUnit(100, Length.Unit.Percent)));
                break;
            default:
                gradientBackgroundImage.Add(BackgroundPosition.Default);
                break;
        }

        return gradientBackgroundImage;
    }

    /// <summary>
    /// Gradient stops the adapter.
    /// </summary>
    /// <param name="items">The gradient stop items.</param>
    /// <returns>SortedList collection of located gradient stops.</returns>
    private static SortedList<float, ColorStop2> GradientStopsToStopInfo(System.Collections.IEnumerable items)
    {
        // The sorted list orders stops by position, whatever order the source yields them in.
        SortedList<float, ColorStop2> stops = new SortedList<float, ColorStop2>();
        GradientStopAdapter gradientStop;

        foreach (var gs in items)
        {
            gradientStop = new GradientStopAdapter(gs);

            Color c = gradientStop.GetColor();
            // The position is scaled by 100 into percent, so a stop at 0.25 renders at 25%.
            ColorStop2 info = ColorStop2.FromColorAndPosition(ArgbColor.FromRgba(c.R, c.G, c.B, c.A), Length.FromValueWithUnit(gradientStop.GetPosition() * 100,
                                                                             Length.Unit.Percent));
            // A SortedList key must be unique, so a repeated position is keyed just above its
            // position. With keys 0, 0.5 and 1, a second 0.5 stop sorts between 0.5 and 1 and
            // renders at 50%.
            float key = gradientStop.GetPosition();
            while (stops.ContainsKey(key))
            {
                key = NextKey(key);
            }
            stops.Add(key, info);

        }

        return stops;
    }

    /// <summary>
    /// Returns the next float above key by stepping its IEEE 754 bit pattern. Zero goes to
    /// float.Epsilon, and a positive key gains one unit in the last place. A negative key's bits
    /// drop by one, which shrinks its magnitude and so also raises it. For example, 0.5 becomes
    /// about 0.50000006.
    /// </summary>
    private static float NextKey(float key)
    {
        // This test also catches negative zero, whose set sign bit would make the bit step below
        // go astray.
        if (key == 0f)
        {
            return float.Epsilon;
        }
        int bits = BitConverter.ToInt32(BitConverter.GetBytes(key), 0);
        bits += (key > 0f) ? 1 : -1;
        return BitConverter.ToSingle(BitConverter.GetBytes(bits), 0);
    }


    /// <summary>
    /// Handle picture image.
    /// </summary>
    /// <param name="backgroundImage">The image.</param>
    /// <param name="imageInfo">The image result background declaration.</param>
    private static void HtmlPictureBackgroundImage(Aspose.Slides.IPPImage backgroundImage, IValueList imageInfo)
    {
        // A missing picture, or a null resource from CreateImageResource, leaves the declaration
        // unchanged.
        if (backgroundImage == null)
        {
            return;
        }

        IImageResource resource = CreateImageResource(backgroundImage, "slideBackground");
        if (resource == null)
        {
            return;
        }

        // The picture is centered, scaled to fit with contain and not repeated.
        BackgroundProperty backgroundPictureEx = new BackgroundProperty(new BackgroundImageValue((IImage)resource), BackgroundPosition3.ParsePair("center", "center"),
                                BackgroundSizeValue.Contain, BackgroundRepeat.NoRepeat,
                                BackgroundColorValue.Color);
        imageInfo.AddOrReplace(backgroundPictureEx);
    }

    /// <summary>
    /// Handle simple colors.
    /// </summary>
    /// <param name="inputColor">The input color for background</param>
    /// <param name="imageInfo">The image result background declaration.</param>
    private static void SolidColorBackground(Color inputColor, IValueList imageInfo)
    {
        BackgroundProperty backImage = new BackgroundProperty();
        backImage.SetColor(BackgroundColorValue.FromColor(ArgbColor.FromRgba(inputColor.R, inputColor.G, inputColor.B, inputColor.A)));
        imageInfo.AddOrReplace(backImage);
    }

    /// <summary>
    /// Converts the slides image object into suitable image resource.
    /// </summary>
    /// <param name="backgroundImage">The aspose image instance.</param>
    /// <param name="name">Name of the image resource</param>
    /// <returns>Image resource instance.</returns>
    internal static IImageResource CreateImageResource(Aspose.Slides.IPPImage backgroundImage, string name)
    {
        // A null or empty name is replaced by a new GUID string, so each unnamed resource gets a
        // distinct name.
        if (string.IsNullOrEmpty(name))
        {
            name = Guid.NewGuid().ToString();
        }

        if (backgroundImage == null)
        {
            return null;
        }

        // The image bytes are handed to the loader as a Base64 string with ImageType.Undefined.
        return ImageResourceLoader.LoadFromBase64(Convert.ToBase64String(backgroundImage.BinaryData), name, ImageType.Undefined, false);
    }

    private sealed partial class GradientFormatAdapter
    {
        /// <summary>
        /// A SetupGradient overload fills these fields from the source; when the source is neither
        /// gradient kind, they keep their default values.
        /// </summary>
        private Aspose.Slides.GradientShape gradientShape;
        private float linearAngle;
        private ICollection gradientStops;
        private Aspose.Slides.GradientDirection gradientDirection;

        /// <summary>
        /// A gradient format is tried first, and effective data is read only when that cast fails.
        /// </summary>
        public GradientFormatAdapter(Aspose.Slides.IFillParamSource format)
        {
            var gradientFormat = format as Aspose.Slides.IGradientFormat;
            if (gradientFormat != null)
            {
                SetupGradient(gradientFormat);
                return;
            }

            if (format is Aspose.Slides.IGradientFormatEffectiveData)
            {
                SetupGradient((Aspose.Slides.IGradientFormatEffectiveData)format);
            }
        }
    }

    private sealed partial class GradientStopAdapter
    {
        /// <summary>
        /// A SetupGradientStop overload fills these fields; an item of neither stop kind leaves
        /// them at their defaults, a 0 position and Color.Empty.
        /// </summary>
        private float position;
        private Color color;

        public GradientStopAdapter(object item)
        {
            Aspose.Slides.IGradientStop gradientStop = item as Aspose.Slides.IGradientStop;

            if (gradientStop != null)
            {
                SetupGradientStop(gradientStop);
                return;
            }

            if (item is Aspose.Slides.IGradientStopEffectiveData)
            {
                SetupGradientStop((Aspose.Slides.IGradientStopEffectiveData)item);
            }
        }
    }
}
