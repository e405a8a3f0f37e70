/*
 * Turns a legacy Shape into DrawingML objects. Create builds a converter for one shape and calls
 * Convert. Convert renders OLE objects, OLE controls and rectangles that hold an image to PNG
 * bytes; every other shape goes down the drawn-shape path. Most values are read from the shape's
 * attribute table by integer key through FetchShapeAttr or GetDirectShapeAttr. From them the code
 * assembles text frames, picture containers, lock flags, shadows, WordArt warps and 3D extrusion,
 * camera and lighting. Lighting relies on a static table of nine grid positions built once in the
 * static constructor. The image helpers at the end adjust position, size and crop of picture
 * shapes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenbeMex;
using ZenbeMex.Drawing;

/// <summary>
/// Converts a legacy shape into its DrawingML representation.
/// </summary>
internal sealed partial class ShapeConverter4 : IShapeFlags
{
    /// <summary>
    /// Copied from shape.IsWordArt when the converter is built, so it reflects the shape's state at
    /// that moment.
    /// </summary>
    private readonly bool mIsWordArt;
    private readonly Shape mShape;
    private readonly bool mIsLocked;
    /// <summary>
    /// The one instance field that is not readonly, so it can change after construction.
    /// </summary>
    private bool mIsAnchored;
    /// <summary>
    /// Handed to the PNG renderer in RenderToImageBytes.
    /// </summary>
    private readonly SaveContext mSaveContext;
    /// <summary>
    /// Holds a single alias pair added in the static constructor; both key and value come from
    /// StringTable2.
    /// </summary>
    private static readonly LookupTable2<string> mNameAliases;
    /// <summary>
    /// Keyed by the nine grid positions. Each entry holds a light-direction layer and a vector.
    /// GetLightPosition and GetLightDirection read it; it is filled once in the static constructor.
    /// </summary>
    private static readonly Dictionary<GridPosition, LightDirectionInfo> mLightDirections;

    /// <summary>
    /// Private, so instances come from the two Create overloads. The shape's WordArt flag is
    /// captured here alongside the caller's flags.
    /// </summary>
    private ShapeConverter4(Shape shape, bool isLocked, bool isAnchored, SaveContext saveContext)
    {
        mShape = shape;
        mIsWordArt = shape.IsWordArt;
        mIsLocked = isLocked;
        mIsAnchored = isAnchored;
        mSaveContext = saveContext;
    }

    /// <summary>
    /// Vector components are in fixed units: x and y are 0 or ±50000, and z is 10000 for all nine
    /// entries. For example, Left is (-50000, 0, 10000) and pairs with ShapeLayer.Top. The entries
    /// are added in a set order, which matters in GetLightPosition, where the last match found
    /// wins.
    /// </summary>
    static ShapeConverter4()
    {
        mNameAliases = new LookupTable2<string>();
        mNameAliases[StringTable2.Lookup(-2076694984)] = StringTable2.Lookup(-2076694965);
        mLightDirections = new Dictionary<GridPosition, LightDirectionInfo>();
        mLightDirections.Add(GridPosition.Center, CreateLightDirection(ShapeLayer.Top, 0, 0, 10000));
        mLightDirections.Add(GridPosition.Left, CreateLightDirection(ShapeLayer.Top, -50000, 0, 10000));
        mLightDirections.Add(GridPosition.Bottom, CreateLightDirection(ShapeLayer.Left, 0, 50000, 10000));
        mLightDirections.Add(GridPosition.Top, CreateLightDirection(ShapeLayer.Right, 0, -50000, 10000));
        mLightDirections.Add(GridPosition.Right, CreateLightDirection(ShapeLayer.Bottom, 50000, 0, 10000));
        mLightDirections.Add(GridPosition.BottomLeft, CreateLightDirection(ShapeLayer.Top, -50000, 50000, 10000));
        mLightDirections.Add(GridPosition.TopLeft, CreateLightDirection(ShapeLayer.Top, -50000, -50000, 10000));
        mLightDirections.Add(GridPosition.BottomRight, CreateLightDirection(ShapeLayer.Bottom, 50000, 50000, 10000));
        mLightDirections.Add(GridPosition.TopRight, CreateLightDirection(ShapeLayer.Bottom, 50000, -50000, 10000));
    }

    /// <summary>
    /// Builds a converter for this one call and converts at once, so the caller never holds the
    /// converter itself.
    /// </summary>
    internal static ShapeBase Create(Shape shape, bool isLocked, bool isAnchored, SaveContext saveContext)
    {
        ShapeConverter4 converter = new ShapeConverter4(shape, isLocked, isAnchored, saveContext);
        return converter.Convert();
    }

    /// <summary>
    /// Returns the converter unconverted, for callers that only need the IShapeFlags view. Locked
    /// and anchored both start false here.
    /// </summary>
    internal static IShapeFlags Create(Shape shape, SaveContext saveContext)
    {
        return new ShapeConverter4(shape, false, false, saveContext);
    }

    /// <summary>
    /// Reverses the normalized rotation when exactly one of the two flip flags is set. Both flags,
    /// or neither, leave it as is. Example: 30 degrees with only a horizontal flip becomes 360 - 30
    /// = 330; 30 degrees with both flips stays 30. A zero rotation is returned untouched whatever
    /// the flips.
    /// </summary>
    internal static double GetRotation(ShapeBase shape)
    {
        double rotation = MathUtil.NormalizeAngle(shape.Rotation);
        FlipOrientation flip = shape.FlipOrientation;
        if (!MathUtil.AreEqual(rotation, 0d))
        {
            // The two clauses together form an exclusive-or of the horizontal and vertical flip
            // bits.
            if ((flip & FlipOrientation.Horizontal) != 0 && (flip & FlipOrientation.Vertical) == 0 ||
                (flip & FlipOrientation.Vertical) != 0 && (flip & FlipOrientation.Horizontal) == 0)
            {
                rotation = 360d - rotation;
            }
        }

        return rotation;
    }

    private ShapeBase Convert()
    {
        // OLE objects, OLE controls and rectangles carrying an image are rasterized and wrapped as
        // an image. Everything else is rebuilt as a drawn shape.
        if (GetShape().ShapeType == ShapeType.OleObject || GetShape().ShapeType == ShapeType.OleControl ||
            GetShape().ShapeType == ShapeType.Rectangle && mShape.HasImage)
        {
            return ConvertRenderedImage(RenderToImageBytes());
        }

        return ConvertDrawnShape();
    }

    /// <summary>
    /// For a line with exactly two coordinate pairs under key 325, the flip is derived from the
    /// endpoint order. Any other shape, or a missing or odd-sized array, returns the stored flip
    /// unchanged.
    /// </summary>
    private FlipOrientation GetFlipOrientation()
    {
        CoordinatePair[] coordinates = (CoordinatePair[])GetShape().FetchShapeAttr(325);
        if (GetShape().ShapeType != ShapeType.Line || coordinates == null || coordinates.Length != 2)
        {
            return GetShape().FlipOrientation;
        }

        bool isFlippedV = (GetShape().FlipOrientation & FlipOrientation.Vertical) != 0;
        bool isFlippedH = (GetShape().FlipOrientation & FlipOrientation.Horizontal) != 0;

        FlipOrientation result = GetShape().FlipOrientation;
        // A first point lower than the second toggles the vertical flip. Example: unflipped points
        // (10,50) to (20,5) gain Vertical, and an already vertically flipped line with the same
        // points loses it.
        if (coordinates[0].GetY().GetValue() > coordinates[1].GetY().GetValue())
        {
            result = isFlippedV ? result & ~FlipOrientation.Vertical : result | FlipOrientation.Vertical;
        }

        // Same toggle on the horizontal axis when the first X is greater than the second.
        if (coordinates[0].GetX().GetValue() > coordinates[1].GetX().GetValue())
        {
            result = isFlippedH ? result & ~FlipOrientation.Horizontal : result | FlipOrientation.Horizontal;
        }

        return result;
    }

    /// <summary>
    /// Fills only empty 3D slots of a text-frame result, with CreateShape3D and CreateScene3D.
    /// Either builder can return null, which leaves its slot empty. Results that are not text
    /// frames, and image shapes, are skipped.
    /// </summary>
    private void SetDefaultMargins(ShapeBase resultShape)
    {
        TextFrameShape textFrame = resultShape.GetDmlShape() as TextFrameShape;
        if (textFrame == null || GetShape().ShapeType == ShapeType.Image)
            return;

        if (textFrame.Shape() == null)
            textFrame.Assign(CreateShape3D());

        if (textFrame.Image() == null)
            textFrame.Assign(CreateScene3D());
    }

    /// <summary>
    /// Top and bottom fall back to 0 when their key is absent or their value is negative. Left and
    /// right fall back when their key is absent or their value is zero or less, to 0 for inline
    /// defaults and 9 otherwise. Example: a floating shape with DistanceLeft 0 ends up with 9.
    /// </summary>
    private static void ResetInvalidDistances(DrawingDefaults defaults, Shape resultShape)
    {
        if (!defaults.ContainsKey(901) || resultShape.DistanceTop < 0d)
            resultShape.DistanceTop = 0d;

        if (!defaults.ContainsKey(903) || resultShape.DistanceBottom < 0d)
            resultShape.DistanceBottom = 0d;

        if (!defaults.ContainsKey(900) || resultShape.DistanceLeft <= 0d)
            resultShape.DistanceLeft = defaults.IsInline() ? 0 : 9;

        if (!defaults.ContainsKey(902) || resultShape.DistanceRight <= 0d)
            resultShape.DistanceRight = defaults.IsInline() ? 0 : 9;
    }

    /// <summary>
    /// Starts from the text frame stored in the shape's attribute data when one can be read, else a
    /// new rectangle frame. It then replaces the geometry, non-visual properties, locks, optional
    /// hyperlink, the value under key 772 and the body properties.
    /// </summary>
    private TextFrameShape CreateTextFrameShape()
    {
        TextFrameShape textFrame = ReadStoredTextFrame();
        if (textFrame == null)
            textFrame = new TextFrameShape(ShapeType2.Rectangle);

        ShapeElement properties;
        BorderSettings hyperlink;
        ShapeType shapeType = GetShape().ShapeType;
        textFrame.Assign(PresetShapeBuilder.CreateGeometry(GetShape()));
        EffectSet locks;
        bool hasBodyProperties = true;
        // Because && binds tighter than ||, this reads: a connector other than the two flowchart
        // connector types, or any line. Those get connector-style properties, and their body
        // properties are left empty.
        if (GetShape().IsConnector() && shapeType != ShapeType.FlowChartConnector &&
            shapeType != ShapeType.FlowChartOffpageConnector || shapeType == ShapeType.Line)
        {
            properties = new PartKindProvider();
            locks = new EndpointPair2();
            hasBodyProperties = false;
        }
        else
        {
            properties = new FixedKindPath();
            FlagNode shapeLocks = new FlagNode();
            // Enabled only for text boxes and WordArt.
            shapeLocks.SetEnabled(GetShape().ShapeType == ShapeType.TextBox || GetShape().IsWordArt);
            locks = shapeLocks;
        }

        // The lock flags are filled before SetEffects, so the properties receive an already
        // populated lock set.
        ApplyShapeFlags(GetShape(), locks.GetLocks());
        properties.SetEffects(locks);
        properties.SetFill(new FillStyle(GetShape().GetShapeId(), GetShape().Name));

        // A hyperlink object is attached only when the string under key 898 passes
        // StringHelper.IsValid. Its other two strings, keys 909 and 4120, are copied as read, even
        // if null.
        string address = (string)GetShape().FetchShapeAttr(898);
        if (StringHelper.IsValid(address))
        {
            hyperlink = new BorderSettings();
            hyperlink.SetAddress(address);
            hyperlink.SetTarget((string)GetShape().FetchShapeAttr(909));
            hyperlink.SetScreenTip((string)GetShape().FetchShapeAttr(4120));
            properties.GetFill().Apply(hyperlink);
        }

        textFrame.SetProperties(properties);
        textFrame.Assign((ChoiceSetThirteen)GetShape().FetchShapeAttr(772));
        // Connectors and lines get an empty RenderState5 in place of the margins, anchor and
        // WordArt settings built by CreateBodyProperties.
        textFrame.SetLayoutInfo(hasBodyProperties ? CreateBodyProperties() : new RenderState5());
        return textFrame;
    }

    /// <summary>
    /// Builds a picture container. Its name comes from the shape type, its non-visual properties
    /// carry the name from GetShapeName and the string under key 4103, and it gets image lock flags
    /// and a picture fill from ShapeFormatConverter.
    /// </summary>
    private ShapeContainer CreateImageContainer()
    {
        ShapeContainer container = new ShapeContainer();
        PictureProperties properties;
        Extension extension;
        FillStyle nonVisualProperties;
        PictureLocks locks;

        string shapeTypeName = DrawingEnumMaps.FormatShapeType(GetShape().ShapeType);
        container.Assign(NameConverter.Parse(shapeTypeName));

        properties = new PictureProperties();
        string name = GetShapeName(GetShape());
        nonVisualProperties = new FillStyle(GetShape().GetShapeId(), name);
        nonVisualProperties.Apply((string)GetShape().FetchShapeAttr(4103));
        properties.SetFill(nonVisualProperties);

        locks = new PictureLocks();
        ApplyShapeFlags(GetShape(), locks.GetLocks());
        properties.SetEffects(locks);
        container.SetProperties(properties);

        FillStyle3 fill = ShapeFormatConverter.CreateFillByType(this, ChoiceSetFourteen.Picture, true);
        container.SetPicture((PictureShape)fill);

        // Shapes that are not inline get one extension, identified by a string from StringTable2
        // and marked unused. The extension table is created first when the image content has none,
        // so the Add call has a table to write to.
        if (!GetShape().IsInlineShape())
        {
            if (!container.GetPicture().GetImageContent().HasProperties())
                container.GetPicture().GetImageContent().TabStops(new LookupTable2<Extension>());

            extension = new Extension(StringTable2.Lookup(-2076314277), null);
            extension.SetUsed(false);
            container.GetPicture().GetImageContent().TabStops().Add(extension.GetUri(), extension);
        }

        return container;
    }

    /// <summary>
    /// Rebuilds WordArt text as real paragraphs appended to the given shape. The text under key 192
    /// is split on '\n', giving one paragraph with one run per line. Every paragraph shares the
    /// same paragraphFont, paragraphFormat and runFont instances, so changing one after the loop
    /// would affect them all.
    /// </summary>
    private void AddWordArtParagraphs(Shape shape)
    {
        FontProperties runFont;
        ParagraphFormatData2 paragraphFormat = new ParagraphFormatData2();
        paragraphFormat.SetDepth(94);
        paragraphFormat.SetSpaceBefore(0);
        paragraphFormat.SetSuppressHyphenation(false);
        paragraphFormat.SetSpaceAfter(0);
        paragraphFormat.SetMirrorIndents(false);
        DocumentSettingsSet shape3D;
        int fontSize, i;
        Paragraph paragraph;
        FillStyle3 fill;
        FontProperties paragraphFont;
        string[] lines;

        TextPathAlignment alignment = (TextPathAlignment)GetShape().FetchShapeAttr(194);
        paragraphFormat.SetAlignment(ShapeHelper2.ToParagraphAlignment(alignment));

        paragraphFont = new FontProperties();
        shape3D = CreateShape3D();
        if (shape3D != null)
            paragraphFont.SetValue(840, shape3D);

        runFont = new FontProperties();
        if (GetShape().GetShapeAttrs().ContainsKey(197))
            runFont.Set((string)GetShape().FetchShapeAttr(197));

        // The size under key 195 is converted from fixed-point to whole points. A result of 2 or
        // less, on a shape whose name matches a StringTable2 string, is replaced by 72.
        fontSize = UnitConverter.ToWholePoints(UnitConverter.FixedToDouble((int)GetShape().FetchShapeAttr(195)));
        if (fontSize <= 2 && StringHelper.Matches(GetShape().Name, StringTable2.Lookup(-2076815910)))
            fontSize = 72;

        runFont.SetSize(fontSize);
        runFont.SetSizeBi(fontSize);

        // A shadow is attached only when the boolean under key 574 is set; CreateShadow itself
        // returns null for groups.
        if ((bool)GetShape().FetchShapeAttr(574))
            runFont.SetValue(815, CreateShadow(shape));

        // The outline is added only for flat WordArt; when 3D settings exist it is skipped.
        if ((bool)GetShape().FetchShapeAttr(508) && shape3D == null)
        {
            LineFormat line = ShapeStrokeConverter.BuildLineFormat(this, shape);
            runFont.SetValue(825, line);
        }

        // A fill of kind NoFill is treated like a missing fill and not set on the run.
        fill = ShapeFormatConverter.CreateShapeFill(this, shape);
        if (fill != null && fill.GetFillType() != FillKind.NoFill)
            runFont.SetValue(830, fill);

        if ((bool)GetShape().FetchShapeAttr(252))
            runFont.Set(Underline.Single);

        if ((bool)GetShape().FetchShapeAttr(255))
            runFont.SetStrikeThrough(BoolValueWrapper.True);

        if ((bool)GetShape().FetchShapeAttr(250))
            runFont.Set(BoolValueWrapper.True);

        if ((bool)GetShape().FetchShapeAttr(251))
            runFont.SetItalic(BoolValueWrapper.True);

        // The same 3D settings object goes on both the paragraph font and the run font.
        if (shape3D != null)
            runFont.SetValue(840, shape3D);

        // A string without '\n' gives one paragraph; a trailing '\n' adds a final empty paragraph.
        lines = ((string)GetShape().FetchShapeAttr(192)).Split(new char[] { '\n' });
        for (i = 0; i < lines.Length; i++)
        {
            paragraph = new Paragraph(GetShape().Document);
            paragraph.ApplyFormatting(paragraphFont);
            paragraph.ApplyFormatting(paragraphFormat);
            Run run = new Run(GetShape().Document, lines[i], runFont);
            paragraph.Runs.Add(run);
            shape.AppendChild(paragraph);
        }
    }

    /// <summary>
    /// Builds a shadow from the offset, opacity, scale, skew, origin and perspective values in the
    /// attribute table. Double, emboss or engrave, and one perspective case become a preset shadow;
    /// everything else becomes a general ShadowFormat. Text margins are then computed from the same
    /// numbers in both cases.
    /// </summary>
    private ChildShapeData CreateShadow(Shape shape)
    {
        if (GetShape().IsGroup)
            return null;

        ColorValue2 color;
        ChoiceSetSeven shadowType;
        double opacity;
        GridPosition origin;
        double scaleYToY;
        CharacterSpacing preset;
        double angle;
        Angle direction;
        double distance;

        int offsetX = (int)GetShape().FetchShapeAttr(517);
        int offsetY = (int)GetShape().FetchShapeAttr(518);
        // The offset is turned into polar form. Example: offsets 3 and 4 give distance 5 and an
        // angle of about 53.13 degrees, which is normalized before becoming an Angle.
        angle = System.Math.Atan2((double)offsetY, (double)offsetX);
        direction = Angle.FromDegrees(MathUtil.NormalizeAngle(MathUtil.RadiansToDegrees(angle)));
        distance = System.Math.Sqrt((double)offsetX * offsetX + (double)offsetY * offsetY);
        color = ((Shape)GetShape()).GetShadowColor();
        opacity = UnitConverter.FixedToDouble((int)GetShape().FetchShapeAttr(516));
        double scaleXToX = UnitConverter.FixedToDouble((int)GetShape().FetchShapeAttr(521));
        scaleYToY = UnitConverter.FixedToDouble((int)GetShape().FetchShapeAttr(524));
        double scaleYToX = UnitConverter.FixedToDouble((int)GetShape().FetchShapeAttr(522));
        double scaleXToY, originX, originY;
        ChildShapeData result;
        // The scale cross-terms are treated as slopes, and their arctangents give the skew angles.
        double skewYAngle = System.Math.Atan(scaleYToX);
        scaleXToY = UnitConverter.FixedToDouble((int)GetShape().FetchShapeAttr(523));
        double skewXAngle = System.Math.Atan(scaleXToY);
        originX = UnitConverter.FixedToDouble((int)GetShape().FetchShapeAttr(528));
        originY = UnitConverter.FixedToDouble((int)GetShape().FetchShapeAttr(529));
        int perspectiveX = (int)GetShape().FetchShapeAttr(525);
        int perspectiveY = (int)GetShape().FetchShapeAttr(526);
        // The fixed-point origin is snapped to one of the grid positions used for lighting and
        // camera lookups.
        origin = ShapeHelper2.ToAlignmentIndex(new System.Drawing.PointF((float)originX, (float)originY));
        shadowType = (ChoiceSetSeven)GetShape().FetchShapeAttr(512);

        bool isDouble = shadowType == ChoiceSetSeven.Double;
        bool isEmboss = shadowType == ChoiceSetSeven.EmbossOrEngrave && GetShape().GetShapeAttrs().ContainsKey(268);
        // Only a Rich shadow with perspective values 0 and -16 anchored at a bottom corner counts
        // as the perspective preset.
        bool isPerspective = shadowType == ChoiceSetSeven.Rich && perspectiveX == 0 && perspectiveY == -16 &&
                             (origin == GridPosition.BottomLeft || origin == GridPosition.BottomRight);

        // The | operators bind tighter than &&, so any of the three cases qualifies, but only when
        // IsHidden() is false.
        if (isDouble | isEmboss | isPerspective && !IsHidden())
        {
            ShadowEffect presetShadow = new ShadowEffect();
            preset = CharacterSpacing.Double;
            if (shadowType == ChoiceSetSeven.EmbossOrEngrave)
            {
                // atan2 is positive when offsetY is positive, and also for offsetY 0 with a
                // negative offsetX. Example: offsets (3, 4) give EmbossDown and (3, -4) give
                // EmbossUp.
                preset = angle > 0d ? CharacterSpacing.EmbossDown : CharacterSpacing.EmbossUp;
            }
            else if (shadowType == ChoiceSetSeven.Rich)
            {
                // The corner picks left or right, and the sign of the vertical scale picks back
                // (positive) or front (zero or negative). Any other origin keeps the Double
                // preset.
                if (origin == GridPosition.BottomLeft)
                    preset = scaleYToY > 0d ? CharacterSpacing.BackLeft : CharacterSpacing.FrontLeft;
                else if (origin == GridPosition.BottomRight)
                    preset = scaleYToY > 0d ? CharacterSpacing.BackRight : CharacterSpacing.FrontRight;
            }

            presetShadow.SetPreset(preset);
            presetShadow.SetDistance(direction);
            presetShadow.SetBlurRadius(System.Math.Round(distance));
            presetShadow.SetFillFormat(ColorConverter4.Create(opacity, color.GetRed(), color.GetGreen(), color.GetBlue()));
            result = presetShadow;
        }
        else
        {
            ShadowFormat shadow = new ShadowFormat();
            shadow.SetOffsetX(direction);
            shadow.SetAngle(System.Math.Round(distance));
            shadow.SetScaleX(scaleXToX);
            shadow.SetScaleY(scaleYToY);
            shadow.SetOffsetY(Angle.FromDegrees(MathUtil.RadiansToDegrees(skewYAngle)));
            shadow.SetBlurRadius(Angle.FromDegrees(MathUtil.RadiansToDegrees(skewXAngle)));
            shadow.SetAlignment(origin);
            shadow.SetDistance(0d);
            // When IsHidden() is true the opacity is inverted, so 0.3 becomes 0.7.
            opacity = IsHidden() ? 1d - opacity : opacity;
            shadow.SetColor(ColorConverter4.Create(opacity, color.GetRed(), color.GetGreen(), color.GetBlue()));
            result = shadow;
        }

        // Runs for both shadow kinds, so the margins reflect the shadow's full geometry whichever
        // object is returned.
        PresetShapeBuilder.ComputeTextMargins(shape, shadowType, originX, originY, scaleXToX, scaleXToY, scaleYToX,
                                              scaleYToY, distance, direction);
        return result;
    }

    /// <summary>
    /// Returns null unless the boolean under key 700 is set. The fill color, with alpha scaled to
    /// 0-1 (A of 128 gives about 0.502), becomes the main color. It also serves as the extrusion
    /// color when the shape has no explicit one.
    /// </summary>
    private DocumentSettingsSet CreateShape3D()
    {
        if (!(bool)GetShape().FetchShapeAttr(700))
            return null;

        DocumentSettingsSet shape3D = new DocumentSettingsSet(false);
        System.Drawing.Color fillColor = mShape.FillColor;
        ColorConverter4 color = ColorConverter4.Create(fillColor.A / 255d, fillColor.R, fillColor.G, fillColor.B);
        if (mShape.GetExtrusionColor() == ColorValue2.Empty)
            shape3D.SetExtrusionColor(color);
        else
            shape3D.SetExtrusionColor(ColorConverter4.Create(mShape.GetExtrusionColor()));

        shape3D.Set(color);
        shape3D.Set(GetMaterial());
        shape3D.SetExtrusionHeight(GetExtrusionHeight());
        return shape3D;
    }

    /// <summary>
    /// Backward extrusion depth, with 27000 subtracted. Example: a depth of 127000 gives 100000,
    /// and anything under 27000 gives 0. Depths above PointsToEmu(288) are clamped to that value.
    /// </summary>
    private double GetExtrusionHeight()
    {
        int maxDepth = UnitConverter.PointsToEmu(9600);
        int depth = mShape.GetExtrusionBackward();
        if (depth > maxDepth)
            return UnitConverter.PointsToEmu(36) - 27000;

        if (depth > UnitConverter.PointsToEmu(288))
            return UnitConverter.PointsToEmu(288);

        if (depth < 27000)
            return 0d;

        return depth - 27000;
    }

    /// <summary>
    /// The checks run in priority order: metal wins over wireframe, wireframe over matte, and matte
    /// is chosen when the specular amount is zero or negative. Everything else is plastic.
    /// </summary>
    private SectionStart2 GetMaterial()
    {
        if (mShape.IsMetal())
            return SectionStart2.LegacyMetal;

        if (mShape.GetRenderMode() == ChoiceSetNineteen.Wireframe)
            return SectionStart2.LegacyWireframe;

        if (mShape.GetSpecularAmount() <= 0)
            return SectionStart2.LegacyMatte;

        return SectionStart2.LegacyPlastic;
    }

    /// <summary>
    /// Returns null for groups and for shapes without extrusion. Otherwise it builds a camera from
    /// the viewpoint preset and an optional rotation, plus a light rig.
    /// </summary>
    private LayoutOptions3 CreateScene3D()
    {
        if (GetShape().IsGroup || !mShape.ExtrusionEnabled)
            return null;

        LayoutOptions3 scene = new LayoutOptions3(false);
        CompositeKey5 lightRig;
        ParameterGroup rotation;
        AngleData camera = new AngleData();
        scene.SetFirstOptions(camera);
        camera.Set(GetCameraPreset());
        GridPosition lightPosition;

        // The rotation is set only when key 705 or 704 is present and at least one axis comes out
        // non-zero.
        if (mShape.GetShapeAttrs().ContainsKey(705) || mShape.GetShapeAttrs().ContainsKey(704))
        {
            double rotationX = GetCameraRotation(mShape.GetRotationAngleX(), true);
            double rotationY = GetCameraRotation(mShape.GetRotationAngleY(), false);
            if (!MathUtil.IsZero(rotationX) || !MathUtil.IsZero(rotationY))
            {
                rotation = new ParameterGroup();
                rotation.SetPrimary(new Angle(rotationX));
                rotation.SetSecondary(new Angle(rotationY));
                rotation.SetTertiary(new Angle(0d));
                camera.Set(rotation);
            }
        }

        lightPosition = GetLightPosition();
        lightRig = new CompositeKey5();
        // A recognized legacy intensity combination with a matching key direction selects a
        // specific rig. Anything else gets LegacyFlat1 lit from the right.
        if (IsLegacyLighting() && lightPosition != GridPosition.None)
        {
            lightRig.SetKind(GetLightRig(lightPosition));
            lightRig.SetLocation(GetLightDirection(lightPosition));
        }
        else
        {
            lightRig.SetKind(ContentControlType.LegacyFlat1);
            lightRig.SetLocation(ShapeLayer.Right);
        }

        scene.SetSecondOptions(lightRig);
        return scene;
    }

    /// <summary>
    /// True only for a key intensity of 4000, 10000 or 20000, an ambient of 52000, 44000 or 38000,
    /// and a fill of 14000, 24000 or 38000. Example: key 10000, ambient 44000, fill 24000 gives
    /// true; changing ambient to 50000 gives false.
    /// </summary>
    private bool IsLegacyLighting()
    {
        int keyIntensity = mShape.GetKeyIntensity();
        int fillIntensity = mShape.GetFillIntensity();
        int ambientIntensity = mShape.GetAmbientIntensity();
        switch (keyIntensity)
        {
            case 4000:
            case 10000:
            case 20000:
                if (ambientIntensity != 52000 && ambientIntensity != 44000 && ambientIntensity != 38000)
                    return false;

                switch (fillIntensity)
                {
                    case 14000:
                    case 24000:
                    case 38000:
                        return true;
                }
                return false;
        }
        return false;
    }

    /// <summary>
    /// The key intensity picks the rig family: 4000 harsh, 10000 normal, 20000 flat. Any other
    /// value falls back to LegacyFlat1.
    /// </summary>
    private ContentControlType GetLightRig(GridPosition position)
    {
        int keyIntensity = mShape.GetKeyIntensity();
        if (keyIntensity == 4000)
            return GetHarshLightRig(position);

        if (keyIntensity == 10000)
            return GetNormalLightRig(position);

        if (keyIntensity == 20000)
            return GetFlatLightRig(position);

        return ContentControlType.LegacyFlat1;
    }

    /// <summary>
    /// Edge positions share variant 3 and the center uses variant 1. Opposite diagonals pair up as
    /// TopLeft/BottomRight with 2 and TopRight/BottomLeft with 4. The flat and harsh versions below
    /// follow the same layout.
    /// </summary>
    private static ContentControlType GetNormalLightRig(GridPosition position)
    {
        switch (position)
        {
            case GridPosition.Top:
            case GridPosition.Left:
            case GridPosition.Right:
            case GridPosition.Bottom:
                return ContentControlType.LegacyNormal3;
            case GridPosition.Center:
                return ContentControlType.LegacyNormal1;
            case GridPosition.TopLeft:
            case GridPosition.BottomRight:
                return ContentControlType.LegacyNormal2;
            case GridPosition.TopRight:
            case GridPosition.BottomLeft:
                return ContentControlType.LegacyNormal4;
            default:
                return ContentControlType.LegacyFlat1;
        }
    }

    private static ContentControlType GetFlatLightRig(GridPosition position)
    {
        switch (position)
        {
            case GridPosition.Top:
            case GridPosition.Left:
            case GridPosition.Right:
            case GridPosition.Bottom:
                return ContentControlType.LegacyFlat3;
            case GridPosition.Center:
                return ContentControlType.LegacyFlat1;
            case GridPosition.TopLeft:
            case GridPosition.BottomRight:
                return ContentControlType.LegacyFlat2;
            case GridPosition.TopRight:
            case GridPosition.BottomLeft:
                return ContentControlType.LegacyFlat4;
            default:
                return ContentControlType.LegacyFlat1;
        }
    }

    private static ContentControlType GetHarshLightRig(GridPosition position)
    {
        switch (position)
        {
            case GridPosition.Top:
            case GridPosition.Left:
            case GridPosition.Right:
            case GridPosition.Bottom:
                return ContentControlType.LegacyHarsh3;
            case GridPosition.Center:
                return ContentControlType.LegacyHarsh1;
            case GridPosition.TopLeft:
            case GridPosition.BottomRight:
                return ContentControlType.LegacyHarsh2;
            case GridPosition.TopRight:
            case GridPosition.BottomLeft:
                return ContentControlType.LegacyHarsh4;
            default:
                return ContentControlType.LegacyFlat1;
        }
    }

    /// <summary>
    /// A position missing from the table, such as None, falls back to ShapeLayer.Right, the same
    /// direction as the default rig.
    /// </summary>
    private static ShapeLayer GetLightDirection(GridPosition position)
    {
        if (!mLightDirections.ContainsKey(position))
            return ShapeLayer.Right;

        return mLightDirections[position].GetDirection();
    }

    /// <summary>
    /// Builds the key light vector, with z fixed at the converted 10000, and compares it with each
    /// table vector. A zero-length cross product marks a parallel match. All entries are checked,
    /// so a later match overrides an earlier one, and None is returned when nothing matches.
    /// </summary>
    private GridPosition GetLightPosition()
    {
        double keyX = UnitConverter.FixedToDouble(mShape.GetKeyX());
        double keyY = UnitConverter.FixedToDouble(mShape.GetKeyY());
        Brush2 keyVector = new Brush2(keyX, keyY, UnitConverter.FixedToDouble(10000));
        GridPosition result = GridPosition.None;
        foreach (KeyValuePair<GridPosition, LightDirectionInfo> pair in mLightDirections)
        {
            if (MathUtil.IsZero(pair.Value.GetVector().Cross(keyVector).Length()))
                result = pair.Key;
        }

        return result;
    }

    /// <summary>
    /// Angles outside ±90 degrees in fixed form give 0. The rest are normalized and, on the X axis,
    /// positive values are mirrored. Example: an X angle of 30 becomes 330 and a Y angle of 30
    /// stays 30, before conversion to angle units.
    /// </summary>
    private static double GetCameraRotation(int angle, bool isAxisX)
    {
        if (angle > UnitConverter.DoubleToFixed(90d) || angle < UnitConverter.DoubleToFixed(-90d))
            return 0d;

        double degrees = MathUtil.NormalizeAngle(UnitConverter.FixedToDouble(angle));
        degrees = isAxisX && degrees > 0d ? 360d - degrees : degrees;
        return UnitConverter.DegreesToAngleUnits(degrees);
    }

    /// <summary>
    /// The viewpoint is snapped to a grid position. That position, together with parallel versus
    /// perspective projection, picks the camera preset. Unmatched positions get the same preset as
    /// TopRight.
    /// </summary>
    private ParagraphSpacingMode GetCameraPreset()
    {
        bool isParallel;
        ParagraphSpacingMode preset;
        float x = (float)UnitConverter.FixedToDouble(mShape.GetViewPointX());
        float y = (float)UnitConverter.FixedToDouble(mShape.GetViewPointY());
        GridPosition position = ShapeHelper2.ToAlignmentIndex(new System.Drawing.PointF(x, y));
        isParallel = mShape.IsParallel();
        switch (position)
        {
            case GridPosition.Bottom:
                preset = isParallel ? ParagraphSpacingMode.LegacyObliqueBottom : ParagraphSpacingMode.LegacyPerspectiveBottom;
                break;
            case GridPosition.BottomLeft:
                preset = isParallel ? ParagraphSpacingMode.LegacyObliqueBottomLeft : ParagraphSpacingMode.LegacyPerspectiveBottomLeft;
                break;
            case GridPosition.BottomRight:
                preset = isParallel ? ParagraphSpacingMode.LegacyObliqueBottomRight : ParagraphSpacingMode.LegacyPerspectiveBottomRight;
                break;
            case GridPosition.Center:
                preset = isParallel ? ParagraphSpacingMode.LegacyObliqueFront : ParagraphSpacingMode.LegacyPerspectiveFront;
                break;
            case GridPosition.Left:
                preset = isParallel ? ParagraphSpacingMode.LegacyObliqueLeft : ParagraphSpacingMode.LegacyPerspectiveLeft;
                break;
            case GridPosition.Right:
                preset = isParallel ? ParagraphSpacingMode.LegacyObliqueRight : ParagraphSpacingMode.LegacyPerspectiveRight;
                break;
            case GridPosition.Top:
                preset = isParallel ? ParagraphSpacingMode.LegacyObliqueTop : ParagraphSpacingMode.LegacyPerspectiveTop;
                break;
            case GridPosition.TopLeft:
                preset = isParallel ? ParagraphSpacingMode.LegacyObliqueTopLeft : ParagraphSpacingMode.LegacyPerspectiveTopLeft;
                break;
            case GridPosition.TopRight:
                preset = isParallel ? ParagraphSpacingMode.LegacyObliqueTopRight : ParagraphSpacingMode.LegacyPerspectiveTopRight;
                break;
            default:
                preset = isParallel ? ParagraphSpacingMode.LegacyObliqueTopRight : ParagraphSpacingMode.LegacyPerspectiveTopRight;
                break;
        }

        return preset;
    }

    /// <summary>
    /// Builds body properties: rotation 0, text orientation and wrap from keys 136 and 133, margins
    /// from keys 129 to 132, and anchor from key 135. Auto-fit comes from key 190. WordArt then
    /// overrides several of these and adds warp, scene and 3D outline.
    /// </summary>
    private RenderState5 CreateBodyProperties()
    {
        RenderState5 state = new RenderState5();
        ShapeProperties properties = state.GetOrCreateBorders().GetProperties();
        properties.Rotation(new Angle(0d));
        properties.TextOrientation(DrawingConverters.ToTextOrientation((LayoutFlow)GetShape().FetchShapeAttr(136)));
        properties.WrapMode((TextBoxWrapMode)GetShape().FetchShapeAttr(133));
        properties.MarginLeft((int)GetShape().FetchShapeAttr(129));
        properties.MarginTop((int)GetShape().FetchShapeAttr(130));
        properties.MarginRight((int)GetShape().FetchShapeAttr(131));
        properties.MarginBottom((int)GetShape().FetchShapeAttr(132));
        ShapeType shapeType;
        Shadow warp;
        object fitToText;
        LayoutOptions3 scene;
        DocumentSettingsSet shape3D;
        TextBoxAnchor anchor = (TextBoxAnchor)GetShape().FetchShapeAttr(135);
        properties.Anchor(DrawingConverters.ToAnchorCode(anchor));
        properties.AllowOverlap(false);

        // Applied only when there is no stored data under key 781. A missing direct value under
        // key 189 counts as true.
        if (GetShape().GetShapeAttrs()[781] == null)
        {
            fitToText = GetShape().GetDirectShapeAttr(189);
            properties.IsHorizontal(fitToText == null || (bool)fitToText);
        }

        if ((bool)GetShape().FetchShapeAttr(190))
            properties.Borders(new AutoFitMarker());
        else
            properties.Borders(new DefaultProfile());

        // For WordArt, IsHorizontal is forced to false and auto-fit is forced on, whatever keys
        // 189 and 190 held.
        if (GetShape().IsWordArt)
        {
            properties.IsHorizontal(false);
            properties.IsFilled(true);
            properties.Borders(new AutoFitMarker());
            properties.LineWidth(1);

            shapeType = GetShape().ShapeType;
            // These five curved types are the ones flagged with IsTextBox(true).
            if (shapeType == ShapeType.TextOnRing ||
                shapeType == ShapeType.TextArchUpCurve ||
                shapeType == ShapeType.TextArchDownCurve ||
                shapeType == ShapeType.TextCircleCurve ||
                shapeType == ShapeType.TextButtonCurve)
            {
                properties.IsTextBox(true);
            }

            warp = new Shadow();
            warp.SetPreset(GetWordArtPreset(GetShape().ShapeType));
            properties.Shadow(warp);
            // The shape's data is applied to the template taken from the warp just set on the
            // properties.
            PresetShapeBuilder.ApplyTemplate(GetShape(), warp.GetTemplate());

            scene = CreateScene3D();
            if (scene != null)
                properties.Geometry(scene);

            shape3D = CreateShape3D();
            if (shape3D != null)
                properties.Outline(shape3D);
        }

        return state;
    }

    /// <summary>
    /// When the hidden flag under key 958 is set directly, it is cleared for rendering and set
    /// again afterwards, so the shape ends with the same flag. A flag that is only inherited is
    /// left alone.
    /// </summary>
    private byte[] RenderToImageBytes()
    {
        object hiddenValue = mShape.GetDirectShapeAttr(958);
        bool isHidden = hiddenValue != null && (bool)hiddenValue;
        if (isHidden)
            SetHiddenFlag(false);

        byte[] imageBytes = ShapeHelper2.RenderToPng(mShape.GetShapeRenderer(), mSaveContext);

        if (isHidden)
            SetHiddenFlag(true);

        return imageBytes;
    }

    /// <summary>
    /// Each flag change resets the document layout, so the renderer and later layout both see the
    /// current state; non-Document owners skip the reset.
    /// </summary>
    private void SetHiddenFlag(bool value)
    {
        mShape.SetShapeAttr(958, value);
        Document document = mShape.Document as Document;
        if (document != null)
            document.ResetLayout();
    }

    /// <summary>
    /// Reads a text frame from the package bytes under key 781 by opening a fixed entry and
    /// registering two namespaces before parsing. Missing data, a missing entry or a
    /// DocumentProcessingException all yield null, and the caller then creates a plain rectangle
    /// frame.
    /// </summary>
    private TextFrameShape ReadStoredTextFrame()
    {
        try
        {
            byte[] data = (byte[])GetShape().GetShapeAttrs()[781];
            if (data != null)
            {
                PackageArchive archive = new PackageArchive(new MemoryStream(data));
                ArchiveEntry entry = archive.GetEntry(StringTable2.Lookup(-2076452493));
                if (entry != null)
                {
                    PackageContext context = BlockWriterFactory.CreateContext(entry);
                    context.GetNamespaces().Register(StringTable2.Lookup(-2076452507));
                    context.GetNamespaces().Register(StringTable2.Lookup(-2076313213));
                    return ShapeReader2.ReadShape(context).GetTextFrame();
                }
            }
        }
        catch (DocumentProcessingException)
        {
        }

        return null;
    }

    /// <summary>
    /// Sets lock flags by shape category. Images lock aspect and arrowheads and copy keys 123 and
    /// 125. Lines and connectors lock arrowheads (flowchart connectors) or shape type (others).
    /// Remaining shapes, except callouts, brackets, braces and groups, lock arrowheads, plus shape
    /// type and text editing for WordArt.
    /// </summary>
    internal static void ApplyShapeFlags(ShapeBase shape, FlagState2 locks)
    {
        ShapeType shapeType = shape.ShapeType;
        if (shapeType == ShapeType.Image)
        {
            locks.SetFlag(IntKind.NoChangeAspect, true);
            locks.SetFlag(IntKind.NoChangeArrowheads, true);
            CopyFlag(shape, 123, locks);
            CopyFlag(shape, 125, locks);
        }
        else if (shape.IsConnector() || shapeType == ShapeType.Line)
        {
            if (shapeType == ShapeType.FlowChartConnector || shapeType == ShapeType.FlowChartOffpageConnector)
                locks.SetFlag(IntKind.NoChangeArrowheads, true);
            else
                locks.SetFlag(IntKind.NoChangeShapeType, true);
        }
        else if (shapeType != ShapeType.Callout1 &&
                 shapeType != ShapeType.Callout2 &&
                 shapeType != ShapeType.Callout3 &&
                 shapeType != ShapeType.AccentCallout1 &&
                 shapeType != ShapeType.AccentCallout2 &&
                 shapeType != ShapeType.AccentCallout3 &&
                 shapeType != ShapeType.BorderCallout1 &&
                 shapeType != ShapeType.BorderCallout2 &&
                 shapeType != ShapeType.BorderCallout3 &&
                 shapeType != ShapeType.AccentBorderCallout1 &&
                 shapeType != ShapeType.AccentBorderCallout2 &&
                 shapeType != ShapeType.AccentBorderCallout3 &&
                 shapeType != ShapeType.Callout90 &&
                 shapeType != ShapeType.AccentCallout90 &&
                 shapeType != ShapeType.BorderCallout90 &&
                 shapeType != ShapeType.AccentBorderCallout90 &&
                 shapeType != ShapeType.LeftBracket &&
                 shapeType != ShapeType.RightBracket &&
                 shapeType != ShapeType.LeftBrace &&
                 shapeType != ShapeType.RightBrace &&
                 shapeType != ShapeType.Group)
        {
            // The exclusions above leave callouts, brackets, braces and groups with no
            // type-specific flags; they still receive the copies below.
            locks.SetFlag(IntKind.NoChangeArrowheads, true);
            if (shape.IsWordArt)
            {
                locks.SetFlag(IntKind.NoChangeShapeType, true);
                locks.SetFlag(IntKind.NoTextEdit, true);
            }
            else
            {
                CopyFlag(shape, 125, locks);
            }
        }

        // These nine keys are copied for every shape type after the type-specific flags.
        CopyFlag(shape, 126, locks);
        CopyFlag(shape, 828, locks);
        CopyFlag(shape, 124, locks);
        CopyFlag(shape, 119, locks);
        CopyFlag(shape, 120, locks);
        CopyFlag(shape, 127, locks);
        CopyFlag(shape, 118, locks);
        CopyFlag(shape, 121, locks);
        CopyFlag(shape, 122, locks);
    }

    /// <summary>
    /// Only values set directly on the shape are copied; when the key is absent the flag keeps
    /// whatever it already had.
    /// </summary>
    private static void CopyFlag(ShapeBase shape, int key, FlagState2 locks)
    {
        object value = shape.GetDirectShapeAttr(key);
        if (value != null)
            locks.SetFlag(EnumTextMapper2.LookupKind(key), (bool)value);
    }

    /// <summary>
    /// Uses the shape's own name when it is valid. Otherwise it joins the shape type (or, for
    /// groups, the group type text) with a StringTable2 separator and the shape id, e.g.
    /// "Rectangle", the separator and "5" for an unnamed rectangle with id 5.
    /// </summary>
    internal static string GetShapeName(ShapeBase shape)
    {
        string name = shape.Name;
        if (StringHelper.IsValid(name))
            return name;

        if (shape.ShapeType != ShapeType.Group)
            return shape.ShapeType.ToString() + StringTable2.Lookup(-2076895500) + shape.GetShapeId().ToString();

        return GroupTypeNames.ToText(((GroupShape)shape).GetGroupType()) + StringTable2.Lookup(-2076895500) +
               shape.GetShapeId().ToString();
    }

    /// <summary>
    /// Maps legacy WordArt types to warp presets; several legacy types share one preset.
    /// NonPrimitive and any unlisted type give DashStyleKind.None.
    /// </summary>
    private static DashStyleKind GetWordArtPreset(ShapeType shapeType)
    {
        switch (shapeType)
        {
            case ShapeType.TextSimple:
            case ShapeType.TextPlainText:
                return DashStyleKind.TextPlain;
            case ShapeType.TextOctagon:
            case ShapeType.TextStop:
                return DashStyleKind.TextStop;
            case ShapeType.TextHexagon:
            case ShapeType.TextTriangle:
                return DashStyleKind.TextTriangle;
            case ShapeType.TextTriangleInverted:
                return DashStyleKind.TextTriangleInverted;
            case ShapeType.TextChevron:
                return DashStyleKind.TextChevron;
            case ShapeType.TextChevronInverted:
                return DashStyleKind.TextChevronInverted;
            case ShapeType.TextRingInside:
                return DashStyleKind.TextRingInside;
            case ShapeType.TextRingOutside:
                return DashStyleKind.TextRingOutside;
            case ShapeType.TextOnRing:
            case ShapeType.TextArchUpCurve:
                return DashStyleKind.TextArchUp;
            case ShapeType.TextArchDownCurve:
                return DashStyleKind.TextArchDown;
            case ShapeType.TextCircleCurve:
                return DashStyleKind.TextCircle;
            case ShapeType.TextButtonCurve:
                return DashStyleKind.TextButton;
            case ShapeType.TextRing:
            case ShapeType.TextArchUpPour:
                return DashStyleKind.TextArchUpPour;
            case ShapeType.TextArchDownPour:
                return DashStyleKind.TextArchDownPour;
            case ShapeType.TextCirclePour:
                return DashStyleKind.TextCirclePour;
            case ShapeType.TextButtonPour:
                return DashStyleKind.TextButtonPour;
            case ShapeType.TextCurveUp:
                return DashStyleKind.TextCurveUp;
            case ShapeType.TextCurveDown:
                return DashStyleKind.TextCurveDown;
            case ShapeType.TextCascadeUp:
                return DashStyleKind.TextCascadeUp;
            case ShapeType.TextCurve:
            case ShapeType.TextOnCurve:
            case ShapeType.TextCascadeDown:
                return DashStyleKind.TextCascadeDown;
            case ShapeType.TextWave:
            case ShapeType.TextWave1:
                return DashStyleKind.TextWave1;
            case ShapeType.TextWave2:
                return DashStyleKind.TextWave2;
            case ShapeType.TextWave3:
                return DashStyleKind.TextDoubleWave1;
            case ShapeType.TextWave4:
                return DashStyleKind.TextWave4;
            case ShapeType.TextInflate:
                return DashStyleKind.TextInflate;
            case ShapeType.TextDeflate:
                return DashStyleKind.TextDeflate;
            case ShapeType.TextInflateBottom:
                return DashStyleKind.TextInflateBottom;
            case ShapeType.TextDeflateBottom:
                return DashStyleKind.TextDeflateBottom;
            case ShapeType.TextInflateTop:
                return DashStyleKind.TextInflateTop;
            case ShapeType.TextDeflateTop:
                return DashStyleKind.TextDeflateTop;
            case ShapeType.TextDeflateInflate:
                return DashStyleKind.TextDeflateInflate;
            case ShapeType.TextDeflateInflateDeflate:
                return DashStyleKind.TextDeflateInflateDeflate;
            case ShapeType.TextFadeRight:
                return DashStyleKind.TextFadeRight;
            case ShapeType.TextFadeLeft:
                return DashStyleKind.TextFadeLeft;
            case ShapeType.TextFadeUp:
                return DashStyleKind.TextFadeUp;
            case ShapeType.TextFadeDown:
                return DashStyleKind.TextFadeDown;
            case ShapeType.TextSlantUp:
                return DashStyleKind.TextSlantUp;
            case ShapeType.TextSlantDown:
                return DashStyleKind.TextSlantDown;
            case ShapeType.TextCanUp:
                return DashStyleKind.TextCanUp;
            case ShapeType.TextCanDown:
                return DashStyleKind.TextCanDown;
            case ShapeType.NonPrimitive:
            default:
                return DashStyleKind.None;
        }
    }

    /// <summary>
    /// Sets the size of shape from resultShape's size, swapping width and height for quarter turns
    /// and moving the position to keep the center. When the document allows it, the image's own
    /// size is used; otherwise the image is center-cropped to fit.
    /// </summary>
    private static void ResizeImageBytes(ShapeBase resultShape, Shape shape)
    {
        double shapeWidth = resultShape.Width;
        double shapeHeight = resultShape.Height;
        ImageInfo2 imageInfo;

        // Width and height are swapped for images rotated by a right angle.
        object rotationValue = resultShape.GetShapeAttrs().GetValue(4);
        // Attribute 4 is treated as 16.16 fixed-point degrees. Example: 5898240 / 65536 = 90,
        // which triggers the swap.
        int rotation = rotationValue != null ? MathUtil.RoundToInt((int)rotationValue / 65536d) : 0;

        if (rotation == 90 || rotation == 270)
        {
            // Moves the box so its center stays put. Example: width 100 and height 40 give Left +=
            // 30 and Top -= 30 before the sizes swap.
            shape.Left -= (shapeHeight - shapeWidth) / 2d;
            shape.Top += (shapeHeight - shapeWidth) / 2d;
            shapeWidth = resultShape.Height;
            shapeHeight = resultShape.Width;
        }

        bool resizeImage = DoResizeShapeImage(resultShape.Document);
        if (resizeImage)
        {
            imageInfo = ImageCodecHelper.LoadFromBytes(shape.ImageData.ImageBytes);
            if (!resultShape.IsInline && resultShape.ShapeType != ShapeType.TextBox)
            {
                // Re-centers only along axes with no alignment set, by half the size difference.
                // Example: a 150-point-wide image in a 100-point box moves Left by -25.
                if (resultShape.HorizontalAlignment == HorizontalAlignment.None)
                    shape.Left -= (imageInfo.GetWidthPoints() - shapeWidth) / 2d;
                if (resultShape.VerticalAlignment == VerticalAlignment.None)
                    shape.Top -= (imageInfo.GetHeightPoints() - shapeHeight) / 2d;
            }

            shapeWidth = imageInfo.GetWidthPoints();
            shapeHeight = imageInfo.GetHeightPoints();
        }

        shape.GetSizeInfo().SetWidth(shapeWidth, false);
        shape.GetSizeInfo().SetHeight(shapeHeight, false);

        // Cropping runs only when the image size was not applied.
        if (!resizeImage)
            ResizeGifPngJpeg(shape);
    }

    /// <summary>
    /// True when there is at most one top-level shape or group, or when every top-level one allows
    /// overlap. Example: two top-level shapes, one with AllowOverlap false, give false.
    /// </summary>
    private static bool DoResizeShapeImage(DocumentBase doc)
    {
        List<Node> shapeNodes = doc.GetChildNodes(NodeType.Shape, true).ToNodeList();
        shapeNodes.AddRange(doc.GetChildNodes(NodeType.GroupShape, true).ToNodeList());

        bool hasOverlapping = false;
        int topLevelShapesCount = 0;
        foreach (ShapeBase drawingShape in shapeNodes)
        {
            if (drawingShape.IsTopLevel)
            {
                hasOverlapping = hasOverlapping || !drawingShape.AllowOverlap;
                topLevelShapesCount++;
            }
        }

        return topLevelShapesCount <= 1 || !hasOverlapping;
    }

    /// <summary>
    /// Crops a picture container whose image has more pixels than the shape's pixel size, splitting
    /// the excess between the two sides. Results that are not picture containers are skipped.
    /// </summary>
    private static void ResizeGifPngJpeg(Shape shape)
    {
        ImageInfo2 imageInfo;
        GradientTransform transform;
        int deltaX, deltaY;
        ShapeContainer container = shape.GetDmlShape() as ShapeContainer;
        if (container == null)
            return;

        transform = container.GetPicture().GetTransform();
        imageInfo = ImageCodecHelper.LoadFromBytes(shape.ImageData.ImageBytes);

        deltaX = imageInfo.GetWidthPixels() - MathUtil.RoundToInt(ConvertUtil.PointToPixel(shape.Width));
        if (deltaX > 0)
        {
            // The first side gets the floor of half the excess. Example: a 205-pixel image in a
            // 200-pixel box crops 2/205 on the left and 3/205 on the right.
            int deltaX1 = deltaX / 2;
            transform.SetCropLeft((double)deltaX1 / imageInfo.GetWidthPixels());
            transform.SetCropRight((double)(deltaX - deltaX1) / imageInfo.GetWidthPixels());
        }

        deltaY = imageInfo.GetHeightPixels() - MathUtil.RoundToInt(ConvertUtil.PointToPixel(shape.Height));
        if (deltaY > 0)
        {
            int deltaY1 = deltaY / 2;
            transform.SetCropTop((double)deltaY1 / imageInfo.GetHeightPixels());
            transform.SetCropBottom((double)(deltaY - deltaY1) / imageInfo.GetHeightPixels());
        }
    }

    /// <summary>
    /// Nearly every method reads the source shape through this accessor rather than through mShape
    /// directly.
    /// </summary>
    public ShapeBase GetShape()
    {
        return mShape;
    }

    public bool IsLocked()
    {
        return mIsLocked;
    }

    public bool IsHidden()
    {
        return mIsWordArt;
    }

    public bool IsAnchored()
    {
        return mIsAnchored;
    }

    public void IsHidden(bool value)
    {
        mIsAnchored = value;
    }

    /// <summary>
    /// Converts the three fixed-point components to doubles and pairs the resulting vector with the
    /// layer used by GetLightDirection.
    /// </summary>
    private static LightDirectionInfo CreateLightDirection(ShapeLayer direction, int x, int y, int z)
    {
        double vectorX = UnitConverter.FixedToDouble(x);
        double vectorY = UnitConverter.FixedToDouble(y);
        double vectorZ = UnitConverter.FixedToDouble(z);
        return new LightDirectionInfo(direction, new Brush2(vectorX, vectorY, vectorZ));
    }
}
