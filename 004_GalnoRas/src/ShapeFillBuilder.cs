/*
 * Turns presentation fill settings into CSS-style background declarations. BuildBackground and
 * AppendFill accept either an IFillFormat or its effective-data form, work out the fill type,
 * record it on the parser node's attributes, and then branch. Solid fills become a background
 * color. Gradients pass through GradientDeclaration and CreateStops into a linear or radial
 * gradient image. Pattern styles are imitated by small line or dot gradients laid over the back
 * color, and pictures are turned into image resources by CreateImagePart. Gradient formats and
 * their stops are read through wrapper constructors that accept either the plain or the
 * effective-data interface.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Aspose.Slides;
using GalnoRas.Viewer.Drawing;

internal static partial class ShapeFillBuilder
{
    private sealed partial class GradientDeclaration
    {
        private GradientShape shape;
        private float angle;
        private ICollection stops;
        private GradientDirection direction;
        /// <summary>
        /// Accepts either gradient interface behind the shared IFillParamSource type, trying the
        /// plain IGradientFormat first. An argument of neither kind, including null, leaves every
        /// field at its default value.
        /// </summary>
        public GradientDeclaration(IFillParamSource format)
        {
            IGradientFormat gradient = format as IGradientFormat;
            if (gradient != null)
            {
                Load(gradient);
            }
            else if (format is IGradientFormatEffectiveData)
            {
                Load(format as IGradientFormatEffectiveData);
            }
        }
    }
    private sealed partial class GradientStopData
    {
        private float position;
        private Argb32Color color;
        /// <summary>
        /// Receives each untyped item from the stops enumeration in CreateStops. A plain
        /// IGradientStop is tried before the effective-data form, and any other object leaves the
        /// fields at their defaults.
        /// </summary>
        public GradientStopData(object gradient)
        {
            IGradientStop stop = gradient as IGradientStop;
            if (stop != null)
            {
                Load(stop);
            }
            else if (gradient is IGradientStopEffectiveData)
            {
                Load(gradient as IGradientStopEffectiveData);
            }
        }
    }
    /// <summary>
    /// Throws ArgumentNullException for a null background. Otherwise it returns a fresh block
    /// holding whatever AppendFill writes for the background's FillFormat, which can be nothing at
    /// all.
    /// </summary>
    internal static DeclarationBlock BuildBackground(IBackground background, ParentElement parser)
    {
        if (background == null)
            throw new ArgumentNullException("background", "Internal error - Input element image stream cannot be NULL");
        DeclarationBlock declaration = new DeclarationBlock();
        AppendFill(background.FillFormat, declaration, parser);
        return declaration;
    }
    /// <summary>
    /// Both format and declaration must be non-null, and parser is dereferenced on every path past
    /// the fill-type lookup. Only the Solid case leaves the switch; every other fill type returns
    /// from inside it.
    /// </summary>
    internal static void AppendFill(IFillParamSource format, DeclarationBlock declaration, CssNodeBase parser)
    {
        if (format == null)
            throw new ArgumentNullException("format", "Internal error - Input element image stream cannot be NULL");
        if (declaration == null)
            throw new ArgumentNullException("declaration", "Internal error - Input element image stream cannot be NULL");
        IFillFormat fillFormat = format as IFillFormat;
        IFillFormatEffectiveData fillEffectiveFormat = format as IFillFormatEffectiveData;
        // The plain interface wins when format implements both, and an object of neither type is
        // treated as NoFill. For example, effective data whose FillType is Gradient yields
        // Gradient, while an unrelated IFillParamSource yields NoFill.
        FillType fillType = ((fillFormat == null) ? ((fillEffectiveFormat == null) ? FillType.NoFill : fillEffectiveFormat.FillType) : fillFormat.FillType);
        // The rotate-with-shape flag is read only from effective data. Its transform declaration
        // is set before the switch, so it stays even when the fill type later returns without
        // content.
        if (fillEffectiveFormat != null)
        {
            if (!fillEffectiveFormat.RotateWithShape)
            {
                declaration.SetDeclaration(TransformValue2.agup);
            }
        }
        // The numeric fill type is recorded on the parser's attributes for every type, NotDefined
        // and Group included.
        parser.GetAttributes().aozl(FillAttribute.CreateFillType((int)fillType));
        BackgroundStyle colorObject = new BackgroundStyle();
        switch (fillType)
        {
            case FillType.NotDefined:
                return;
            case FillType.NoFill:
                colorObject.BackgroundColor(BackgroundColor2.Color);
                declaration.SetDeclaration(colorObject);
                return;
            case FillType.Solid:
                break;
            case FillType.Gradient:
                // The gradient source comes from whichever fill interface supplied the fill type.
                // When CreateGradient yields null, for an unhandled shape or a gradient without
                // stops, no background image is added.
                IFillParamSource gradientFormat;
                if (fillFormat != null)
                {
                    gradientFormat = fillFormat.GradientFormat;
                }
                else if (fillEffectiveFormat != null)
                {
                    gradientFormat = fillEffectiveFormat.GradientFormat;
                }
                else
                {
                    return;
                }
                IIdentifiable2 fill = CreateGradient(new GradientDeclaration(gradientFormat), parser);
                if (fill != null)
                {
                    colorObject.BackgroundImage(new CssBackgroundImage((FillContent)fill));
                    declaration.Add(colorObject);
                }
                return;
            // Pattern fills are translated only from the plain IFillFormat, so effective data with
            // a pattern type adds no background.
            case FillType.Pattern:
                if (fillFormat != null)
                {
                    AppendPattern(fillFormat.PatternFormat, declaration, parser);
                }
                return;
            case FillType.Picture:
                // The image is taken from the plain format first, then from the effective data.
                // AppendPicture ignores a null image, so such a picture adds nothing.
                AppendPicture((fillFormat != null) ? fillFormat.PictureFillFormat.Picture.Image : ((fillEffectiveFormat != null) ? fillEffectiveFormat.PictureFillFormat.Picture.Image : null), declaration);
                return;
            case FillType.Group:
                return;
            default:
                return;
        }
        // Only Solid reaches this point. Channels are copied one by one so alpha is kept: a red
        // with A = 128 becomes FromRgba(255, 0, 0, 128).
        Argb32Color rgbColor;
        if (fillFormat == null)
        {
            if (fillEffectiveFormat != null)
            {
                Color solidFillColor = fillEffectiveFormat.SolidFillColor;
                byte r = solidFillColor.R;
                solidFillColor = fillEffectiveFormat.SolidFillColor;
                byte g = solidFillColor.G;
                solidFillColor = fillEffectiveFormat.SolidFillColor;
                byte b = solidFillColor.B;
                solidFillColor = fillEffectiveFormat.SolidFillColor;
                rgbColor = Argb32Color.FromRgba(r, g, b, solidFillColor.A);
            }
            else
            {
                rgbColor = Argb32Color.Transparent;
            }
        }
        else
        {
            rgbColor = ToArgb(fillFormat.SolidFillColor);
        }
        Argb32Color colorArgb = rgbColor;
        // The color goes into this BackgroundStyle and then once more through AppendColor, which
        // sets a separate BackgroundStyle carrying the same color.
        colorObject.BackgroundColor(BackgroundColor2.ajkd(colorArgb));
        declaration.SetDeclaration(colorObject);
        AppendColor(colorArgb, declaration);
    }
    /// <summary>
    /// The shape is recorded on the parser's attributes before dispatch. Linear shapes turn the
    /// stored angle into a CSS angle. Rectangle, radial and path shapes all become the same
    /// rectangle-ended radial gradient, placed by the direction. Any other shape returns null.
    /// </summary>
    private static IIdentifiable2 CreateGradient(GradientDeclaration format, CssNodeBase parser)
    {
        parser.GetAttributes().aozl(FillAttribute.CreateGradientShape((int)format.GetShape()));
        switch (format.GetShape())
        {
            default:
                break;
            case GradientShape.Linear:
                // The stored angle is shifted by 270 degrees, so 90 becomes -180 and 180 becomes
                // -90. Exactly zero would give -270, which points the same way as 90, so it is
                // replaced by 90.
                float num = format.GetAngle() - 270f;
                if (Math.Abs(format.GetAngle()) <= 0f)
                {
                    num = 90f;
                }
                CssAngle angle = CssAngle.bdzq(num, CssAngle.Unit.Degree);
                return CreateLinearGradient(format.GetStops(), angle);
            case GradientShape.Rectangle:
            case GradientShape.Radial:
            case GradientShape.Path:
                return CreateRadialGradient(format.GetStops(), format.GetDirection());
        }
        return null;
    }
    /// <summary>
    /// Records the pattern style on the parser's attributes, then maps each supported style to a
    /// line or dot gradient with fixed arguments. Styles without a mapping, the listed fall-through
    /// ones included, get only a plain background color from BackColor.
    /// </summary>
    private static void AppendPattern(IPatternFormat format, DeclarationBlock declaration, CssNodeBase parser)
    {
        parser.GetAttributes().aozl(FillAttribute.CreateGradientPatternStyle((int)format.PatternStyle));
        // Dark line styles pass dashed = true, which makes AppendLinePattern swap fore and back
        // colors and invert which part of the stripe is transparent. The four light and dark
        // diagonal styles also pass outline = true with a 4-point size.
        switch (format.PatternStyle)
        {
            case PatternStyle.NarrowHorizontal:
                AppendLinePattern(format: format, declaration: declaration, dashed: false, outlineWeight: 0f, outlineOffset: 0f, outline: false, angle: 0, lineThickness: 1, dash: 1.5);
                break;
            case PatternStyle.NarrowVertical:
                AppendLinePattern(format: format, declaration: declaration, dashed: false, outlineWeight: 0f, outlineOffset: 0f, outline: false, angle: 90, lineThickness: 1, dash: 1.5);
                break;
            case PatternStyle.LightHorizontal:
                AppendLinePattern(format: format, declaration: declaration, dashed: false, outlineWeight: 0f, outlineOffset: 0f, outline: false, angle: 0, lineThickness: 1, dash: 2.0);
                break;
            case PatternStyle.LightVertical:
                AppendLinePattern(format: format, declaration: declaration, dashed: false, outlineWeight: 0f, outlineOffset: 0f, outline: false, angle: 90, lineThickness: 1, dash: 2.0);
                break;
            case PatternStyle.DarkHorizontal:
                AppendLinePattern(format: format, declaration: declaration, dashed: true, outlineWeight: 0f, outlineOffset: 0f, outline: false, angle: 0, lineThickness: 1, dash: 2.0);
                break;
            case PatternStyle.DarkVertical:
                AppendLinePattern(format: format, declaration: declaration, dashed: true, outlineWeight: 0f, outlineOffset: 0f, outline: false, angle: 90, lineThickness: 1, dash: 2.0);
                break;
            case PatternStyle.WideDownwardDiagonal:
                AppendLinePattern(format: format, declaration: declaration, dashed: false, outlineWeight: 0f, outlineOffset: 0f, outline: false, angle: 45, lineThickness: 2, dash: 5.0);
                break;
            case PatternStyle.WideUpwardDiagonal:
                AppendLinePattern(format: format, declaration: declaration, dashed: false, outlineWeight: 0f, outlineOffset: 0f, outline: false, angle: -45, lineThickness: 2, dash: 5.0);
                break;
            case PatternStyle.DarkDownwardDiagonal:
                AppendLinePattern(format: format, declaration: declaration, dashed: true, outlineWeight: 0f, outlineOffset: 4f, outline: true, angle: 45, lineThickness: 1, dash: 2.0);
                break;
            case PatternStyle.DarkUpwardDiagonal:
                AppendLinePattern(format: format, declaration: declaration, dashed: true, outlineWeight: 0f, outlineOffset: 4f, outline: true, angle: -45, lineThickness: 1, dash: 2.0);
                break;
            case PatternStyle.LightUpwardDiagonal:
                AppendLinePattern(format: format, declaration: declaration, dashed: false, outlineWeight: 0f, outlineOffset: 4f, outline: true, angle: -45, lineThickness: 1, dash: 2.0);
                break;
            case PatternStyle.LightDownwardDiagonal:
                AppendLinePattern(format: format, declaration: declaration, dashed: false, outlineWeight: 0f, outlineOffset: 4f, outline: true, angle: 45, lineThickness: 1, dash: 2.0);
                break;
            case PatternStyle.Percent05:
                AppendDotPattern(format, 5f, 20f, declaration, 4f, 8f);
                break;
            case PatternStyle.Percent10:
                AppendDotPattern(format, 10f, 20f, declaration, 4f, 8f);
                break;
            case PatternStyle.Percent20:
                AppendDotPattern(format, 20f, 40f, declaration, 3f, 6f);
                break;
            case PatternStyle.Percent25:
                AppendDotPattern(format, 25f, 50f, declaration, 3f, 6f);
                break;
            case PatternStyle.Percent30:
                AppendDotPattern(format, 30f, 60f, declaration, 2f, 4f);
                break;
            case PatternStyle.Percent40:
                AppendDotPattern(format, 40f, 60f, declaration, 3f, 6f);
                break;
            case PatternStyle.Percent50:
                AppendDotPattern(format, 50f, 100f, declaration, 3f, 6f);
                break;
            case PatternStyle.Percent60:
                AppendDotPattern(format, 0f, 120f, declaration, 3f, 6f);
                break;
            case PatternStyle.Percent70:
                AppendDotPattern(format, 0f, 140f, declaration, 3f, 6f);
                break;
            case PatternStyle.Percent75:
                AppendDotPattern(format, 0f, 150f, declaration, 4f, 8f);
                break;
            case PatternStyle.Percent80:
                AppendDotPattern(format, 0f, 160f, declaration, 4f, 8f);
                break;
            case PatternStyle.Percent90:
                AppendDotPattern(format, 0f, 180f, declaration, 4f, 8f);
                break;
            case PatternStyle.SmallCheckerBoard:
            case PatternStyle.Trellis:
            case PatternStyle.SmallGrid:
            case PatternStyle.DottedDiamond:
            case PatternStyle.DashedUpwardDiagonal:
            case PatternStyle.DashedDownwardDiagonal:
            // Only BackColor is used, so these styles show as a flat color without their pattern.
            default:
                {
                    Argb32Color item = ToArgb(format.BackColor);
                    declaration.Add(BackgroundColor2.ajkd(item));
                    break;
                }
        }
    }
    /// <summary>
    /// Draws a stripe as a four-stop linear gradient over a background color. Keys 1 to 4 only fix
    /// the order, while the CSS positions come from lineThickness and dash in pixels. Without
    /// dashed, NarrowHorizontal (thickness 1, dash 1.5) gives transparent up to 1px, then ForeColor
    /// from 1px to 1.5px, over BackColor. With dashed, the colors swap and the transparent and
    /// colored parts trade places.
    /// </summary>
    private static void AppendLinePattern(IPatternFormat format, DeclarationBlock declaration, bool dashed, float outlineWeight, float outlineOffset, bool outline, int angle, int lineThickness, double dash)
    {
        Argb32Color colorArgb = (dashed ? ToArgb(format.BackColor) : ToArgb(format.ForeColor));
        Argb32Color colorArgb2 = (dashed ? ToArgb(format.ForeColor) : ToArgb(format.BackColor));
        SortedList<float, ColorStop> list = new SortedList<float, ColorStop>();
        SortedList<float, ColorStop> sortedList = list;
        float key = 1f;
        Argb32Color firstColor;
        if (dashed)
        {
            firstColor = colorArgb;
        }
        else
        {
            firstColor = Argb32Color.Transparent;
        }
        sortedList.Add(key, ColorStop.FromColor(firstColor));
        list.Add(2f, ColorStop.FromColorAndPosition(dashed ? colorArgb : Argb32Color.Transparent, CssLength2.aasg(lineThickness, CssLength2.Unit.Pixel)));
        list.Add(3f, ColorStop.FromColorAndPosition(dashed ? Argb32Color.Transparent : colorArgb, CssLength2.aasg(lineThickness, CssLength2.Unit.Pixel)));
        list.Add(4f, ColorStop.FromColorAndPosition(dashed ? Argb32Color.Transparent : colorArgb, CssLength2.aasg(dash, CssLength2.Unit.Pixel)));
        SortedList<float, ColorStop> stops = list;
        CssAngle angle2 = CssAngle.bdzq(angle, CssAngle.Unit.Degree);
        LinearGradient2 item = LinearGradient2.bebv(true, angle2, stops);
        BackgroundStyle pictureFile = new BackgroundStyle();
        pictureFile.BackgroundImage(new CssBackgroundImage(item));
        pictureFile.BackgroundImage().GetImages().Add(item);
        pictureFile.BackgroundColor(BackgroundColor2.ajkd(colorArgb2));
        // The position starts as left top and then gets an extra entry offset by outlineWeight
        // points on both axes. Every caller passes 0, so that offset is zero.
        pictureFile.BackgroundPosition(BackgroundPositionValue.Parse("left", "top"));
        BackgroundPosition2 point = BackgroundPosition2.bnwr(BackgroundPosition2.HorizontalDirection.FromLeftToRight, CssLength2.aasg(outlineWeight, CssLength2.Unit.Point), BackgroundPosition2.VerticalDirection.FromTopToBottom, CssLength2.aasg(outlineWeight, CssLength2.Unit.Point));
        pictureFile.BackgroundPosition().GetPositions().zzp(point);
        declaration.Add(pictureFile);
        // Only the diagonal light and dark styles request this, giving a 4-point square size for
        // the stripe gradient.
        if (outline)
        {
            pictureFile.BackgroundSize(BackgroundSize2.auhk(CssLength2.aasg(outlineOffset, CssLength2.Unit.Point), CssLength2.aasg(outlineOffset, CssLength2.Unit.Point)));
        }
    }
    /// <summary>
    /// Draws a rectangle-ended radial gradient that holds ForeColor up to topOffset percent and
    /// reaches transparent at bottomOffset percent, over BackColor. Every caller passes a size
    /// (outlineOffset) twice the position offset (outlineWeight). For Percent25 that is a 6-point
    /// square placed 3 points from left and top, with color up to 25% and transparent at 50%.
    /// </summary>
    private static void AppendDotPattern(IPatternFormat format, float topOffset, float bottomOffset, DeclarationBlock parser, float outlineWeight, float outlineOffset)
    {
        Argb32Color colorArgb = ToArgb(format.ForeColor);
        Argb32Color colorArgb2 = ToArgb(format.BackColor);
        ColorStop item = ColorStop.FromColorAndPosition(colorArgb, CssLength2.aasg(topOffset, CssLength2.Unit.Percent));
        ColorStop item2 = ColorStop.FromColorAndPosition(Argb32Color.Transparent, CssLength2.aasg(bottomOffset, CssLength2.Unit.Percent));
        RadialGradient bottomPoint = RadialGradient.aleo(false, RadialGradient.EndingShapeType.Rectangle, item, item2);
        BackgroundStyle patternImage = new BackgroundStyle();
        patternImage.BackgroundImage(new CssBackgroundImage(bottomPoint));
        patternImage.BackgroundImage().GetImages().Add(bottomPoint);
        patternImage.BackgroundSize(BackgroundSize2.auhk(CssLength2.aasg(outlineOffset, CssLength2.Unit.Point), CssLength2.aasg(outlineOffset, CssLength2.Unit.Point)));
        patternImage.BackgroundColor(BackgroundColor2.ajkd(colorArgb2));
        patternImage.BackgroundPosition(BackgroundPositionValue.Parse("left", "top"));
        BackgroundPosition2 point = BackgroundPosition2.bnwr(BackgroundPosition2.HorizontalDirection.FromLeftToRight, CssLength2.aasg(outlineWeight, CssLength2.Unit.Point), BackgroundPosition2.VerticalDirection.FromTopToBottom, CssLength2.aasg(outlineWeight, CssLength2.Unit.Point));
        patternImage.BackgroundPosition().GetPositions().zzp(point);
        parser.Add(patternImage);
    }
    /// <summary>
    /// Returns null when there are no stops. CreateGradient passes that null up, so AppendFill adds
    /// no image.
    /// </summary>
    private static LinearGradient2 CreateLinearGradient(IEnumerable stops, CssAngle angle)
    {
        SortedList<float, ColorStop> by = CreateStops(stops);
        if (by.Count == 0)
        {
            return null;
        }
        return LinearGradient2.bebv(false, angle, by);
    }
    /// <summary>
    /// Follows the same empty-stop rule as the linear case, and the ending shape is sized by
    /// Shapeextents. The direction sets the center as percentages of the box: FromCenter 50/50,
    /// FromCorner2 left bottom, FromCorner3 right top and FromCorner4 right bottom. Any other value
    /// uses the Origin position.
    /// </summary>
    private static RadialGradient CreateRadialGradient(IEnumerable stops, GradientDirection dir)
    {
        SortedList<float, ColorStop> sortedList = CreateStops(stops);
        if (sortedList.Count == 0)
        {
            return null;
        }
        RadialGradient @out = RadialGradient.aleo(false, RadialGradient.EndingShapeType.Rectangle, sortedList);
        @out.aleo(RadialGradient.Extent.Shapeextents);
        switch (dir)
        {
            case GradientDirection.FromCenter:
                @out.aleo(BackgroundPosition2.bnwr(BackgroundPosition2.HorizontalDirection.FromLeftToRight, CssLength2.aasg(50, CssLength2.Unit.Percent), BackgroundPosition2.VerticalDirection.FromTopToBottom, CssLength2.aasg(50, CssLength2.Unit.Percent)));
                break;
            case GradientDirection.FromCorner2:
                @out.aleo(BackgroundPosition2.bnwr(BackgroundPosition2.HorizontalDirection.FromLeftToRight, CssLength2.aasg(0, CssLength2.Unit.Percent), BackgroundPosition2.VerticalDirection.FromTopToBottom, CssLength2.aasg(100, CssLength2.Unit.Percent)));
                break;
            case GradientDirection.FromCorner3:
                @out.aleo(BackgroundPosition2.bnwr(BackgroundPosition2.HorizontalDirection.FromLeftToRight, CssLength2.aasg(100, CssLength2.Unit.Percent), BackgroundPosition2.VerticalDirection.FromTopToBottom, CssLength2.aasg(0, CssLength2.Unit.Percent)));
                break;
            case GradientDirection.FromCorner4:
                @out.aleo(BackgroundPosition2.bnwr(BackgroundPosition2.HorizontalDirection.FromLeftToRight, CssLength2.aasg(100, CssLength2.Unit.Percent), BackgroundPosition2.VerticalDirection.FromTopToBottom, CssLength2.aasg(100, CssLength2.Unit.Percent)));
                break;
            default:
                {
                    BackgroundPosition2 origin = BackgroundPosition2.Origin;
                    @out.aleo(origin);
                    break;
                }
        }
        return @out;
    }
    /// <summary>
    /// Stops come out ordered by position whatever their source order. An empty source gives an
    /// empty list, which both gradient builders turn into null.
    /// </summary>
    private static SortedList<float, ColorStop> CreateStops(IEnumerable stops)
    {
        SortedList<float, ColorStop> sortedList = new SortedList<float, ColorStop>();
        IEnumerator enumerator = stops.GetEnumerator();
        while (enumerator.MoveNext())
        {
            GradientStopData stopData = new GradientStopData(enumerator.Current);
            // The CSS position is GetPosition times 100 as a percent, so 0.25 becomes 25%. The
            // list key keeps the raw fraction.
            ColorStop value = ColorStop.FromColorAndPosition(stopData.GetColor(), CssLength2.aasg(stopData.GetPosition() * 100f, CssLength2.Unit.Percent));
            // A repeated position is keyed just above its position, so it sorts after the stops
            // already there and before any later position. Positions 0, 0.5 and 0.5 keep their
            // order, and the third still sits at 50%.
            float key = stopData.GetPosition();
            while (sortedList.ContainsKey(key))
            {
                key = NextKey(key);
            }
            sortedList.Add(key, value);
        }
        return sortedList;
    }
    /// <summary>
    /// Returns the next float above key. Zero, negative zero included, jumps to float.Epsilon.
    /// Otherwise the IEEE bit pattern is stepped by one: upward for positive values, while for
    /// negative values subtracting one shrinks the magnitude and so also raises the value. For 0.5
    /// the result is 0.50000006, and for -1 it is -0.99999994.
    /// </summary>
    private static float NextKey(float key)
    {
        if (key == 0f)
        {
            return float.Epsilon;
        }
        int bits = BitConverter.ToInt32(BitConverter.GetBytes(key), 0);
        bits += (key > 0f) ? 1 : -1;
        return BitConverter.ToSingle(BitConverter.GetBytes(bits), 0);
    }
    /// <summary>
    /// A null image, or one that CreateImagePart turns into null, adds nothing. Otherwise the
    /// picture, named slideBackground, is set as a centered background with the given size, repeat
    /// and color settings.
    /// </summary>
    private static void AppendPicture(IPPImage image, DeclarationBlock graphicsObject)
    {
        if (image != null)
        {
            RasterImageResourceBase2 imagePart = CreateImagePart(image, "slideBackground");
            if (imagePart != null)
            {
                BackgroundStyle item = new BackgroundStyle(new CssBackgroundImage(imagePart), BackgroundPositionValue.Parse("center", "center"), BackgroundSize2.Preset32, BackgroundRepeat2.alfo, BackgroundColor2.Color);
                graphicsObject.SetDeclaration(item);
            }
        }
    }
    private static void AppendColor(Argb32Color bgColor, DeclarationBlock declaration)
    {
        BackgroundStyle item = new BackgroundStyle();
        item.BackgroundColor(BackgroundColor2.ajkd(bgColor));
        declaration.SetDeclaration(item);
    }
    /// <summary>
    /// Reads Color once per channel and keeps alpha, so a fully transparent input stays
    /// transparent.
    /// </summary>
    private static Argb32Color ToArgb(IColorFormat fmt)
    {
        Color color = fmt.Color;
        byte r = color.R;
        color = fmt.Color;
        byte g = color.G;
        color = fmt.Color;
        byte b = color.B;
        color = fmt.Color;
        return Argb32Color.FromRgba(r, g, b, color.A);
    }
    /// <summary>
    /// Returns null for a null image or for a recognized format without a branch below. Throws
    /// InvalidOperationException when the MIME type parses as Undefined, quoting the content type
    /// or &lt;NULL&gt;. An empty name is replaced by a new GUID string first, so the message always
    /// names something.
    /// </summary>
    internal static RasterImageResourceBase2 CreateImagePart(IPPImage image, string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            name = Guid.NewGuid().ToString();
        }

        if (image == null)
        {
            return null;
        }

        Image2DFormat image2DFormat = Image2DFormat.ParseFromMime(image.ContentType);

        if (image2DFormat == Image2DFormat.Undefined)
        {
            throw new InvalidOperationException(string.Format("Cannot parse a MIME-code '{0}' as valid for image with name '{1}'", image.ContentType ?? "<NULL>", name));
        }

        // The raw bytes are wrapped once, and JPEG, PNG, BMP, GIF and icon resources take that
        // stream as it is.
        MemoryStream inStream = new MemoryStream(image.BinaryData);

        if (image2DFormat == Image2DFormat.Jpeg)
        {
            return new JpegImage2(name, inStream, false);
        }

        if (image2DFormat == Image2DFormat.Png)
        {
            return new PngImage2(name, inStream, false);
        }

        if (image2DFormat == Image2DFormat.Bmp)
        {
            return new BmpImage2(name, inStream, false);
        }

        if (image2DFormat == Image2DFormat.Gif)
        {
            return new GifImage2(name, inStream, false);
        }

        if (image2DFormat == Image2DFormat.Icon)
        {
            return new IconImage(name, inStream, false);
        }

        // TIFF is re-encoded: the source read from the byte stream is saved as PNG into a new
        // memory stream, which is returned as a PNG resource.
        if (image2DFormat == Image2DFormat.Tiff)
        {
            TiffImageSource obj = new TiffImageSource(name, inStream, false);
            MemoryStream memoryStream = new MemoryStream();
            obj.SaveAsPng(memoryStream);
            return new PngImage2(name, memoryStream, false);
        }

        // For WMF and EMF, a new memory stream is handed to SetStream on the loaded source, and
        // that stream is then returned as a PNG resource.
        if (image2DFormat == Image2DFormat.Wmf)
        {
            WmfImage2 obj2 = new WmfImage2(name, inStream, false);
            MemoryStream memoryStream2 = new MemoryStream();
            obj2.SetStream(memoryStream2);
            return new PngImage2(name, memoryStream2, false);
        }

        if (image2DFormat == Image2DFormat.Emf)
        {
            EmfImageContainer obj3 = new EmfImageContainer(name, inStream, false);
            MemoryStream memoryStream3 = new MemoryStream();
            obj3.SetStream(memoryStream3);
            return new PngImage2(name, memoryStream3, false);
        }

        return null;
    }
}
