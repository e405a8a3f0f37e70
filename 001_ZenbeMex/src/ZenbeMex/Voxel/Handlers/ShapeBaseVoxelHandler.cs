/*
 * Writes one drawing shape as markup through the kUR writer. WriteShape picks an element name and
 * a shape-type id from the shape type, then passes once over the shape's stored properties. Each
 * key is handed to one of eleven sub-writers that share the same writer, or kept in a local
 * property table. It then resolves image, fill and stroke references through the dUR context,
 * opens the element and emits attributes, style, sub-writer output, borders and an optional text
 * box in a fixed order. BuildStyle, WritePoint, WriteFormulas, WriteBorder, GetArcSize and
 * WriteLineEnds support it, and WriteWrap is a separate entry point for wrap data.
 */
namespace ZenbeMex.Voxel.Handlers
{
    internal static class ShapeBaseVoxelHandler
    {
        /// <summary>
        /// Entry point for ordinary shapes: the same as WriteShape with isBackground false.
        /// </summary>
        internal static void Write(ZenbeMex.Drawing.ShapeBase shape, kUR writer, dUR context)
        {
            WriteShape(shape, false, writer, context);
        }

        /// <summary>
        /// When isBackground is true, the element name is replaced, and the style, attribute 826,
        /// strokeWriter.L() and the lock output are skipped. The path and text-path writers are
        /// also skipped, because the replaced name fails the name test near the end.
        /// </summary>
        internal static void WriteShape(ZenbeMex.Drawing.ShapeBase shape, bool isBackground, kUR writer, dUR context)
        {
            // Shape types reached through the default case, OleControl and OleObject keep this
            // starting name, which equals the NonPrimitive name, so they also pass the later
            // path-writer test.
            string elementName = YFP.O(-746129417);
            string shapeTypeId = null;
            bool needsShapeTypeDefinition = false;

            // The named primitive types leave shapeTypeId null and need no definition; every other
            // type, CustomShape included, gets a formatted id and is marked as needing a one-time
            // definition.
            switch (shape.ShapeType)
            {
                case ZenbeMex.Drawing.ShapeType.Group:
                    elementName = YFP.O(-746450878);
                    break;
                case ZenbeMex.Drawing.ShapeType.NonPrimitive:
                    elementName = YFP.O(-746129417);
                    break;
                case ZenbeMex.Drawing.ShapeType.Rectangle:
                    elementName = YFP.O(-746129435);
                    break;
                case ZenbeMex.Drawing.ShapeType.RoundRectangle:
                    elementName = YFP.O(-746129430);
                    break;
                case ZenbeMex.Drawing.ShapeType.Ellipse:
                    elementName = YFP.O(-746129468);
                    break;
                case ZenbeMex.Drawing.ShapeType.Line:
                    elementName = YFP.O(-746129463);
                    break;
                case ZenbeMex.Drawing.ShapeType.OleControl:
                {
                    PUe oleData = shape.Nm();
                    // When the OLE data exists and PUeiFb() is true, the id is built from Image's
                    // numeric value; otherwise from the control's own type.
                    ZenbeMex.Drawing.ShapeType typeForId = oleData != null && oleData.PUeiFb()
                        ? ZenbeMex.Drawing.ShapeType.Image
                        : shape.ShapeType;
                    shapeTypeId = string.Format(YFP.O(-746129474), (int)typeForId);
                    needsShapeTypeDefinition = true;
                    break;
                }
                case ZenbeMex.Drawing.ShapeType.OleObject:
                    shapeTypeId = string.Format(YFP.O(-746129474), (int)ZenbeMex.Drawing.ShapeType.Image);
                    needsShapeTypeDefinition = true;
                    break;
                default:
                    shapeTypeId = string.Format(YFP.O(-746129474), (int)shape.ShapeType);
                    needsShapeTypeDefinition = true;
                    break;
            }

            // Overrides whatever the switch chose, so a background shape of any type uses this one
            // name.
            if (isBackground)
                elementName = YFP.O(-746129495);

            // All sub-writers are built before the property pass because the loop feeds them
            // values, and their emitting methods run later, after the element is opened.
            eCo fillWriter = new eCo(shape, writer, context);
            rCo strokeWriter = new rCo(writer, context);
            MCo imageDataWriter = new MCo(shape, writer, context);
            FCo shadowWriter = new FCo(writer, context);
            uCo extrusionWriter = new uCo(writer, context);
            YCo pathWriter = new YCo(shape, writer);
            NCo textPathWriter = new NCo(writer);
            TCo lockWriter = new TCo(writer);
            bCo diagramWriter = new bCo(context, writer);
            dCo calloutWriter = new dCo(writer);
            ACo extendedWriter = new ACo(writer);
            // Keys 777 and 778 are held outside the table because they are emitted later, through
            // writer.O, after the style.
            string property777Value = null;
            string property778Value = null;
            // Later reads treat a null entry in this table as a key that was never stored.
            Qg<object> properties = new Qg<object>();

            mUy shapeProperties = shape.Om();
            // Each property goes to exactly one destination: the first switch that matches wins
            // through continue, and an unmatched key falls through to the plain store at the end
            // of the loop.
            for (int index = 0; index < shapeProperties.EgiFI(); index++)
            {
                int key = shapeProperties.EgiFa(index);
                object value = shapeProperties.EgiFf(index);

                // Clearing the low six bits groups keys into blocks of 64; for example 390 & -64 =
                // 384 goes to the fill writer, and 700 & -64 = 640 goes to the extrusion writer.
                switch (key & -64)
                {
                    case 384:
                        fillWriter.H(key, value);
                        continue;
                    case 448:
                        // Key 507 lies in the 448 block (507 & -64 = 448) but goes to the path
                        // writer; every other key in that block goes to the stroke writer.
                        if (key == 507)
                            pathWriter.F(key, value);
                        else
                            strokeWriter.r(key, value);
                        continue;
                    case 256:
                        imageDataWriter.U(key, value);
                        continue;
                    case 512:
                        shadowWriter.F(key, value);
                        continue;
                    case 640:
                    case 704:
                        extrusionWriter.C(key, value);
                        continue;
                    case 320:
                        pathWriter.F(key, value);
                        continue;
                    case 192:
                        textPathWriter.p(key, value);
                        continue;
                    case 64:
                        lockWriter.b(key, value);
                        continue;
                    case 1280:
                        diagramWriter.N(key, value);
                        continue;
                    case 832:
                        calloutWriter.T(key, value);
                        continue;
                }

                // Exact keys checked only when the block switch did not match; for example 4110 &
                // -64 = 4096 has no block case, so 4110 reaches the fill writer here.
                switch (key)
                {
                    case 4110:
                        fillWriter.H(key, value);
                        continue;
                    case 4111:
                        strokeWriter.r(key, value);
                        continue;
                    case 4102:
                    case 4103:
                    case 4104:
                        imageDataWriter.U(key, value);
                        continue;
                    case 828:
                        lockWriter.b(key, value);
                        continue;
                    case 772:
                    case 773:
                    case 774:
                        // Keys 772 to 774 are stored converted; writer.t later reads these
                        // converted entries.
                        properties[key] = mCo.P((RU3)value);
                        continue;
                    case 777:
                        // bu.j converts the value, which must be a boxed int for the cast to
                        // succeed.
                        property777Value = bu.j((int)value);
                        continue;
                    case 778:
                        property778Value = bu.j((int)value);
                        continue;
                    case 4125:
                    case 4126:
                    case 4127:
                    case 4128:
                        properties[key] = value;
                        continue;
                    case 4096:
                        // Stored as the result of mCo.h3, which BuildStyle later reads back with a
                        // string cast, so the two sides must stay in step.
                        properties[key] = mCo.h3((ZenbeMex.Drawing.FlipOrientation)value);
                        continue;
                    case 911:
                    {
                        ZenbeMex.Drawing.HorizontalAlignment horizontalAlignment = (ZenbeMex.Drawing.HorizontalAlignment)value;
                        // Default values (None here, Column, Paragraph and Left below) are not
                        // stored at all, so BuildStyle reads null for them.
                        if (horizontalAlignment != ZenbeMex.Drawing.HorizontalAlignment.None)
                            properties[key] = JCb.i(horizontalAlignment);
                        continue;
                    }
                    case 912:
                    {
                        ZenbeMex.Drawing.RelativeHorizontalPosition horizontalPosition = (ZenbeMex.Drawing.RelativeHorizontalPosition)value;
                        if (horizontalPosition != ZenbeMex.Drawing.RelativeHorizontalPosition.Column)
                            properties[key] = JCb.r(horizontalPosition);
                        continue;
                    }
                    case 913:
                    {
                        ZenbeMex.Drawing.VerticalAlignment verticalAlignment = (ZenbeMex.Drawing.VerticalAlignment)value;
                        if (verticalAlignment != ZenbeMex.Drawing.VerticalAlignment.None)
                            properties[key] = JCb.Q(verticalAlignment);
                        continue;
                    }
                    case 914:
                    {
                        ZenbeMex.Drawing.RelativeVerticalPosition verticalPosition = (ZenbeMex.Drawing.RelativeVerticalPosition)value;
                        if (verticalPosition != ZenbeMex.Drawing.RelativeVerticalPosition.Paragraph)
                            properties[key] = JCb.y(verticalPosition);
                        continue;
                    }
                    case 900:
                    case 901:
                    case 902:
                    case 903:
                        // Keys 900 to 903 are stored converted by Ru.x3, and BuildStyle passes
                        // them through LCo.K.
                        properties[key] = Ru.x3((int)value);
                        continue;
                    case 771:
                        properties[key] = mCo.x3((WU3)value);
                        continue;
                    case 133:
                        properties[key] = mCo.H3((ZenbeMex.Drawing.TextBoxWrapMode)value);
                        continue;
                    case 135:
                        properties[key] = mCo.Q3((ZenbeMex.Drawing.TextBoxAnchor)value);
                        continue;
                    case 190:
                        // Stored only when true; a false value leaves the entry null, and
                        // WriteTextBoxStart reads it with a string cast.
                        if ((bool)value)
                            properties[key] = YFP.O(-745835786);
                        continue;
                    case 916:
                    {
                        ZenbeMex.Drawing.HorizontalRuleAlignment ruleAlignment = (ZenbeMex.Drawing.HorizontalRuleAlignment)value;
                        if (ruleAlignment != ZenbeMex.Drawing.HorizontalRuleAlignment.Left)
                            properties[key] = mCo.h(ruleAlignment);
                        continue;
                    }
                    case 1984:
                    case 1985:
                    case 1986:
                    case 1987:
                        // Keys 1984 to 1987 are converted by bu.p; BuildStyle emits these and keys
                        // 1988 and 1989 only when context.cURiFn() is true.
                        properties[key] = bu.p((int)value);
                        continue;
                    case 1988:
                        properties[key] = JCb.F((ZenbeMex.Drawing.RelativeHorizontalSize)value);
                        continue;
                    case 1989:
                        properties[key] = JCb.U((ZenbeMex.Drawing.RelativeVerticalSize)value);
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
                        extendedWriter.M(key, value);
                        continue;
                }

                // Any key not claimed by either switch is kept raw, including 4, 896, 897, 898,
                // 952, 4106 to 4109 and 4157, which are read back with casts later.
                properties[key] = value;
            }

            // When context.cURiFn() is false and key 952 is stored as true, a separate element
            // with three attributes is written and the method returns. This skips the shape-type
            // definition, the reference resolution and all sub-writer output. The width comes from
            // key 922 when present, otherwise from key 920 converted by mCo.x.
            if (!context.cURiFn() && properties[952] != null && (bool)properties[952])
            {
                string ruleWidth = properties[922] != null
                    ? properties[922] as string
                    : mCo.x(properties[920]);
                writer.jpiFv(YFP.O(-746129532));
                writer.jpiFe(YFP.O(-746129551), ruleWidth);
                writer.jpiFe(YFP.O(-746129566), properties[919] as string);
                writer.jpiFe(YFP.O(-746129577), properties[910] as string);
                return;
            }

            // The context keeps a set of ids already handled, and the id is added before anything
            // is written, so each id's definition is emitted at most once per context. This holds
            // even when rUy.B gives a definition that fails the MN.t check and nothing is written.
            if (needsShapeTypeDefinition && !context.dURiFn().Contains(shapeTypeId))
            {
                context.dURiFn().Add(shapeTypeId);
                string shapeTypeDefinition = rUy.B(shapeTypeId);
                if (MN.t(shapeTypeDefinition))
                {
                    writer.jpiFn(YFP.O(-745916183));
                    writer.jpiFn(shapeTypeDefinition);
                    writer.jpiFn(YFP.O(-745916183));
                }
            }

            // References are resolved through the context before the element is opened, so the
            // values passed to s() and A() are set before imageDataWriter.X() runs. A second
            // reference through A() is resolved only when y() passes the MN.t check and differs
            // from p().
            if (imageDataWriter.j() != null)
            {
                imageDataWriter.s(context.dURiFv(imageDataWriter.j()));
                if (MN.t(imageDataWriter.y()) && imageDataWriter.y() != imageDataWriter.p())
                    imageDataWriter.A(context.dURiFc(imageDataWriter.y()));
            }
            else if (MN.t(imageDataWriter.y()))
            {
                imageDataWriter.s(context.dURiFc(imageDataWriter.y()));
            }

            // Fill and stroke references are resolved the same way, only when the writer produced
            // one.
            if (fillWriter.x() != null)
                fillWriter.S(context.dURiFv(fillWriter.x()));

            if (strokeWriter.f() != null)
                strokeWriter.H(context.dURiFv(strokeWriter.f()));

            // The attribute helper is created before the element is opened and shares the writer,
            // so later attribute calls follow the opening in output order.
            ZC0 attributes = new ZC0(writer);
            writer.jpiFv(elementName);

            // For custom shapes, a stored id from key 896 is written first, with IUb.r(shape) as a
            // second attribute; without one, IUb.r(shape) takes the first attribute. No shape-type
            // attribute is written in this branch.
            if (shape.ShapeType == ZenbeMex.Drawing.ShapeType.CustomShape)
            {
                string storedId = (string)properties[896];
                if (MN.t(storedId))
                {
                    attributes.c(YFP.O(-745882630), storedId);
                    attributes.c(YFP.O(-746129598), IUb.r(shape));
                }
                else
                {
                    attributes.c(YFP.O(-745882630), IUb.r(shape));
                }

                // Gives a custom shape a default stroke value only when the stroke writer holds
                // none from the property pass.
                if (strokeWriter.a() == null)
                    strokeWriter.w(YFP.O(-745953767));

                // Custom shapes fill missing keys 4127 and 4128 from shape.x() and shape.k(), so
                // the second WritePoint call always has both values for them.
                if (properties[4127] == null)
                    properties[4127] = shape.x();

                if (properties[4128] == null)
                    properties[4128] = shape.k();
            }
            else if (MN.t((string)properties[896]) && !context.dURiFB().I)
            {
                // When aK() is true, the stored id is ignored and only IUb.r(shape) is written.
                if (shape.aK())
                {
                    attributes.c(YFP.O(-745882630), IUb.r(shape));
                }
                else
                {
                    attributes.c(YFP.O(-745882630), (string)properties[896]);
                    attributes.c(YFP.O(-746129598), IUb.r(shape));
                }
                attributes.c(YFP.O(-745881819), shapeTypeId);
            }
            else
            {
                attributes.c(YFP.O(-745882630), IUb.r(shape));
                attributes.c(YFP.O(-745881819), shapeTypeId);
            }

            if (MN.t(diagramWriter.M()))
                attributes.c(YFP.O(-746131624), diagramWriter.M());

            // Completes a half-filled 4127/4128 pair, because WritePoint writes nothing unless
            // both are present. For example, 4127 absent and 4128 = 500 becomes 4127 = shape.x(),
            // and a point is written. When both are absent, nothing is added.
            if (properties[4127] == null && properties[4128] != null)
                properties[4127] = shape.x();
            else if (properties[4127] != null && properties[4128] == null)
                properties[4128] = shape.k();

            // Keys 4157 and 897 must hold strings or null for these casts; ShapeBase.j4 combines
            // them into one description.
            string description = ZenbeMex.Drawing.ShapeBase.j4((string)properties[4157], (string)properties[897]);

            // These three attributes are skipped only for shapes that are both inline and images.
            if (!shape.IsInline || !shape.IsImage)
            {
                attributes.c(YFP.O(-745916337), properties[898]);
                attributes.c(YFP.O(-745917637), properties[4120]);
                attributes.c(YFP.O(-745852867), properties[909]);
            }

            if (MN.t(description))
                attributes.c(YFP.O(-745915327), description);

            if (!isBackground)
                writer.O(YFP.O(-745915622), BuildStyle(shape, properties, context));

            // Key 780 is held as raw bytes and decoded as UTF-8 here; any other stored type fails
            // the cast.
            if (properties[780] != null)
                writer.O(YFP.O(-746132259), System.Text.Encoding.UTF8.GetString((byte[])properties[780]));

            writer.t(YFP.O(-746444521), properties[4147]);
            writer.t(YFP.O(-746444542), properties[4148]);
            writer.t(YFP.O(-746443011), properties[4149]);
            writer.t(YFP.O(-746129609), properties[772]);
            writer.t(YFP.O(-746129626), properties[773]);
            writer.t(YFP.O(-746129643), properties[774]);

            if (!isBackground)
                attributes.c(YFP.O(-746129658), properties[826]);

            // Writes an attribute with an empty value for inline shapes when HK() is true.
            if (shape.IsInline && shape.HK())
                writer.jpiFY(YFP.O(-746130186), string.Empty);

            // Inline shapes get their four borders from keys 4106 to 4109 through LCo.y. Border
            // child elements are also attempted later for every shape.
            if (shape.IsInline)
            {
                writer.O(YFP.O(-746130182), LCo.y((Border)properties[4106], context));
                writer.O(YFP.O(-746130223), LCo.y((Border)properties[4107], context));
                writer.O(YFP.O(-746130231), LCo.y((Border)properties[4108], context));
                writer.O(YFP.O(-746130269), LCo.y((Border)properties[4109], context));
            }

            // Lines get explicit end points here because BuildStyle writes no position or size for
            // them.
            if (shape.ShapeType == ZenbeMex.Drawing.ShapeType.Line)
                WriteLineEnds(shape, attributes);

            if (shape.ShapeType == ZenbeMex.Drawing.ShapeType.RoundRectangle)
                attributes.c(YFP.O(-746132405), LCo.n(GetArcSize(shape)));

            // Each pair is written only when both keys are present; see the completion step above
            // for 4127 and 4128.
            WritePoint(writer, properties, 4125, 4126, YFP.O(-746132239));
            WritePoint(writer, properties, 4127, 4128, YFP.O(-746132331));

            // Keys 944 and 950 go through attributes.v with true as the third argument, unlike the
            // surrounding c calls.
            attributes.v(YFP.O(-746130300), properties[944], true);
            attributes.v(YFP.O(-746130320), properties[950], true);

            if (shape.ShapeType == ZenbeMex.Drawing.ShapeType.CustomShape)
                attributes.c(YFP.O(-746130323), YFP.O(-746130351));

            if (property777Value != null)
                writer.O(YFP.O(-746130341), property777Value);

            if (property778Value != null)
                writer.O(YFP.O(-746130379), property778Value);

            attributes.c(YFP.O(-746130399), properties[771]);
            // These two path-writer calls run between attribute writes, so moving them changes
            // where their output appears relative to keys 771 and 827.
            pathWriter.j();
            pathWriter.p();
            attributes.c(YFP.O(-746130401), properties[827]);
            attributes.c(YFP.O(-746129930), properties[956]);
            attributes.c(YFP.O(-746129947), properties[915]);
            attributes.c(YFP.O(-746129941), properties[916]);
            attributes.c(YFP.O(-746129957), properties[946]);
            attributes.c(YFP.O(-746129975), properties[947]);
            attributes.c(YFP.O(-746129989), properties[948]);
            attributes.c(YFP.O(-746130002), properties[945]);
            // Key 899 must hold a WUe array or null; WriteFormulas skips both null and empty
            // arrays.
            WriteFormulas(writer, (WUe[])properties[899]);

            // The sub-writers emit in this fixed sequence after the attributes; strokeWriter.L()
            // and the lock output are the only calls here that depend on isBackground.
            fillWriter.w();
            if (!isBackground)
                strokeWriter.L();

            fillWriter.z();
            strokeWriter.i();
            imageDataWriter.X();
            shadowWriter.j();
            extrusionWriter.W();

            // Compared by string value against the two starting names, so Group, RoundRectangle,
            // Ellipse, Line and any background shape skip the path and text-path output.
            if (elementName == YFP.O(-746129417) || elementName == YFP.O(-746129435))
            {
                pathWriter.y();
                pathWriter.s();
                textPathWriter.y();
                pathWriter.i();
            }

            if (!isBackground)
                lockWriter.m();

            // When Gr() returns a value, a nested element is written carrying that value through
            // writer.K and RK() as an attribute.
            if (shape.Gr() != null)
            {
                writer.jpiFv(YFP.O(-746130019));
                writer.K(YFP.O(-745852438), shape.Gr());
                attributes.c(YFP.O(-746531086), shape.RK());
                writer.jpiFO();
            }

            extendedWriter.T();
            diagramWriter.Y();
            calloutWriter.K();

            // Border elements for keys 4106 to 4109; WriteBorder skips any entry that is not a
            // Border or whose line style is None.
            WriteBorder(YFP.O(-746130047), properties[4106], writer);
            WriteBorder(YFP.O(-746130051), properties[4107], writer);
            WriteBorder(YFP.O(-746130070), properties[4108], writer);
            WriteBorder(YFP.O(-746130111), properties[4109], writer);

            // The text box is started for non-group shapes that have child nodes or linked text,
            // the latter taken from the context's lookup on shape.l().
            bool hasLinkedText = context.dURiFB().T.OgiFv(shape.l());
            if (!shape.IsGroup && (shape.HasChildNodes | hasLinkedText))
                WriteTextBoxStart(shape, properties, writer, context, attributes, hasLinkedText);
        }

        /// <summary>
        /// Builds the style string through a tCo accumulator. When lK() is true, only width and
        /// height are written and everything else below is skipped.
        /// </summary>
        private static string BuildStyle(ZenbeMex.Drawing.ShapeBase shape, Qg<object> properties, dUR context)
        {
            tCo style = new tCo();

            if (shape.lK())
            {
                style.c(YFP.O(-745882745), LCo.F(shape.Width, shape.IsTopLevel));
                style.c(YFP.O(-745882753), LCo.F(shape.Height, shape.IsTopLevel));
                return style.n();
            }

            // Non-inline shapes always get this fixed style entry first.
            if (!shape.IsInline)
                style.c(YFP.O(-745916407), YFP.O(-745915912));

            // Top-level shapes prefix their left and top style names; nested shapes use the bare
            // names.
            string positionPrefix = shape.IsTopLevel ? YFP.O(-746480186) : string.Empty;

            if (shape.ShapeType != ZenbeMex.Drawing.ShapeType.Line)
            {
                if (!shape.IsInline)
                {
                    // A nested shape at offset zero omits the entry, while a top-level shape
                    // always writes it, even at zero.
                    if (shape.IsTopLevel || shape.Left != 0d)
                        style.c(positionPrefix + YFP.O(-745915358), LCo.F(shape.Left, shape.IsTopLevel));

                    if (shape.IsTopLevel || shape.Top != 0d)
                        style.c(positionPrefix + YFP.O(-745915371), LCo.F(shape.Top, shape.IsTopLevel));
                }
                style.c(YFP.O(-745882745), LCo.F(shape.Width, shape.IsTopLevel));
                style.c(YFP.O(-745882753), LCo.F(shape.Height, shape.IsTopLevel));
            }

            // Key 4 is kept raw by the property pass, so it must be a boxed int; a rotation of 0
            // writes nothing.
            object rotationValue = properties[4];
            if (rotationValue != null)
            {
                int rotation = (int)rotationValue;
                if (rotation != 0)
                    style.c(YFP.O(-746101533), LCo.B(rotation));
            }

            // Reads the flip string that WriteShape stored under key 4096.
            if (MN.t((string)properties[4096]))
                style.c(YFP.O(-745998253), (string)properties[4096]);

            // The context computes this value only for top-level floating shapes.
            if (shape.IsTopLevel && !shape.IsInline)
                style.v(YFP.O(-745915216), context.dURiFB().P(shape));

            if (properties[958] != null)
                style.c(YFP.O(-746348452), (bool)properties[958] ? YFP.O(-745916085) : YFP.O(-746486755));

            // True maps to an empty string and false to a fixed value; an absent key writes
            // nothing.
            if (properties[953] != null)
                style.c(YFP.O(-746130898), (bool)properties[953] ? string.Empty : YFP.O(-745837226));

            // Keys 900 to 903 hold Ru.x3 results from the property pass and are scaled by LCo.K
            // according to IsTopLevel; keys 911 to 914 are null when they held their default
            // values.
            style.c(YFP.O(-746130446), LCo.K(properties[900], shape.IsTopLevel));
            style.c(YFP.O(-746130473), LCo.K(properties[901], shape.IsTopLevel));
            style.c(YFP.O(-746130513), LCo.K(properties[902], shape.IsTopLevel));
            style.c(YFP.O(-746130589), LCo.K(properties[903], shape.IsTopLevel));
            style.c(YFP.O(-746130547), (string)properties[911]);
            style.c(YFP.O(-746130622), (string)properties[912]);
            style.c(YFP.O(-746130485), (string)properties[913]);
            style.c(YFP.O(-746130647), (string)properties[914]);

            // The same flag that blocks the early return in WriteShape decides whether the keys
            // 1984 to 1989 are written.
            if (context.cURiFn())
            {
                style.c(YFP.O(-746131233), (string)properties[1986]);
                style.c(YFP.O(-746130940), (string)properties[1987]);
                style.c(YFP.O(-746131274), (string)properties[1984]);
                style.c(YFP.O(-746131282), (string)properties[1985]);
                style.c(YFP.O(-746131321), (string)properties[1988]);
                style.c(YFP.O(-746131336), (string)properties[1989]);
            }

            style.c(YFP.O(-746131210), (string)properties[133]);
            style.c(YFP.O(-746131229), (string)properties[135]);
            // The accumulated entries are returned as one string, which WriteShape writes as a
            // single attribute.
            return style.n();
        }

        /// <summary>
        /// Opens the text-box element and an inner element, writing the text-box style and
        /// LCo.u(properties) through the caller's attribute helper in between.
        /// </summary>
        private static void WriteTextBoxStart(ZenbeMex.Drawing.ShapeBase shape, Qg<object> properties, kUR writer,
            dUR context, ZC0 attributes, bool hasLinkedText)
        {
            writer.jpiFv(YFP.O(-746450896));

            tCo textBoxStyle = new tCo();
            // Key 136 is kept raw by the property pass; BottomToTop writes two fixed entries, and
            // any other flow is converted by mCo.i3.
            if (properties.V(136))
            {
                ZenbeMex.Drawing.LayoutFlow layoutFlow = (ZenbeMex.Drawing.LayoutFlow)properties[136];
                if (layoutFlow == ZenbeMex.Drawing.LayoutFlow.BottomToTop)
                {
                    textBoxStyle.c(YFP.O(-746129725), YFP.O(-746561660));
                    textBoxStyle.c(YFP.O(-746129731), YFP.O(-746129822));
                }
                else
                {
                    textBoxStyle.c(YFP.O(-746129725), mCo.i3(layoutFlow));
                }
            }

            // A next-shape id of 0 means no linked shape. Any other id is looked up in the
            // context's M table.
            int nextShapeId = shape.R();
            if (nextShapeId != 0)
            {
                ZenbeMex.Drawing.ShapeBase nextShape = context.dURiFB().M[nextShapeId];
                string nextShapeReference = MN.t(nextShape.Name) && !context.dURiFB().I
                    ? string.Format(YFP.O(-745948596), nextShape.Name)
                    : string.Format(YFP.O(-745948596), IUb.r(nextShape));
                textBoxStyle.c(YFP.O(-746129781), nextShapeReference);
            }

            textBoxStyle.c(YFP.O(-746129769), (string)properties[190]);
            attributes.c(YFP.O(-745915622), textBoxStyle.n());
            attributes.c(YFP.O(-745676139), LCo.u(properties));
            writer.jpiFv(YFP.O(-746332124));

            // Only for linked text without child nodes are the two elements opened here followed
            // by jpiFc calls in this method; with child nodes they are not.
            if (!shape.HasChildNodes & hasLinkedText)
            {
                writer.jpiFc(YFP.O(-746332124));
                writer.jpiFc(YFP.O(-746450896));
            }
        }

        /// <summary>
        /// Formulas are joined by LCo.Q with a space as both separator arguments, and written as
        /// one attribute.
        /// </summary>
        private static void WriteFormulas(kUR writer, WUe[] formulas)
        {
            if (formulas != null && formulas.Length != 0)
                writer.O(YFP.O(-746132467), LCo.Q(formulas, ' ', ' '));
        }

        /// <summary>
        /// Writes one point attribute from two property keys; both values must be present and boxed
        /// ints for the unboxing casts.
        /// </summary>
        private static void WritePoint(kUR writer, Qg<object> properties, int firstIndex, int secondIndex,
            string pointName)
        {
            object firstValue = properties[firstIndex];
            object secondValue = properties[secondIndex];
            if (firstValue != null && secondValue != null)
            {
                ZC0 pointAttributes = new ZC0(writer);
                pointAttributes.c(pointName, LCo.U(new System.Drawing.Point((int)firstValue, (int)secondValue)));
            }
        }

        /// <summary>
        /// Writes wrap data only when the shape stores key 4097; the anchor-lock output at the end
        /// runs whether or not key 4097 is stored.
        /// </summary>
        internal static void WriteWrap(ZenbeMex.Drawing.ShapeBase shape, kUR writer)
        {
            mUy shapeProperties = shape.Om();
            // The wrap type is empty unless key 4097 is stored, and the branches below write a
            // wrap element only when wrapType passes the MN.t check.
            string wrapType = shapeProperties.EgiFA(4097) ? mCo.W3(shape.WrapType) : string.Empty;

            if (shape.Om().EgiFA(4097))
            {
                ZC0 attributes = new ZC0(writer);

                // A position equal to this one compared string is blanked, so it cannot reach the
                // later position checks.
                string horizontalPosition = JCb.r(shape.RelativeHorizontalPosition);
                if (horizontalPosition == YFP.O(-745953499))
                    horizontalPosition = string.Empty;

                string verticalPosition = JCb.y(shape.RelativeVerticalPosition);
                if (verticalPosition == YFP.O(-745953499))
                    verticalPosition = string.Empty;

                string wrapSide = shapeProperties.EgiFA(4098) ? mCo.z3(shape.WrapSide) : string.Empty;

                // Inline shapes write only the wrap type, and only when both positions equal two
                // specific values.
                if (shape.IsInline)
                {
                    if (horizontalPosition == YFP.O(-745938230) && verticalPosition == YFP.O(-746009153) && MN.t(wrapType))
                    {
                        writer.jpiFv(YFP.O(-746130113));
                        attributes.c(YFP.O(-745881819), wrapType);
                        writer.jpiFO();
                    }
                }
                else if (MN.t(wrapType))
                {
                    // Floating shapes with a wrap type write the type and side, and no positions.
                    writer.jpiFv(YFP.O(-746130113));
                    attributes.c(YFP.O(-745881819), wrapType);
                    attributes.c(YFP.O(-746129826), wrapSide);
                    writer.jpiFO();
                }
                else if (MN.t(horizontalPosition) || MN.t(verticalPosition))
                {
                    // With no wrap type, an element is written only if a side exists or a position
                    // is required. Because one special value was blanked above and another is
                    // excluded, only the -745916116 string counts as required.
                    bool haveWrapSide = MN.t(wrapSide);
                    bool writeHorizontal = IsWrapPositionRequired(horizontalPosition);
                    bool writeVertical = IsWrapPositionRequired(verticalPosition);
                    if (haveWrapSide | writeHorizontal | writeVertical)
                    {
                        writer.jpiFv(YFP.O(-746130113));
                        attributes.c(YFP.O(-746129826), wrapSide);
                        if (writeHorizontal)
                            attributes.c(YFP.O(-746129855), horizontalPosition);
                        if (writeVertical)
                            attributes.c(YFP.O(-746129865), verticalPosition);
                        writer.jpiFO();
                    }
                }
            }

            if (shape.AnchorLocked)
                writer.jpiFB(YFP.O(-746130130));
        }

        /// <summary>
        /// True for two of the three special positions; the -746005450 one is excluded.
        /// </summary>
        private static bool IsWrapPositionRequired(string position)
        {
            return IsSpecialPosition(position) && position != YFP.O(-746005450);
        }

        /// <summary>
        /// Matches exactly three position strings.
        /// </summary>
        private static bool IsSpecialPosition(string position)
        {
            return position == YFP.O(-745916116) || position == YFP.O(-746005450) || position == YFP.O(-745953499);
        }

        /// <summary>
        /// Writes nothing for a value that is not a Border or whose line style is None.
        /// </summary>
        private static void WriteBorder(string elementName, object value, kUR writer)
        {
            Border border = value as Border;
            if (border != null && border.LineStyle != LineStyle.None)
            {
                writer.jpiFv(elementName);
                writer.O(YFP.O(-745881819), mCo.Z(border.LineStyle));
                // The line width is multiplied by 8 before bu.Q3 formats it; for example a width
                // of 0.5 is passed as 4.0.
                writer.O(YFP.O(-745882745), bu.Q3(border.LineWidth * 8d));
                writer.O(YFP.O(-745723789), LCo.T(border.Shadow, false));
                writer.jpiFO();
            }
        }

        /// <summary>
        /// Returns the default 10923 when adjustment 327 is absent. Otherwise it divides the
        /// adjustment by shape.x() in double arithmetic before Ru.o.
        /// </summary>
        private static int GetArcSize(ZenbeMex.Drawing.ShapeBase shape)
        {
            object adjustValue = shape.N3(327);
            // The double cast keeps the fraction: 5400 over an x() of 21600 gives 0.25 rather than
            // 0. An x() of zero gives an infinite or NaN quotient instead of an exception.
            if (adjustValue != null)
                return Ru.o((double)(int)adjustValue / shape.x());
            return 10923;
        }

        private static void WriteLineEnds(ZenbeMex.Drawing.ShapeBase shape, ZC0 attributes)
        {
            double[] points = LCo.H(shape, shape.Top, shape.Left, shape.Width, shape.Height);
            // Uses the first four entries from LCo.H when it returns any. An empty result falls
            // back to the bounding box: Left 10, Top 20, Width 100 and Height 50 give from (10,20)
            // to (110,70).
            double fromX = (points.Length != 0) ? points[0] : shape.Left;
            double fromY = (points.Length != 0) ? points[1] : shape.Top;
            double toX = (points.Length != 0) ? points[2] : (shape.Left + shape.Width);
            double toY = (points.Length != 0) ? points[3] : (shape.Top + shape.Height);
            attributes.c(YFP.O(-746346338), LCo.X(fromX, fromY, shape.IsTopLevel));
            attributes.c(YFP.O(-746346367), LCo.X(toX, toY, shape.IsTopLevel));
        }
    }
}
