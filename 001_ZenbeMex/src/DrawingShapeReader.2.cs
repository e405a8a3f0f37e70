/*
 * Turns one drawing element from a document reader into a shape object and collects its layout
 * settings (wrapping, distances, position, size, effect extent, relative sizes) into a keyed
 * property set. ReadShape resets the shared state, walks the children, and sends each drawing
 * child to ReadDrawing, which reads its attributes and then dispatches every child element to a
 * dedicated reader. All readers write into the same properties object and advance the same reader,
 * so each must fully consume its element before the next one runs. Once parsing ends, the
 * collected properties are copied onto the shape that the graphic child produced.
 */
using System;
using ZenbeMex;
using ZenbeMex.Drawing;

///<summary>
///Reads a DrawingML inline or anchored drawing into a shape.
///</summary>
internal sealed class DrawingShapeReader
{
    ///<summary>
    ///Reads a DrawingML inline or anchored drawing into a shape.
    ///</summary>
    internal ZenbeMex.Drawing.ShapeBase ReadShape(ReaderContext context)
    {
        // Every field is reset on each call, so one instance can be reused; values from a previous
        // drawing never leak into the next result.
        this.context = context;
        this.reader = context.akhr();
        this.properties = new DrawingDefaults();
        this.shape = null;
        this.extensions = null;

        // Loops over the children of the enclosing element. Two child names lead to ReadDrawing,
        // with wrap type None or Inline; any other child is skipped whole so the reader stays
        // aligned.
        while (this.reader.bcub(StringTable2.Lookup(-2076312160)))
        {
            string name = this.reader.GetLocalName();

            if (name == StringTable2.Lookup(-2076311906))
                this.ReadDrawing(ZenbeMex.Drawing.WrapType.None);
            else if (name == StringTable2.Lookup(-2076726235))
                this.ReadDrawing(ZenbeMex.Drawing.WrapType.Inline);
            else
                this.reader.SkipToEnd();
        }

        // With no graphic child, shape stays null: the method returns null and every property
        // gathered is discarded.
        if (this.shape != null)
        {
            this.properties.CopyTo((PropertyMap)this.shape.fepd(), false);

            // Key 4154 is only set when the drawing carried the relativeHeight attribute, so only
            // those shapes are handed to the context's akhs call.
            if (this.properties.ContainsKey(4154))
                this.context.akhs(this.shape);
        }

        return this.shape;
    }

    private void ReadDrawing(ZenbeMex.Drawing.WrapType wrapType)
    {
        // The wrap type is stored before anything else because ReadWrap and ReadDocProperties
        // compare GetWrapType against 0. The value stored here decides whether those later steps
        // run, and ReadWrap can replace it.
        this.properties.SetValue(4097, wrapType);

        // Local flag set only by an attribute; it decides below whether a simple-position child is
        // read or only flushed.
        bool useSimplePosition = false;

        while (this.reader.HasAttributes())
        {
            string name = this.reader.GetLocalName();

            if (name == StringTable2.Lookup(-2076311927))
                this.properties.SetValue(950, this.reader.ValueBool());
            else if (name == StringTable2.Lookup(-2076311901))
                this.properties.SetValue(954, this.reader.ValueBool());
            else if (name == StringTable2.Lookup(-2076311869))
                this.properties.SetValue(903, this.ParseDistance(this.reader.GetValue()));
            else if (name == StringTable2.Lookup(-2076311809))
                this.properties.SetValue(900, this.ParseDistance(this.reader.GetValue()));
            else if (name == StringTable2.Lookup(-2076311829))
                this.properties.SetValue(902, this.ParseDistance(this.reader.GetValue()));
            else if (name == StringTable2.Lookup(-2076311833))
                this.properties.SetValue(901, this.ParseDistance(this.reader.GetValue()));
            else if (name == StringTable2.Lookup(-2076311874))
                this.properties.SetValue(944, this.reader.ValueBool());
            else if (name == StringTable2.Lookup(-2076315373))
                this.properties.SetValue(4099, this.reader.ValueBool());
            else if (name == StringTable2.Lookup(-2076315335))
            {
                // relativeHeight is not stored raw; NumericHelper.OffsetByFlag adjusts it first,
                // and its presence under 4154 triggers the akhs call in ReadShape.
                int relativeHeight = this.reader.ValueInt();
                this.properties.SetValue(4154, NumericHelper.OffsetByFlag(relativeHeight, false));
            }
            else if (name == StringTable2.Lookup(-2076311853))
                useSimplePosition = this.reader.ValueBool();
            else if (name != StringTable2.Lookup(-2076315348) && name != StringTable2.Lookup(-2076936620) && name != StringTable2.Lookup(-2076315378))
                this.reader.EmitWarning(ZenbeMex.WarningType.UnexpectedContent, ZenbeMex.WarningSource.DrawingML, string.Format(StringTable2.Lookup(-2076794710), this.reader.GetLocalName()));
        }

        // After the attribute walk the reader sits on an attribute, so it must return to the
        // element before its local name can drive the child loop.
        this.reader.MoveToElement();

        string elementName = this.reader.GetLocalName();

        while (this.reader.bcub(elementName))
            this.ReadDrawingChild(useSimplePosition);
    }

    private void ReadDrawingChild(bool useSimplePosition)
    {
        string name = this.reader.GetLocalName();

        if (name == StringTable2.Lookup(-2076315299))
            this.ReadGraphicFrameProperties();
        else if (name == StringTable2.Lookup(-2076315323))
            this.ReadDocProperties();
        else if (name == StringTable2.Lookup(-2076315279))
            this.ReadEffectExtent();
        else if (name == StringTable2.Lookup(-2076315290))
        {
            // The extent child is read as a size through the shared parse state, and each
            // dimension is converted with UnitConverter.dpsa before storage.
            System.Drawing.Size size = dvj.axow(this.reader, this.context.dzbj());
            this.properties.SetValue(4131, UnitConverter.dpsa(size.Width));
            this.properties.SetValue(4132, UnitConverter.dpsa(size.Height));
        }
        else if (name == StringTable2.Lookup(-2076313213))
        {
            // Extensions are attached only if ReadDocProperties has already run. If the
            // document-properties element comes after the graphic, its extensions are read but
            // never attached to this shape.
            this.shape = ShapeReader2.ReadShape(this.context);

            if (this.extensions != null)
                this.shape.feqe().dqgo(this.extensions);
        }
        else if (name == StringTable2.Lookup(-2076315247))
            this.ReadPositionH();
        else if (name == StringTable2.Lookup(-2076315263))
            this.ReadPositionV();
        else if (name == StringTable2.Lookup(-2076311853))
        {
            // The simple-position element is always consumed. It becomes position data only when
            // the drawing's attribute enabled it; otherwise FlushWarning is called instead.
            if (useSimplePosition)
                this.ReadSimplePosition();
            else
                this.reader.FlushWarning();
        }
        else if (name == StringTable2.Lookup(-2076315231))
            this.ReadWrap(ZenbeMex.Drawing.WrapType.None);
        else if (name == StringTable2.Lookup(-2076315182))
            this.ReadSizeRelH();
        else if (name == StringTable2.Lookup(-2076315197))
            this.ReadSizeRelV();
        else if (name == StringTable2.Lookup(-2076315140))
            this.ReadWrap(ZenbeMex.Drawing.WrapType.Square);
        else if (name == StringTable2.Lookup(-2076315165))
            this.ReadWrap(ZenbeMex.Drawing.WrapType.Through);
        else if (name == StringTable2.Lookup(-2076315215))
            this.ReadWrap(ZenbeMex.Drawing.WrapType.Tight);
        else if (name == StringTable2.Lookup(-2076315631))
            this.ReadWrap(ZenbeMex.Drawing.WrapType.TopBottom);
        else if (name == StringTable2.Lookup(-2076324063))
            this.ReadAlternateContent();
        else
            this.reader.SkipToEnd();
    }
    /// <summary>
    /// Of the alternate-content children, only one element name is read through ReadChoice; every
    /// other branch is skipped, so a second choice-like branch cannot add values.
    /// </summary>
    private void ReadAlternateContent()
    {
        while (this.reader.bcub(StringTable2.Lookup(-2076324063)))
        {
            if (this.reader.GetLocalName() == StringTable2.Lookup(-2076324022))
                this.ReadChoice();
            else
                this.reader.SkipToEnd();
        }
    }
    /// <summary>
    /// Inside the chosen branch only horizontal and vertical position elements are honoured; they
    /// write the same keys as the direct children and overwrite them in document order.
    /// </summary>
    private void ReadChoice()
    {
        string elementName = this.reader.GetLocalName();

        while (this.reader.bcub(elementName))
        {
            string name = this.reader.GetLocalName();

            if (name == StringTable2.Lookup(-2076315263))
                this.ReadPositionV();
            else if (name == StringTable2.Lookup(-2076315247))
                this.ReadPositionH();
            else
                this.reader.SkipToEnd();
        }
    }
    /// <summary>
    /// Reads only attributes: four extent values, each parsed as a double with the context's parse
    /// state and passed through MathUtil.efpo. An unknown attribute is warned about and ignored.
    /// </summary>
    private void ReadEffectExtent()
    {
        ParseState3 state = this.context.dzbj();

        while (this.reader.HasAttributes())
        {
            string name = this.reader.GetLocalName();

            if (name == StringTable2.Lookup(-2076873746))
                this.properties.SetValue(4146, MathUtil.efpo(this.reader.ReadDoubleValue(state)));
            else if (name == StringTable2.Lookup(-2076887522))
                this.properties.SetValue(4143, MathUtil.efpo(this.reader.ReadDoubleValue(state)));
            else if (name == StringTable2.Lookup(-2076887506))
                this.properties.SetValue(4145, MathUtil.efpo(this.reader.ReadDoubleValue(state)));
            else if (name == StringTable2.Lookup(-2076887458))
                this.properties.SetValue(4144, MathUtil.efpo(this.reader.ReadDoubleValue(state)));
            else
                this.reader.EmitWarning(ZenbeMex.WarningType.UnexpectedContent, ZenbeMex.WarningSource.DrawingML, string.Format(StringTable2.Lookup(-2076794710), this.reader.GetLocalName()));
        }
    }

    /// <summary>
    /// Collects polygon points from two accepted child names; other children are skipped. For a
    /// closed outline of five points whose last equals the first, four vertices are stored.
    /// </summary>
    private void ReadWrapPolygon()
    {
        ips points = new ips();

        while (this.reader.bcub(StringTable2.Lookup(-2076315595)))
        {
            string name = this.reader.GetLocalName();

            if (name == StringTable2.Lookup(-2077014167) || name == StringTable2.Lookup(-2076315590))
                points.cbgd(dvj.axov(this.reader, this.context.dzbj()));
            else
                this.reader.SkipToEnd();
        }

        // The closing point repeats the first when the outline is closed; dropping it keeps each
        // vertex once. An outline with no points is left empty.
        if (points.cbgi() > 0 && points[0] == points[points.cbgi() - 1])
            points.cbgc(points.cbgi() - 1);

        // Each point is copied into a CoordinatePair array, which is stored under 899 even when
        // empty, as a zero-length array.
        CoordinatePair[] vertices = new CoordinatePair[points.cbgi()];

        for (int i = 0; i < points.cbgi(); ++i)
            vertices[i] = new CoordinatePair(points[i]);

        this.properties.SetValue(899, vertices);
    }
    /// <summary>
    /// Only one child element is read, and dvj.axov writes its values straight into the shared
    /// properties; all other children are skipped.
    /// </summary>
    private void ReadGraphicFrameProperties()
    {
        while (this.reader.bcub(StringTable2.Lookup(-2076315299)))
        {
            if (this.reader.GetLocalName() == StringTable2.Lookup(-2076315557))
                dvj.axov(this.reader, this.properties);
            else
                this.reader.SkipToEnd();
        }
    }
    /// <summary>
    /// Reads attributes first and child elements second; both loops are needed because the element
    /// carries data in both.
    /// </summary>
    private void ReadDocProperties()
    {
        while (this.reader.HasAttributes())
        {
            string name = this.reader.GetLocalName();

            if (name == StringTable2.Lookup(-2076315581))
                this.properties.SetValue(897, this.reader.GetValue());
            else if (name == StringTable2.Lookup(-2076936620))
            {
                // This attribute is stored only when a nonzero wrap type was recorded earlier by
                // ReadDrawing or ReadWrap.
                if (this.properties.GetWrapType() != 0)
                    this.properties.SetValue(958, this.reader.ValueBool());
            }
            else if (name == StringTable2.Lookup(-2076903949))
                this.properties.SetValue(4124, this.reader.ValueInt());
            else if (name == StringTable2.Lookup(-2076914704))
                this.properties.SetValue(896, this.reader.GetValue());
            else if (name == StringTable2.Lookup(-2076873805))
                this.properties.SetValue(4157, this.reader.GetValue());
            else
                this.reader.EmitWarning(ZenbeMex.WarningType.UnexpectedContent, ZenbeMex.WarningSource.DrawingML, string.Format(StringTable2.Lookup(-2076794710), this.reader.GetLocalName()));
        }

        while (this.reader.bcub(StringTable2.Lookup(-2076315323)))
        {
            string name = this.reader.GetLocalName();

            if (name == StringTable2.Lookup(-2076315521))
            {
                // Each of the three border-related values is stored only when the settings object
                // supplies a non-null value, so earlier or default entries stay in place
                // otherwise.
                BorderSettings settings = ObjectReader2.Read(this.context);
                this.properties.SetIfNotNull(898, settings.aevv());
                this.properties.SetIfNotNull(4120, settings.aevw());
                this.properties.SetIfNotNull(909, settings.aevx());
            }
            else if (name == StringTable2.Lookup(-2076322431))
                this.extensions = ChartFormatter2.cstx(this.context);
            else
                this.reader.SkipToEnd();
        }
    }
    /// <summary>
    /// Horizontal position: the attribute sets the relative-to frame (912); the children set
    /// alignment (911), an offset (4129) or a percentage (1986). Each child writes its own key, so
    /// several of them can be stored together.
    /// </summary>
    private void ReadPositionH()
    {
        while (this.reader.HasAttributes())
        {
            if (this.reader.GetLocalName() == StringTable2.Lookup(-2076315491))
                this.properties.SetValue(912, DrawingEnumMaps.ParseRelativeHorizontalPosition(this.reader.GetValue()));
            else
                this.reader.EmitWarning(ZenbeMex.WarningType.UnexpectedContent, ZenbeMex.WarningSource.DrawingML, string.Format(StringTable2.Lookup(-2076794710), this.reader.GetLocalName()));
        }

        while (this.reader.bcub(StringTable2.Lookup(-2076315247)))
        {
            string name = this.reader.GetLocalName();

            if (name == StringTable2.Lookup(-2076325607))
                this.properties.SetValue(911, DrawingEnumMaps.ParseHorizontalAlignment(this.reader.ReadText()));
            else if (name == StringTable2.Lookup(-2076315518))
                this.properties.SetValue(4129, UnitConverter.dpsa(this.reader.ReadInt()));
            else if (name == StringTable2.Lookup(-2076315470))
                this.properties.SetValue(1986, this.ReadPercentage());
            else
                this.reader.SkipToEnd();
        }
    }

    /// <summary>
    /// Parses the element text through three NumberFormatter2 steps, using the context's parse
    /// state, into an integer percentage value.
    /// </summary>
    private int ReadPercentage()
    {
        return NumberFormatter2.deid(NumberFormatter2.deia(NumberFormatter2.dehy(this.reader.ReadText(), this.context.dzbj())));
    }

    /// <summary>
    /// Vertical mirror of ReadPositionH, using keys 914, 913, 4130 and 1987.
    /// </summary>
    private void ReadPositionV()
    {
        while (this.reader.HasAttributes())
        {
            if (this.reader.GetLocalName() == StringTable2.Lookup(-2076315491))
                this.properties.SetValue(914, DrawingEnumMaps.ParseRelativeVerticalPosition(this.reader.GetValue()));
            else
                this.reader.EmitWarning(ZenbeMex.WarningType.UnexpectedContent, ZenbeMex.WarningSource.DrawingML, string.Format(StringTable2.Lookup(-2076794710), this.reader.GetLocalName()));
        }

        while (this.reader.bcub(StringTable2.Lookup(-2076315263)))
        {
            string name = this.reader.GetLocalName();

            if (name == StringTable2.Lookup(-2076325607))
                this.properties.SetValue(913, DrawingEnumMaps.ParseVerticalAlignment(this.reader.ReadText()));
            else if (name == StringTable2.Lookup(-2076315518))
                this.properties.SetValue(4130, UnitConverter.dpsa(this.reader.ReadInt()));
            else if (name == StringTable2.Lookup(-2076315482))
                this.properties.SetValue(1987, this.ReadPercentage());
            else
                this.reader.SkipToEnd();
        }
    }

    /// <summary>
    /// Simple positioning pins both axes to Page with no alignment, overriding earlier position
    /// elements; position elements read after it overwrite these keys again.
    /// </summary>
    private void ReadSimplePosition()
    {
        this.properties.SetValue(912, ZenbeMex.Drawing.RelativeHorizontalPosition.Page);
        this.properties.SetValue(911, ZenbeMex.Drawing.HorizontalAlignment.None);

        this.properties.SetValue(914, ZenbeMex.Drawing.RelativeVerticalPosition.Page);
        this.properties.SetValue(913, ZenbeMex.Drawing.VerticalAlignment.None);

        System.Drawing.Point position = dvj.axov(this.reader, this.context.dzbj());

        this.properties.SetValue(4129, UnitConverter.dpsa(position.X));
        this.properties.SetValue(4130, UnitConverter.dpsa(position.Y));
    }

    /// <summary>
    /// Returns without reading anything when the stored wrap type is 0, so the element's attributes
    /// and children are left to the caller's loop.
    /// </summary>
    private void ReadWrap(ZenbeMex.Drawing.WrapType wrapType)
    {
        if (this.properties.GetWrapType() == 0)
            return;

        this.properties.SetValue(4097, wrapType);

        while (this.reader.HasAttributes())
        {
            string name = this.reader.GetLocalName();

            // These distance attributes go through ValueInt with no range check and overwrite what
            // ReadDrawing stored under the same keys.
            if (name == StringTable2.Lookup(-2076311869))
                this.properties.SetValue(903, this.reader.ValueInt());
            else if (name == StringTable2.Lookup(-2076311809))
                this.properties.SetValue(900, this.reader.ValueInt());
            else if (name == StringTable2.Lookup(-2076311829))
                this.properties.SetValue(902, this.reader.ValueInt());
            else if (name == StringTable2.Lookup(-2076311833))
                this.properties.SetValue(901, this.reader.ValueInt());
            else if (name == StringTable2.Lookup(-2076315446))
                this.properties.SetValue(4098, DrawingEnumMaps.ParseWrapSide(this.reader.GetValue()));
            else
                this.reader.EmitWarning(ZenbeMex.WarningType.UnexpectedContent, ZenbeMex.WarningSource.DrawingML, string.Format(StringTable2.Lookup(-2076794710), this.reader.GetLocalName()));
        }

        // Same step as in ReadDrawing: return from the attributes to the element so its name
        // bounds the child loop.
        this.reader.MoveToElement();

        string elementName = this.reader.GetLocalName();

        while (this.reader.bcub(elementName))
        {
            string name = this.reader.GetLocalName();

            if (name == StringTable2.Lookup(-2076315279))
                this.ReadEffectExtent();
            else if (name == StringTable2.Lookup(-2076315595))
                this.ReadWrapPolygon();
            else
                this.reader.SkipToEnd();
        }
    }

    /// <summary>
    /// Relative width: the attribute sets what the size is relative to (1988), and one child
    /// supplies its percentage (1984). ReadSizeRelV does the same for height with 1989 and 1985.
    /// </summary>
    private void ReadSizeRelH()
    {
        while (this.reader.HasAttributes())
        {
            if (this.reader.GetLocalName() == StringTable2.Lookup(-2076315491))
                this.properties.SetValue(1988, DrawingEnumMaps.ParseRelativeHorizontalSize(this.reader.GetValue()));
            else
                this.reader.EmitWarning(ZenbeMex.WarningType.UnexpectedContent, ZenbeMex.WarningSource.DrawingML, string.Format(StringTable2.Lookup(-2076794710), this.reader.GetLocalName()));
        }

        while (this.reader.bcub(StringTable2.Lookup(-2076315182)))
        {
            if (this.reader.GetLocalName() == StringTable2.Lookup(-2076315397))
                this.properties.SetValue(1984, this.ReadPercentage());
            else
                this.reader.SkipToEnd();
        }
    }

    private void ReadSizeRelV()
    {
        while (this.reader.HasAttributes())
        {
            if (this.reader.GetLocalName() == StringTable2.Lookup(-2076315491))
                this.properties.SetValue(1989, DrawingEnumMaps.ParseRelativeVerticalSize(this.reader.GetValue()));
            else
                this.reader.EmitWarning(ZenbeMex.WarningType.UnexpectedContent, ZenbeMex.WarningSource.DrawingML, string.Format(StringTable2.Lookup(-2076794710), this.reader.GetLocalName()));
        }

        while (this.reader.bcub(StringTable2.Lookup(-2076315197)))
        {
            if (this.reader.GetLocalName() == StringTable2.Lookup(-2076315404))
                this.properties.SetValue(1985, this.ReadPercentage());
            else
                this.reader.SkipToEnd();
        }
    }

    /// <summary>
    /// Accepts a parsed distance from 0 to 20116800 inclusive. For example, 500 returns 500, while
    /// 20116801 or -1 emits a MinorFormattingLoss warning and returns 0, so the cast to int below
    /// never overflows.
    /// </summary>
    private int ParseDistance(string value)
    {
        long distance = NumberFormatter3.dxhj(value);

        if (20116800L < distance || distance < 0L)
        {
            this.reader.EmitWarning(ZenbeMex.WarningType.MinorFormattingLoss, ZenbeMex.WarningSource.DrawingML, string.Format(StringTable2.Lookup(-2076315420), distance));
            return 0;
        }

        return (int)distance;
    }

    private ReaderContext context;

    private ReaderBase2 reader;

    /// <summary>
    /// Accumulates every parsed value for the current drawing; ReadShape copies it onto the shape
    /// only at the end.
    /// </summary>
    private DrawingDefaults properties;

    private ZenbeMex.Drawing.ShapeBase shape;

    /// <summary>
    /// Set by ReadDocProperties and used only when a graphic child appears later in the same
    /// drawing.
    /// </summary>
    private LookupTable2<Extension> extensions;
}
