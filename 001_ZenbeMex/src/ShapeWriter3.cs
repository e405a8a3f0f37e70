/// <summary>
/// Serializes one drawing shape through the element writer. WriteShape chooses an element name and
/// an image file name from the shape type. It then walks the shape's attribute entries once,
/// handing each id to a helper writer or storing it, often preformatted, in a local map keyed by
/// id. After the loop it registers resources and remaps image names through the resolver. It then
/// opens the element, writes attributes and a style list from the map and the shape bounds, and
/// asks each helper to emit what it collected, in a fixed order. WriteWrapping writes wrap settings
/// separately, and the private methods format padding, points, borders, arc size and line
/// endpoints.
/// </summary>
internal static class ShapeWriter3
{
    /// <summary>
    /// Shortcut with isSubordinate false, so the type-specific element name, the style list and the
    /// frame-level attributes are all written.
    /// </summary>
    internal static void WriteShape(ZenbeMex.Drawing.ShapeBase shape, ElementWriter4 writer, IResourceResolver resolver)
    {
        WriteShape(shape, false, writer, resolver);
    }

    /// <summary>
    /// Exports a shape to the current element, including all its attributes and child nodes.
    /// </summary>
    internal static void WriteShape(ZenbeMex.Drawing.ShapeBase shape, bool isSubordinate, ElementWriter4 writer, IResourceResolver resolver)
    {
        // This starting value is also the name for NonPrimitive and for every type that reaches
        // the default case. Group, NonPrimitive, Rectangle, RoundRectangle, Ellipse and Line leave
        // imageFileName null and isResourceNeeded false, so no resource block is ever written for
        // those six.
        string elementName = StringTable.cgza(1247384828);
        string imageFileName = null;
        bool isResourceNeeded = false;
        switch (shape.ShapeType)
        {
            case ZenbeMex.Drawing.ShapeType.Group:
                elementName = StringTable.cgza(1247638062);
                break;
            case ZenbeMex.Drawing.ShapeType.NonPrimitive:
                elementName = StringTable.cgza(1247384828);
                break;
            case ZenbeMex.Drawing.ShapeType.Rectangle:
                elementName = StringTable.cgza(1247384814);
                break;
            case ZenbeMex.Drawing.ShapeType.RoundRectangle:
                elementName = StringTable.cgza(1247384793);
                break;
            case ZenbeMex.Drawing.ShapeType.Ellipse:
                elementName = StringTable.cgza(1247384783);
                break;
            case ZenbeMex.Drawing.ShapeType.Line:
                elementName = StringTable.cgza(1247384762);
                break;
            case ZenbeMex.Drawing.ShapeType.OleControl:
                {
                    ITextFormatter formatter = shape.fewg();
                    // An OleControl whose formatter exists and reports IsReady is named after the
                    // Image type's number; otherwise it uses its own type's number in the same
                    // format string.
                    ZenbeMex.Drawing.ShapeType shapeType = (formatter != null && formatter.IsReady()) ? ZenbeMex.Drawing.ShapeType.Image : shape.ShapeType;

                    imageFileName = string.Format(StringTable.cgza(1247384757), (int)shapeType);
                    isResourceNeeded = true;
                    break;
                }
            case ZenbeMex.Drawing.ShapeType.OleObject:
                // Every OleObject uses the Image number, so all of them share one image file name
                // and its resource is registered at most once per resolver list.
                imageFileName = string.Format(StringTable.cgza(1247384757), (int)ZenbeMex.Drawing.ShapeType.Image);
                isResourceNeeded = true;
                break;
            default:
                imageFileName = string.Format(StringTable.cgza(1247384757), (int)shape.ShapeType);
                isResourceNeeded = true;
                break;
        }

        // This runs after the switch, so a subordinate shape keeps its image file name and
        // resource flag but loses the type-specific element name.
        if (isSubordinate)
            elementName = StringTable.cgza(1247384730);

        // The helpers are created before the loop so it can feed them values one id at a time.
        // Their output methods are called only after the element has been opened.
        ShapeOptionsCollector fill = new ShapeOptionsCollector(shape, writer, resolver);
        slq stroke = new slq(writer, resolver);
        cjf picture = new cjf(shape, writer, resolver);
        xov shadow = new xov(writer, resolver);
        jal threeD = new jal(writer, resolver);
        ShapeWriter6 geometry = new ShapeWriter6(shape, writer);
        ShapeAttributeWriter3 textPath = new ShapeAttributeWriter3(writer);
        PropertyBlockWriter transform = new PropertyBlockWriter(writer);
        vdx diagram = new vdx(resolver, writer);
        DocumentPropertyCollector callout = new DocumentPropertyCollector(writer);
        SettingsWriter layout = new SettingsWriter(writer);
        // These hold ids 777 and 778 as formatted text and are written only when those ids were
        // seen.
        string firstValue = null;
        string secondValue = null;
        // Keyed by id; the checks below treat a null read as an id that was never stored.
        NodeList2<object> attributes = new NodeList2<object>();

        ShapeAttributes shapeAttrs = shape.fevz();
        // Each index pairs an id from bedq with its value from bedp. An id handled by either
        // switch continues to the next entry; only ids matched by neither reach the raw store at
        // the end.
        for (int i = 0; i < shapeAttrs.bedi(); i++)
        {
            int id = shapeAttrs.bedq(i);
            object value = shapeAttrs.bedp(i);

            // Masking with -64 clears the low six bits, grouping ids in blocks of 64. For example,
            // 390 & -64 = 384 goes to fill. 507 & -64 = 448 would go to stroke but is redirected
            // to geometry. Blocks 640 and 704 both go to threeD, covering 640 to 767. Ids in
            // unlisted blocks, such as 4110 (block 4096) or 828 (block 768), fall through to the
            // exact-id switch.
            switch (id & -64)
            {
                case 384:
                    fill.ApplyProperty(id, value);
                    continue;
                case 448:
                    if (id == 507)
                    {
                        geometry.SetOption(id, value);
                        continue;
                    }
                    stroke.dzis(id, value);
                    continue;
                case 256:
                    picture.aqax(id, value);
                    continue;
                case 512:
                    shadow.fbov(id, value);
                    continue;
                case 640:
                case 704:
                    threeD.ceff(id, value);
                    continue;
                case 320:
                    geometry.SetOption(id, value);
                    continue;
                case 192:
                    textPath.SetAttribute(id, value);
                    continue;
                case 64:
                    transform.OnValueReceived(id, value);
                    continue;
                case 1280:
                    diagram.emqx(id, value);
                    continue;
                case 832:
                    callout.SetProperty(id, value);
                    continue;
            }

            // Exact ids here either go to a helper, are stored preformatted for the writes below,
            // or are dropped when they hold the value treated as a default.
            switch (id)
            {
                case 4110:
                    fill.ApplyProperty(id, value);
                    continue;
                case 4111:
                    stroke.dzis(id, value);
                    continue;
                case 4102:
                case 4103:
                case 4104:
                    picture.aqax(id, value);
                    continue;
                case 828:
                    transform.OnValueReceived(id, value);
                    continue;
                case 772:
                case 773:
                case 774:
                    // Stored as formatted text; these three are later written unchanged as
                    // attributes of their own.
                    attributes[id] = EnumTextCodec.FormatFieldKind((WeightKind2)value);
                    continue;
                case 777:
                    firstValue = FormatHelper.FormatInt((int)value);
                    continue;
                case 778:
                    secondValue = FormatHelper.FormatInt((int)value);
                    continue;
                case 4125:
                case 4126:
                case 4127:
                case 4128:
                    attributes[id] = value;
                    continue;
                case 4096:
                    attributes[id] = EnumTextCodec.FormatFlipOrientation((ZenbeMex.Drawing.FlipOrientation)value);
                    continue;
                case 911:
                    ZenbeMex.Drawing.HorizontalAlignment hAlign = (ZenbeMex.Drawing.HorizontalAlignment)value;
                    // A None alignment is not stored, so the style pair for 911 later receives
                    // null. Ids 912, 913 and 914 drop Column, None and Paragraph the same way.
                    if (hAlign == ZenbeMex.Drawing.HorizontalAlignment.None)
                        continue;
                    attributes[id] = WordEnumConverter.FormatHorizontalAlignment(hAlign);
                    continue;
                case 912:
                    ZenbeMex.Drawing.RelativeHorizontalPosition hPosRel = (ZenbeMex.Drawing.RelativeHorizontalPosition)value;
                    if (hPosRel == ZenbeMex.Drawing.RelativeHorizontalPosition.Column)
                        continue;
                    attributes[id] = WordEnumConverter.FormatRelativeHorizontalPosition(hPosRel);
                    continue;
                case 913:
                    ZenbeMex.Drawing.VerticalAlignment vAlign = (ZenbeMex.Drawing.VerticalAlignment)value;
                    if (vAlign == ZenbeMex.Drawing.VerticalAlignment.None)
                        continue;
                    attributes[id] = WordEnumConverter.FormatVerticalAlignment(vAlign);
                    continue;
                case 914:
                    ZenbeMex.Drawing.RelativeVerticalPosition vPosRel = (ZenbeMex.Drawing.RelativeVerticalPosition)value;
                    if (vPosRel == ZenbeMex.Drawing.RelativeVerticalPosition.Paragraph)
                        continue;
                    attributes[id] = WordEnumConverter.FormatRelativeVerticalPosition(vPosRel);
                    continue;
                case 900:
                case 901:
                case 902:
                case 903:
                    // These four are stored already converted by dosx; the style list reads them
                    // back through FormatNullableDouble.
                    attributes[id] = UnitConverter4.dosx((int)value);
                    continue;
                case 771:
                    attributes[id] = EnumTextCodec.FormatCellKind((LinkState)value);
                    continue;
                case 133:
                    attributes[id] = EnumTextCodec.FormatTextBoxWrapMode((ZenbeMex.Drawing.TextBoxWrapMode)value);
                    continue;
                case 135:
                    attributes[id] = EnumTextCodec.FormatTextBoxAnchor((ZenbeMex.Drawing.TextBoxAnchor)value);
                    continue;
                case 190:
                    // Only a true flag stores the fixed string. False leaves 190 absent, and the
                    // frame custom data later reads 190 as a string or null.
                    if (!(bool)value)
                        continue;
                    attributes[id] = StringTable.cgza(1247024145);
                    continue;
                case 916:
                    ZenbeMex.Drawing.HorizontalRuleAlignment hAlignRule = (ZenbeMex.Drawing.HorizontalRuleAlignment)value;
                    if (hAlignRule == ZenbeMex.Drawing.HorizontalRuleAlignment.Default)
                        continue;
                    attributes[id] = EnumTextCodec.FormatHorizontalRuleAlignment(hAlignRule);
                    continue;
                case 1984:
                case 1985:
                case 1986:
                case 1987:
                    // Ids 1984 to 1989 are stored as text and reach the style list only when
                    // resolver.blug() is true.
                    attributes[id] = FormatHelper.FormatIntCurrent((int)value);
                    continue;
                case 1988:
                    attributes[id] = WordEnumConverter.FormatRelativeHorizontalSize((ZenbeMex.Drawing.RelativeHorizontalSize)value);
                    continue;
                case 1989:
                    attributes[id] = WordEnumConverter.FormatRelativeVerticalSize((ZenbeMex.Drawing.RelativeVerticalSize)value);
                    continue;
                case 1921:
                case 1922:
                case 1923:
                case 1924:
                case 1925:
                case 1926:
                case 1927:
                case 1928:
                case 1980:
                case 1981:
                case 1982:
                case 1983:
                    layout.ApplyProperty(id, value);
                    continue;
            }

            // Everything else is stored raw and cast where it is used: 4 as an int rotation, 952
            // and 958 as bool, 780 as bytes, 896 and 897 as strings. A value of another type makes
            // that cast throw.
            attributes[id] = value;
        }

        // When blug() is false and 952 holds true, the shape becomes a short element carrying a
        // link and ids 919 and 910. The link is 922 if present, else 920 formatted by
        // FormatBoxedValue. The method then returns, so nothing the helpers collected is written
        // and no image resource is registered.
        if (!resolver.blug() && attributes[952] != null && (bool)attributes[952])
        {
            string uri;
            if (attributes[922] != null)
                uri = attributes[922] as string;
            else
                uri = EnumTextCodec.FormatBoxedValue(attributes[920]);

            writer.brdo(StringTable.cgza(1247384719));
            writer.brdm(StringTable.cgza(1247384690), uri);
            writer.brdm(StringTable.cgza(1247384673), attributes[919] as string);
            writer.brdm(StringTable.cgza(1247384668), attributes[910] as string);
            return;
        }

        // imageFileName is added to resolver.cmqq() the first time it appears, and only then is
        // its manifest looked up. The manifest is written between two copies of the same fixed
        // string, and only if it passes dwlf. Later shapes with the same file name skip this
        // block.
        if (isResourceNeeded && !resolver.cmqq().Contains(imageFileName))
        {
            resolver.cmqq().Add(imageFileName);
            string manifestPath = ShapeImageCache.ParseShapeType(imageFileName);
            if (StringHelper.dwlf(manifestPath))
            {
                writer.brdr(StringTable.cgza(1247103840));
                writer.brdr(manifestPath);
                writer.brdr(StringTable.cgza(1247103840));
            }
        }

        // Picture names are mapped through resolver.cmqq(name) before picture.aqax() writes them.
        // When aqay is set, it is mapped, and aqba is mapped into aqaz if it passes dwlf and
        // differs from aqaz. When aqay is unset, a usable aqba is mapped into aqay instead.
        if (picture.aqay() != null)
        {
            picture.aqay(resolver.cmqq(picture.aqay()));
            if (StringHelper.dwlf(picture.aqba()) && picture.aqba() != picture.aqaz())
            {
                picture.aqaz(resolver.cmqq(picture.aqba()));
            }
        }
        else if (StringHelper.dwlf(picture.aqba()))
        {
            picture.aqay(resolver.cmqq(picture.aqba()));
        }

        // The fill image and stroke name get the same remapping before fill and stroke produce
        // output.
        if (fill.GetImageData() != null)
            fill.SetName(resolver.cmqq(fill.GetImageData()));

        if (stroke.dziu() != null)
            stroke.dzis(resolver.cmqq(stroke.dziu()));

        // Shared by every property write below; created before the element is opened but used only
        // after it.
        PropertyWriter4 frameWriter = new PropertyWriter4(writer);

        // Up to here the method could still return early or register resources without touching
        // this element. From here on, writes go to this element or to elements nested in it.
        writer.brdo(elementName);
        // For CustomShape, a usable 896 goes under the first name and the ContentFormatter name
        // under the second; otherwise the ContentFormatter name takes the first slot. CustomShape
        // never writes the image file name. It also sets a stroke default when dziw() is null and
        // fills 4127/4128 from fevb()/fevc().
        if (shape.ShapeType == ZenbeMex.Drawing.ShapeType.CustomShape)
        {
            string imageUri = (string)attributes[896];

            if (StringHelper.dwlf(imageUri))
            {
                frameWriter.WriteObject(StringTable.cgza(1247139446), imageUri);
                frameWriter.WriteObject(StringTable.cgza(1247384641), ContentFormatter.bphj(shape));
            }
            else
            {
                frameWriter.WriteObject(StringTable.cgza(1247139446), ContentFormatter.bphj(shape));
            }

            if (stroke.dziw() == null)
                stroke.dzit(StringTable.cgza(1247207845));

            if (attributes[4127] == null)
                attributes[4127] = shape.fevb();

            if (attributes[4128] == null)
                attributes[4128] = shape.fevc();
        }
        else if (StringHelper.dwlf((string)attributes[896]) && !resolver.bwty().bxci)
        {
            if (shape.fevk())
            {
                frameWriter.WriteObject(StringTable.cgza(1247139446), ContentFormatter.bphj(shape));
            }
            else
            {
                string filePath = (string)attributes[896];
                frameWriter.WriteObject(StringTable.cgza(1247139446), filePath);
                frameWriter.WriteObject(StringTable.cgza(1247384641), ContentFormatter.bphj(shape));
            }
            frameWriter.WriteObject(StringTable.cgza(1247136171), imageFileName);
        }
        else
        {
            string objectName = ContentFormatter.bphj(shape);
            frameWriter.WriteObject(StringTable.cgza(1247139446), objectName);
            frameWriter.WriteObject(StringTable.cgza(1247136171), imageFileName);
        }

        if (StringHelper.dwlf(diagram.emqy()))
            frameWriter.WriteObject(StringTable.cgza(1247386699), diagram.emqy());

        // WritePointAttribute needs both halves, so if exactly one of 4127 and 4128 is set, the
        // other is taken from fevb() or fevc(). When neither is set, the pair stays absent and is
        // not written.
        if (attributes[4127] == null && attributes[4128] != null)
        {
            attributes[4127] = shape.fevb();
        }
        else if (attributes[4127] != null && attributes[4128] == null)
        {
            attributes[4128] = shape.fevc();
        }

        // fett combines 4157 and 897; the result is written only when it passes dwlf.
        string shapeTypeName = ZenbeMex.Drawing.ShapeBase.fett((string)attributes[4157], (string)attributes[897]);
        // These three are skipped only for a shape that is both inline and an image.
        if (!shape.IsInline || !shape.IsImage)
        {
            frameWriter.WriteObject(StringTable.cgza(1247103682), attributes[898]);
            frameWriter.WriteObject(StringTable.cgza(1247108533), attributes[4120]);
            frameWriter.WriteObject(StringTable.cgza(1247037779), attributes[909]);
        }
        if (StringHelper.dwlf(shapeTypeName))
            frameWriter.WriteObject(StringTable.cgza(1247104951), shapeTypeName);

        // The style list is built only for non-subordinate shapes. When fevo() is true it holds
        // just width and height; otherwise it holds position, size and the attribute-derived
        // pairs.
        if (!isSubordinate)
        {
            ParameterList cssProperties = new ParameterList();

            if (shape.fevo())
            {
                cssProperties.AddPair(StringTable.cgza(1247139337), ValueFormatter.FormatDoubleMaybePoints(shape.Width, shape.IsTopLevel));
                cssProperties.AddPair(StringTable.cgza(1247139313), ValueFormatter.FormatDoubleMaybePoints(shape.Height, shape.IsTopLevel));
            }
            else
            {
                if (!shape.IsInline)
                {
                    cssProperties.AddPair(StringTable.cgza(1247103616),
                        StringTable.cgza(1247103601));
                }

                // Top-level shapes prefix the left and top keys with a fixed string, and every
                // size value passes IsTopLevel to FormatDoubleMaybePoints.
                string keyPrefix = string.Empty;
                if (shape.IsTopLevel)
                    keyPrefix = StringTable.cgza(1247732625);

                // Lines get no left, top, width or height here; their extent is written as two
                // endpoints by WriteLineCoordinates.
                if (shape.ShapeType != ZenbeMex.Drawing.ShapeType.Line)
                {
                    if (!shape.IsInline)
                    {
                        // Top-level floating shapes always get left and top; nested ones only when
                        // the value is non-zero. For example, Left 0 and Top 12 adds a top pair
                        // only. Inline shapes get neither.
                        if (shape.IsTopLevel || shape.Left != 0d)
                        {
                            cssProperties.AddPair(keyPrefix + StringTable.cgza(1247104941),
                                ValueFormatter.FormatDoubleMaybePoints(shape.Left, shape.IsTopLevel));
                        }

                        if (shape.IsTopLevel || shape.Top != 0d)
                        {
                            cssProperties.AddPair(keyPrefix + StringTable.cgza(1247104922),
                                ValueFormatter.FormatDoubleMaybePoints(shape.Top, shape.IsTopLevel));
                        }
                    }

                    cssProperties.AddPair(StringTable.cgza(1247139337), ValueFormatter.FormatDoubleMaybePoints(shape.Width, shape.IsTopLevel));
                    cssProperties.AddPair(StringTable.cgza(1247139313), ValueFormatter.FormatDoubleMaybePoints(shape.Height, shape.IsTopLevel));
                }

                // Id 4 is read as an int, and a zero angle adds no pair.
                object oRotation = attributes[4];
                if (oRotation != null)
                {
                    int rotation = (int)oRotation;
                    if (rotation != 0)
                        cssProperties.AddPair(StringTable.cgza(1247288309), ValueFormatter.FormatRoundedInt(rotation));
                }

                if (StringHelper.dwlf((string)attributes[4096]))
                {
                    cssProperties.AddPair(StringTable.cgza(1247250646), (string)attributes[4096]);
                }

                if (shape.IsTopLevel && !shape.IsInline)
                {
                    cssProperties.AddPair(StringTable.cgza(1247103008), resolver.bwty().bxcw(shape));
                }

                // Id 958 chooses between two fixed strings. For 953, true adds an empty string
                // value and false adds a fixed string.
                if (attributes[958] != null)
                {
                    cssProperties.AddPair(StringTable.cgza(1247601212),
                        (bool)attributes[958] ? StringTable.cgza(1247103430) : StringTable.cgza(1247610003));
                }

                if (attributes[953] != null)
                {
                    cssProperties.AddPair(StringTable.cgza(1247383845),
                        (bool)attributes[953] ? string.Empty : StringTable.cgza(1247024241));
                }

                // These pairs, and those for 911 to 914, are added unconditionally, so they may
                // carry null for ids the loop skipped or never saw.
                cssProperties.AddPair(StringTable.cgza(1247383793),
                    ValueFormatter.FormatNullableDouble(attributes[900], shape.IsTopLevel));

                cssProperties.AddPair(StringTable.cgza(1247383772),
                    ValueFormatter.FormatNullableDouble(attributes[901], shape.IsTopLevel));

                cssProperties.AddPair(StringTable.cgza(1247383716),
                    ValueFormatter.FormatNullableDouble(attributes[902], shape.IsTopLevel));

                cssProperties.AddPair(StringTable.cgza(1247383648),
                    ValueFormatter.FormatNullableDouble(attributes[903], shape.IsTopLevel));

                cssProperties.AddPair(StringTable.cgza(1247383686), (string)attributes[911]);

                cssProperties.AddPair(StringTable.cgza(1247383617), (string)attributes[912]);
                cssProperties.AddPair(StringTable.cgza(1247383736), (string)attributes[913]);
                cssProperties.AddPair(StringTable.cgza(1247383578), (string)attributes[914]);

                // The same flag that turns off the link-only early return gates these relative
                // size pairs.
                if (resolver.blug())
                {
                    cssProperties.AddPair(StringTable.cgza(1247385556), (string)attributes[1986]);
                    cssProperties.AddPair(StringTable.cgza(1247383823), (string)attributes[1987]);
                    cssProperties.AddPair(StringTable.cgza(1247385533), (string)attributes[1984]);
                    cssProperties.AddPair(StringTable.cgza(1247385509), (string)attributes[1985]);
                    cssProperties.AddPair(StringTable.cgza(1247385484), (string)attributes[1988]);
                    cssProperties.AddPair(StringTable.cgza(1247385451), (string)attributes[1989]);
                }

                cssProperties.AddPair(StringTable.cgza(1247385597), (string)attributes[133]);
                cssProperties.AddPair(StringTable.cgza(1247385568), (string)attributes[135]);
            }

            // The whole list is serialized into a single attribute.
            writer.eycp(StringTable.cgza(1247103895), cssProperties.Serialize());
        }

        if (attributes[780] != null)
        {
            // Id 780 must hold a byte array and is decoded as UTF-8 text.
            writer.eycp(StringTable.cgza(1247384534), System.Text.Encoding.UTF8.GetString((byte[])attributes[780]));
        }

        writer.eycn(StringTable.cgza(1247631609), attributes[4147]);
        writer.eycn(StringTable.cgza(1247631598), attributes[4148]);
        writer.eycn(StringTable.cgza(1247631571), attributes[4149]);

        writer.eycn(StringTable.cgza(1247384636), attributes[772]);

        writer.eycn(StringTable.cgza(1247384621), attributes[773]);

        writer.eycn(StringTable.cgza(1247384606), attributes[774]);

        if (!isSubordinate)
        {
            frameWriter.WriteObject(StringTable.cgza(1247384589), attributes[826]);
        }

        // Inline shapes for which fevl() is true get an extra attribute with an empty value.
        if (shape.IsInline && shape.fevl())
            writer.brdp(StringTable.cgza(1247382525), string.Empty);

        // Inline shapes also carry borders 4106 to 4109 as attributes via FormatBorder. The same
        // ids become child elements through WriteBorder further down, for every shape.
        if (shape.IsInline)
        {
            writer.eycp(StringTable.cgza(1247382505), ValueFormatter.FormatBorder((ZenbeMex.Border)attributes[4106], resolver));
            writer.eycp(StringTable.cgza(1247382482), ValueFormatter.FormatBorder((ZenbeMex.Border)attributes[4107], resolver));
            writer.eycp(StringTable.cgza(1247382458), ValueFormatter.FormatBorder((ZenbeMex.Border)attributes[4108], resolver));
            writer.eycp(StringTable.cgza(1247382432), ValueFormatter.FormatBorder((ZenbeMex.Border)attributes[4109], resolver));
        }

        if (shape.ShapeType == ZenbeMex.Drawing.ShapeType.Line)
        {
            WriteLineCoordinates(shape, frameWriter);
        }

        if (shape.ShapeType == ZenbeMex.Drawing.ShapeType.RoundRectangle)
        {
            // The arc value comes from GetArcSize, which falls back to its constant when 327 is
            // unset.
            frameWriter.WriteObject(StringTable.cgza(1247384376), ValueFormatter.FormatIntDefault(GetArcSize(shape)));
        }

        // Both point pairs are written only when both of their halves are present.
        WritePointAttribute(writer, attributes, 4125, 4126, StringTable.cgza(1247384562));

        WritePointAttribute(writer, attributes, 4127, 4128, StringTable.cgza(1247384478));

        frameWriter.WriteObjectIfDifferent(StringTable.cgza(1247382415), attributes[944], true);

        frameWriter.WriteObjectIfDifferent(StringTable.cgza(1247382387), attributes[950], true);

        if (shape.ShapeType == ZenbeMex.Drawing.ShapeType.CustomShape)
        {
            frameWriter.WriteObject(StringTable.cgza(1247382374), StringTable.cgza(1247382354));
        }

        if (firstValue != null)
            writer.eycp(StringTable.cgza(1247382344), firstValue);

        if (secondValue != null)
            writer.eycp(StringTable.cgza(1247382334), secondValue);

        frameWriter.WriteObject(StringTable.cgza(1247382306), attributes[771]);

        // From here each helper emits what it collected, in this order. Moving a call changes the
        // order of the output.
        geometry.WriteStyleAttribute();

        geometry.WritePath();

        frameWriter.WriteObject(StringTable.cgza(1247382292), attributes[827]);

        frameWriter.WriteObject(StringTable.cgza(1247382269), attributes[956]);

        frameWriter.WriteObject(StringTable.cgza(1247382254), attributes[915]);

        frameWriter.WriteObject(StringTable.cgza(1247382232), attributes[916]);

        frameWriter.WriteObject(StringTable.cgza(1247382216), attributes[946]);

        frameWriter.WriteObject(StringTable.cgza(1247382202), attributes[947]);

        frameWriter.WriteObject(StringTable.cgza(1247382184), attributes[948]);

        frameWriter.WriteObject(StringTable.cgza(1247382181), attributes[945]);

        WritePadding(writer, (PointPair[])attributes[899]);

        fill.WriteAttributes();

        // stroke.dzis() runs only for non-subordinate shapes, while stroke.dzit() below runs for
        // all shapes.
        if (!isSubordinate)
            stroke.dzis();

        fill.WriteShape();

        stroke.dzit();

        picture.aqax();

        shadow.fbov();

        threeD.ceff();

        // Only the starting element name and the Rectangle name get connectors, shape, text path
        // and guides.
        if (elementName == StringTable.cgza(1247384828) || elementName == StringTable.cgza(1247384814))
        {
            geometry.WriteConnectors();
            geometry.WriteShape();
            textPath.WriteShapeElement();
            geometry.WriteGuides();
        }

        if (!isSubordinate)
            transform.WriteProperties();

        // A non-null fewe() is written together with fewf() inside a nested element.
        if (shape.fewe() != null)
        {
            writer.brdo(StringTable.cgza(1247382166));
            writer.eycn(StringTable.cgza(1247037702), shape.fewe());

            frameWriter.WriteObject(StringTable.cgza(1247786753), shape.fewf());

            writer.brdo();
        }

        layout.WriteOutput();

        diagram.emqx();

        callout.WriteSummary();

        // WriteBorder ignores values that are not Border and borders whose LineStyle is None.
        WriteBorder(StringTable.cgza(1247382146), attributes[4106], writer);

        WriteBorder(StringTable.cgza(1247382134), attributes[4107], writer);

        WriteBorder(StringTable.cgza(1247382105), attributes[4108], writer);

        WriteBorder(StringTable.cgza(1247382082), attributes[4109], writer);

        // The extra frame elements are written for non-group shapes that have child nodes, or for
        // which bxcg.eiea(feva()) is true.
        bool writeFrameCustomData = resolver.bwty().bxcg.eiea(shape.feva());
        if (!shape.IsGroup && (shape.HasChildNodes || writeFrameCustomData))
        {
            writer.brdo(StringTable.cgza(1247638040));

            ParameterList frameCustomDataWriter = new ParameterList();
            // abdu checks that 136 was stored. BottomToTop writes two fixed pairs; every other
            // flow is formatted by FormatLayoutFlow.
            if (attributes.abdu(136))
            {
                ZenbeMex.Drawing.LayoutFlow frameLayoutFlow = (ZenbeMex.Drawing.LayoutFlow)attributes[136];

                if (frameLayoutFlow == ZenbeMex.Drawing.LayoutFlow.BottomToTop)
                {
                    frameCustomDataWriter.AddPair(StringTable.cgza(1247385024), StringTable.cgza(1247751489));
                    frameCustomDataWriter.AddPair(StringTable.cgza(1247385014), StringTable.cgza(1247384929));
                }
                else
                {
                    frameCustomDataWriter.AddPair(StringTable.cgza(1247385024), EnumTextCodec.FormatLayoutFlow(frameLayoutFlow));
                }
            }

            int originalShapeId = shape.fewd();
            // A non-zero fewd() is looked up in bxcf. The referenced shape's Name fills the format
            // string when it passes dwlf and bxci is false; otherwise its ContentFormatter name is
            // used.
            if (originalShapeId != 0)
            {
                ZenbeMex.Drawing.ShapeBase originalShape = resolver.bwty().bxcf[originalShapeId];
                string originalShapeIdFrame = StringHelper.dwlf(originalShape.Name)
                        && !resolver.bwty().bxci
                    ? string.Format(StringTable.cgza(1247204582), originalShape.Name)
                    : string.Format(StringTable.cgza(1247204582), ContentFormatter.bphj(originalShape));

                frameCustomDataWriter.AddPair(StringTable.cgza(1247384952), originalShapeIdFrame);
            }

            frameCustomDataWriter.AddPair(StringTable.cgza(1247384988), (string)attributes[190]);

            frameWriter.WriteObject(StringTable.cgza(1247103895), frameCustomDataWriter.Serialize());
            frameWriter.WriteObject(StringTable.cgza(1246932486), ValueFormatter.FormatPanelMargins(attributes));

            writer.brdo(StringTable.cgza(1247584788));

            // With no child nodes but the flag set, both frame elements are ended right here,
            // inner first. With child nodes they are left open.
            if (!shape.HasChildNodes && writeFrameCustomData)
            {
                writer.brdp(StringTable.cgza(1247584788));
                writer.brdp(StringTable.cgza(1247638040));
            }
        }
    }

    private static void WritePadding(ElementWriter4 writer, PointPair[] padding)
    {
        // A null or empty array writes nothing. Otherwise all pairs go into one attribute, with
        // both separator arguments set to a space.
        if ((null == padding) || (padding.Length == 0))
            return;

        writer.eycp(StringTable.cgza(1247384326),
            ValueFormatter.FormatPairs(padding, ' ', ' '));
    }

    private static void WritePointAttribute(ElementWriter4 writer, NodeList2<object> attributes, int xId, int yId, string propertyName)
    {
        object offsetX = attributes[xId];
        object offsetY = attributes[yId];

        // Both ids must be present, and each value is cast to int. For example, x 100 and y 200
        // become Point(100, 200), formatted by FormatPoint.
        if (offsetX != null && offsetY != null)
        {
            System.Drawing.Point point = new System.Drawing.Point((int)offsetX, (int)offsetY);
            PropertyWriter4 frameWriter = new PropertyWriter4(writer);
            frameWriter.WriteObject(propertyName, ValueFormatter.FormatPoint(point));
        }
    }

    /// <summary>
    /// Wrap output depends on 4097 being set, and 4098 decides whether a side is formatted.
    /// AnchorLocked is written regardless of either.
    /// </summary>
    internal static void WriteWrapping(ZenbeMex.Drawing.ShapeBase shape, ElementWriter4 writer)
    {
        ShapeAttributes attributes = shape.fevz();

        string wrapType = attributes.bedl(4097) ? EnumTextCodec.FormatWrapType(shape.WrapType) : string.Empty;
        if (shape.fevz().bedl(4097))
        {
            PropertyWriter4 frameWriter = new PropertyWriter4(writer);
            string hPosRelation = WordEnumConverter.FormatRelativeHorizontalPosition(shape.RelativeHorizontalPosition);
            // A relation that formats to this fixed string is treated as unset.
            if (hPosRelation == StringTable.cgza(1247207609))
                hPosRelation = string.Empty;

            string vPosRelation = WordEnumConverter.FormatRelativeVerticalPosition(shape.RelativeVerticalPosition);
            if (vPosRelation == StringTable.cgza(1247207609))
                vPosRelation = string.Empty;

            string wrapSide = attributes.bedl(4098) ? EnumTextCodec.FormatWrapSide(shape.WrapSide) : string.Empty;

            if (shape.IsInline)
            {
                // Inline shapes get a wrap element only when both relations equal two specific
                // strings and wrapType passes dwlf. The element then has no side.
                if (hPosRelation == StringTable.cgza(1247194456) && vPosRelation == StringTable.cgza(1247263810) && StringHelper.dwlf(wrapType))
                {
                    writer.brdo(StringTable.cgza(1247382068));
                    frameWriter.WriteObject(StringTable.cgza(1247136171), wrapType);
                    writer.brdo();
                }
            }
            else
            {
                // Floating shapes with a wrap type write type and side. Without a wrap type, a
                // wrap element still appears if the side passes dwlf or either relation is
                // exportable.
                if (StringHelper.dwlf(wrapType))
                {
                    writer.brdo(StringTable.cgza(1247382068));
                    frameWriter.WriteObject(StringTable.cgza(1247136171), wrapType);
                    frameWriter.WriteObject(StringTable.cgza(1247384917), wrapSide);
                    writer.brdo();
                }
                else if (StringHelper.dwlf(hPosRelation) || StringHelper.dwlf(vPosRelation))
                {
                    bool writeWrap = StringHelper.dwlf(wrapSide);
                    bool writeHPosRelation = IsExportablePosition(hPosRelation);
                    bool writeVPosRelation = IsExportablePosition(vPosRelation);

                    if (writeWrap || writeHPosRelation || writeVPosRelation)
                    {
                        writer.brdo(StringTable.cgza(1247382068));

                        frameWriter.WriteObject(StringTable.cgza(1247384917), wrapSide);

                        if (writeHPosRelation)
                            frameWriter.WriteObject(StringTable.cgza(1247384898), hPosRelation);

                        if (writeVPosRelation)
                            frameWriter.WriteObject(StringTable.cgza(1247384892), vPosRelation);

                        writer.brdo();
                    }
                }
            }
        }

        if (shape.AnchorLocked)
            writer.brds(StringTable.cgza(1247382053));
    }

    private static bool IsExportablePosition(string positionRelation)
    {
        // Exportable means one of the three strings IsKnownPosition accepts, except the second.
        return IsKnownPosition(positionRelation) && (positionRelation != StringTable.cgza(1247259847));
    }

    private static bool IsKnownPosition(string positionRelation)
    {
        return (positionRelation == StringTable.cgza(1247103405)) || (positionRelation == StringTable.cgza(1247259847)) || (positionRelation == StringTable.cgza(1247207609));
    }

    private static void WriteBorder(string propertyName, object value, ElementWriter4 writer)
    {
        if (value is ZenbeMex.Border)
        {
            ZenbeMex.Border border = (ZenbeMex.Border)value;
            if (border.LineStyle != ZenbeMex.LineStyle.None)
            {
                writer.brdo(propertyName);

                writer.eycp(StringTable.cgza(1247136171), EnumTextCodec.FormatLineStyle(border.LineStyle));
                // The width is scaled by 8 before formatting, so LineWidth 0.5 is written as 4 by
                // FormatDoubleTwoPlaces. Shadow goes through FormatBoolIfChanged against false.
                writer.eycp(StringTable.cgza(1247139337), FormatHelper.FormatDoubleTwoPlaces(border.LineWidth * 8d));
                writer.eycp(StringTable.cgza(1246911448), ValueFormatter.FormatBoolIfChanged((object)border.Shadow, false));

                writer.brdo();
            }
        }
    }

    private static int GetArcSize(ZenbeMex.Drawing.ShapeBase shape)
    {
        object size = shape.ferh(327);

        // Property 327 divided by fevb() as a double goes to dotf; for example, size 2000 with
        // fevb() 10000 passes 0.2. When 327 is unset, the fixed fallback is returned.
        if (size != null)
            return UnitConverter4.dotf((int)size / (double)shape.fevb());

        return 10923;
    }

    private static void WriteLineCoordinates(ZenbeMex.Drawing.ShapeBase shape, PropertyWriter4 frameWriter)
    {
        double[] coordinates = ValueFormatter.GetShapeCoordinates(shape, shape.Top, shape.Left, shape.Width, shape.Height);

        // A non-empty result must hold at least four values, read as left, top, right, bottom. An
        // empty one falls back to the bounds, so Left 10, Top 20, Width 30, Height 40 gives
        // endpoints (10, 20) and (40, 60).
        double left = coordinates.Length != 0 ? coordinates[0] : shape.Left;
        double top = coordinates.Length != 0 ? coordinates[1] : shape.Top;
        double right = coordinates.Length != 0 ? coordinates[2] : shape.Left + shape.Width;
        double bottom = coordinates.Length != 0 ? coordinates[3] : shape.Top + shape.Height;

        frameWriter.WriteObject(StringTable.cgza(1247599218), ValueFormatter.FormatPointPair(left, top, shape.IsTopLevel));
        frameWriter.WriteObject(StringTable.cgza(1247599215), ValueFormatter.FormatPointPair(right, bottom, shape.IsTopLevel));
    }
}
