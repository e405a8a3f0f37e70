/// <summary>
/// Builds fill objects (solid, pattern, picture, texture) from shape attributes read by numeric
/// property id through fekn and fepd, and records non-empty fills as extensions in a style's lookup
/// table. CreateShapeFill is the main path. Line-like shapes get an empty fill or a white solid
/// fill. Other shapes choose a builder from the fill type given by GetShapeProperty. The builders
/// share id pairs: one id for the background variant and another for the shape variant.
/// AddToResourceMap keeps only the first extension stored under a key.
/// </summary>
internal sealed class ShapeFormatConverter
{
    /// <summary>
    /// Whatever fill is chosen, its owner is set to the shape, which must implement IShapeFill.
    /// </summary>
    internal static FillStyle3 CreateShapeFill(IShapeFlags flags, ZenbeMex.Drawing.ShapeBase shape)
    {
        DrawingStyleBase style = (DrawingStyleBase)shape.feqe();
        FillStyle3 fill = new DefaultFillFormat2();
        if (ShapeFormatConverter.IsLineLike(flags.GetShape()))
        {
            // A white solid fill is used only when fepq or fepp is true; ApplyFill ignores fills
            // whose type is FillKind.None.
            if (flags.GetShape().fepq() || flags.GetShape().fepp())
            {
                fill = new ShadingNode(ColorConverter4.fbvb(new ColorValue2(byte.MaxValue, byte.MaxValue, byte.MaxValue)));
            }

            ShapeFormatConverter.ApplyFill(style, fill);
        }
        else
        {
            bool filled = (bool)flags.GetShape().fekn(443);
            ChoiceSetFourteen fillType = (ChoiceSetFourteen)ShapeFormatConverter.GetShapeProperty(flags, false);
            // Custom shapes that carry an image always get a picture fill built with the
            // background flag set; all other shapes go through CreateFillByType with isBackground
            // false.
            fill = ((flags.GetShape().ShapeType != ZenbeMex.Drawing.ShapeType.CustomShape || !((ZenbeMex.Drawing.Shape)flags.GetShape()).HasImage) ? ShapeFormatConverter.CreateFillByType(flags, fillType, false) : ShapeFormatConverter.CreatePictureFill(flags, true));
            // When property 443 is false, the computed fill is still registered on the style for
            // anchored shapes or non-image shapes. The method then returns an empty default fill
            // instead.
            if (!filled)
            {
                if (flags.IsAnchored() || !flags.GetShape().IsImage)
                {
                    ShapeFormatConverter.ApplyFill(style, fill);
                }

                fill = new DefaultFillFormat2();
            }
        }

        fill.Owner((IShapeFill)shape);
        return fill;
    }

    /// <summary>
    /// Hidden shapes get an empty fill for the Bitmap, Gradient and Texture types only. Solid and
    /// NotPrimitive share the solid builder, the listed pattern-like types go to FillFactory, and
    /// unlisted types get an empty default.
    /// </summary>
    internal static FillStyle3 CreateFillByType(IShapeFlags flags, ChoiceSetFourteen fillType, bool isBackground)
    {
        if (flags.IsHidden() && (fillType == ChoiceSetFourteen.Bitmap || fillType == ChoiceSetFourteen.Gradient || fillType == ChoiceSetFourteen.Texture))
        {
            return new DefaultFillFormat2();
        }

        switch (fillType)
        {
            case ChoiceSetFourteen.Solid:
            case ChoiceSetFourteen.NotPrimitive:
                return ShapeFormatConverter.CreateSolidFill(flags, false);
            case ChoiceSetFourteen.Bitmap:
                return ShapeFormatConverter.CreatePictureFill(flags, isBackground);
            case ChoiceSetFourteen.Gradient:
                return ShapeFormatConverter.CreateTextureFill(flags);
            case ChoiceSetFourteen.Texture:
                return ShapeFormatConverter.CreatePatternFill(flags, false);
            case ChoiceSetFourteen.Pattern:
            case ChoiceSetFourteen.Icon:
            case ChoiceSetFourteen.Cursor:
            case ChoiceSetFourteen.ShapeInPattern:
            case ChoiceSetFourteen.Animation:
            case ChoiceSetFourteen.Hatch:
                return FillFactory.Create(flags, fillType);
            default:
                return new DefaultFillFormat2();
        }
    }

    /// <summary>
    /// Uses the background variant of each builder. Unknown kinds return an empty ShadingNode
    /// rather than DefaultFillFormat2.
    /// </summary>
    internal static FillStyle3 CreateFillByKind(IShapeFlags flags, OpaqueTier kind)
    {
        switch (kind)
        {
            case OpaqueTier.RgbColor:
                return ShapeFormatConverter.CreateSolidFill(flags, true);
            case OpaqueTier.Texture:
                return ShapeFormatConverter.CreatePatternFill(flags, true);
            case OpaqueTier.Bitmap:
                return ShapeFormatConverter.CreatePictureFill(flags, true);
            case OpaqueTier.Gradient:
                return ShapeFormatConverter.CreateTextureFill(flags);
            default:
                return new ShadingNode();
        }
    }

    /// <summary>
    /// Reads property 386, the same id CreateSolidFill reads as shape opacity. It adds a measure
    /// only for values below 65536.
    /// </summary>
    internal static void AddShapeIdentifier(ZenbeMex.Drawing.ShapeBase shape, global::System.Collections.Generic.IList<ElementNode3> entries)
    {
        int identifier = (int)shape.fekn(386);
        if (identifier < 65536)
        {
            MeasureValue2 measure = new MeasureValue2();
            measure.Measure(UnitConverter.dpsh(identifier));
            entries.Add(measure);
        }
    }

    /// <summary>
    /// Shapes for which fepo is true, and Line shapes, count as line-like, but flowchart connector
    /// and off-page connector shapes are always excluded.
    /// </summary>
    internal static bool IsLineLike(ZenbeMex.Drawing.ShapeBase shape)
    {
        ZenbeMex.Drawing.ShapeType shapeType = shape.ShapeType;
        return (shape.fepo() || shapeType == ZenbeMex.Drawing.ShapeType.Line) && shapeType != ZenbeMex.Drawing.ShapeType.FlowChartConnector && shapeType != ZenbeMex.Drawing.ShapeType.FlowChartOffpageConnector;
    }

    internal static void ApplyFill(DrawingStyleBase style, FillStyle3 fill)
    {
        if (fill.GetFillType() == FillKind.None)
        {
            return;
        }

        Extension extension = new Extension(StringTable2.Lookup(-2076314360), null);
        extension.cvpm(fill);
        ShapeFormatConverter.AddToResourceMap((IStyleSet)(object)style, extension);
    }

    /// <summary>
    /// Creates the lookup table on first use. If an extension with the same cvpo() key already
    /// exists, the new one is dropped.
    /// </summary>
    internal static void AddToResourceMap(IStyleSet styles, Extension extension)
    {
        if (styles.Items() == null)
        {
            styles.Assign(new LookupTable2<Extension>());
        }

        if (!styles.Items().cpsh(extension.cvpo()))
        {
            styles.Items().cpse(extension.cvpo(), extension);
        }
    }

    internal static void CopyDrawingData(PictureShape picture, ZenbeMex.Drawing.ShapeBase shape)
    {
        if (!(picture.GetFrame() is TextureFill))
        {
            return;
        }

        ShapeFormatConverter.AddShapeIdentifier(shape, picture.GetImageContent().GetEntries());
    }

    /// <summary>
    /// Reads id 452 for stroke and 384 for fill.
    /// </summary>
    internal static object GetShapeProperty(IShapeFlags flags, bool stroke)
    {
        int prop = (!stroke) ? 384 : 452;
        return flags.GetShape().fekn(prop);
    }

    /// <summary>
    /// The background variant reads ids 4111, 448 and 450; the shape variant reads 4110, 385 and
    /// 387. The pattern comes from a byte array in fepd().
    /// </summary>
    private static PatternShading CreatePatternFill(IShapeFlags flags, bool isBackground)
    {
        PatternShading shading = new PatternShading();
        ZenbeMex.Drawing.ShapeBase shapeBase = flags.GetShape();
        int num = isBackground ? 4111 : 4110;
        shading.Pattern(EnumTextMapper2.DecodePatternType((byte[])shapeBase.fepd()[num]));
        num = isBackground ? 448 : 385;
        shading.BackgroundFormat(ColorConverter4.fbvb((ColorValue2)shapeBase.fekn(num)));
        num = isBackground ? 450 : 387;
        shading.ForegroundFormat(ColorConverter4.fbvb((ColorValue2)shapeBase.fekn(num)));
        return shading;
    }

    private static PictureShape CreateTextureFill(IShapeFlags flags)
    {
        PictureShape picture = new PictureShape();
        picture.SetFrame(new TextureFill2());
        picture.RotateWithShape((bool)flags.GetShape().fekn(442));
        // Reads the same id 4110 that CreatePatternFill uses for its non-background pattern bytes.
        byte[] value = (byte[])flags.GetShape().fekn(4110);
        picture.SetPictureData(value);
        ShapeFormatConverter.AddShapeIdentifier(flags.GetShape(), picture.GetImageContent().GetEntries());
        return picture;
    }

    private static PictureShape CreatePictureFill(IShapeFlags flags, bool isBackground)
    {
        PictureShape doc = new PictureShape();
        ZenbeMex.Drawing.ShapeBase shapeBase = flags.GetShape();
        EmbeddedObjectData2 imageData = doc.GetImageContent();
        // The image bytes come from id 4102 for backgrounds and from 4110 otherwise. Backgrounds
        // always rotate with the shape.
        imageData.SetRawData(isBackground ? ((byte[])shapeBase.fekn(4102)) : ((byte[])shapeBase.fekn(4110)));
        imageData.SetPath((string)shapeBase.fekn(4104));
        doc.RotateWithShape(isBackground || (bool)shapeBase.fekn(442));

        // Converts the four edge values, ids 256 to 259, through UnitConverter.dpsh.
        GradientTransform transform = new GradientTransform();
        transform.dqmb(UnitConverter.dpsh((int)shapeBase.fekn(258)));
        transform.dqma(UnitConverter.dpsh((int)shapeBase.fekn(256)));
        transform.dqmc(UnitConverter.dpsh((int)shapeBase.fekn(259)));
        transform.dqlz(UnitConverter.dpsh((int)shapeBase.fekn(257)));
        doc.SetTransform(transform);
        if ((bool)shapeBase.fekn(317))
        {
            KindMarkerElement value = new KindMarkerElement();
            imageData.GetEntries().Add(value);
        }

        if ((bool)shapeBase.fekn(318))
        {
            Measurement value2 = new Measurement();
            value2.Weight(0.5);
            imageData.GetEntries().Add(value2);
        }

        int brightness = (int)shapeBase.fekn(265);
        int contrast = (int)shapeBase.fekn(264);
        // Adds a brightness/contrast entry only when brightness is not 0 or contrast differs from
        // UnitConverter.dpsi(1.0).
        if (brightness != 0 || contrast != UnitConverter.dpsi(1.0))
        {
            ShapeLayout layout = new ShapeLayout();
            double brightnessValue = ZenbeMex.Drawing.ImageData.feav(UnitConverter.dpsh(brightness));
            double contrastValue = ZenbeMex.Drawing.ImageData.feaz(UnitConverter.dpsh(contrast));
            layout.bdol(brightnessValue);
            layout.bdom(contrastValue);
            imageData.GetEntries().Add(layout);
        }

        ColorValue2 colorValue = (ColorValue2)shapeBase.fekn(263);
        // Any colour other than Auto adds an outline entry. It sets that colour, and a second
        // colour from color.abmo() that gets an InvertibleAlphaBrush with value 0.
        if (colorValue != ColorValue2.Auto)
        {
            LineOutline outline = new LineOutline();
            ColorConverter4 color = ColorConverter4.fbvb(colorValue);
            outline.ebqj(color);
            ColorConverter4 transparentColor = color.abmo();
            InvertibleAlphaBrush value3 = new InvertibleAlphaBrush();
            value3.cbny(0.0);
            transparentColor.fbve().Add(value3);
            outline.ebqk(transparentColor);
            outline.ebqj(true);
            imageData.GetEntries().Add(outline);
        }

        return doc;
    }

    /// <summary>
    /// Colour comes from id 448 or 385 and opacity from id 449 or 386. The opacity, converted by
    /// dpsh, is passed as the first argument ahead of the red, green and blue channels.
    /// </summary>
    private static ShadingNode CreateSolidFill(IShapeFlags flags, bool isBackground)
    {
        ShadingNode shading = new ShadingNode();
        int prop = isBackground ? 448 : 385;
        int prop2 = isBackground ? 449 : 386;
        ColorValue2 color = (ColorValue2)flags.GetShape().fekn(prop);
        int opacity = (int)flags.GetShape().fekn(prop2);
        shading.Holder(ColorConverter4.fbvb(UnitConverter.dpsh(opacity), color.GetRed(), color.GetGreen(), color.GetBlue()));
        return shading;
    }
}
