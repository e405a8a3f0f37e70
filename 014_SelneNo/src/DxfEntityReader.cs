/*
 * Applies one group code record at a time to the object being visited, using the current section
 * name and the record's group code to choose which property or list of that object receives the
 * value. The current record is the inherited context field, the section name is key, and source
 * supplies further records. A visitor that reads past the current record, for chunk runs,
 * coordinate pairs, repeated codes or nested entities, leaves the first record it did not use in
 * nextEntity for GetNextEntity. Nested entities read through new DxfRecordReader instances are
 * filled with AcceptReader or ReadWith depending on acceptReader, while the table style visitors
 * re-enter this same reader through ReadWith(this) and loop until a 309 record. SetCurrentSection
 * has to be called for each section first, because most visitors ignore records whose section name
 * does not match.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Reads group code records into the DXF objects that are visited.
/// </summary>
[Tag]
internal sealed class DxfEntityReader : NullVisitor
{
    #region Fields

    /// <summary>
    /// Holds the first record a visitor read but did not use, so reading can resume there;
    /// GetNextEntity returns it. Visitors that read nothing extra leave it unchanged, and several
    /// visitors set it to null on entry, so its value only describes the most recent visit that
    /// assigned it.
    /// </summary>
    private CadAttribute nextEntity;
    /// <summary>
    /// Chosen at construction; when true, nested MTEXT, VERTEX, ATTRIB and SEQEND objects are
    /// filled through AcceptReader, otherwise through ReadWith, in each case from a new
    /// DxfRecordReader over the same source.
    /// </summary>
    private bool acceptReader;
    private CadGroupCode groupCode;

    #endregion

    #region Constructor

    /// <summary>
    /// The given attribute becomes the current record, so the first visit acts on it without
    /// reading anything from source beforehand.
    /// </summary>
    public DxfEntityReader(IPaintSource source, CadAttribute attribute, bool acceptReader, CadGroupCode groupCode)
    {
        this.source = source;
        context = attribute;
        this.acceptReader = acceptReader;
        this.groupCode = groupCode;
    }

    #endregion

    #region Section state

    /// <summary>
    /// Returns the shared read-ahead record; this can be a record from an earlier visit when the
    /// latest visitor did not assign the field.
    /// </summary>
    public CadAttribute GetNextEntity()
    {
        return nextEntity;
    }

    /// <summary>
    /// The section name lives in the inherited key field. Every section-gated visitor compares it
    /// with == against a name from StringDecoder.GetString2, which is an ordinal, case-sensitive
    /// string comparison.
    /// </summary>
    public string GetCurrentSection()
    {
        return key;
    }

    /// <summary>
    /// Has to be set before the records of a section are visited: gated visitors ignore any record
    /// whose section does not match. VisitRecord116 also overwrites this value.
    /// </summary>
    public void SetCurrentSection(string value)
    {
        key = value;
    }

    #endregion

    #region Visitors

    /// <summary>
    /// Group code 1070 is tested through the numeric Code, while most other visitors compare the
    /// Attribute enum.
    /// </summary>
    public override void VisitRecord24(BlockHeaderObject a)
    {
        // The first 1070 record fills the default units. Once that value is set, each later 1070
        // record overwrites the default scale, so with three 1070 records the scale ends up
        // holding the third value.
        if (context.Code == 1070)
        {
            if (!a.GetDefaultUnits().IsSet)
            {
                a.GetDefaultUnits().Value = context.GetShortValue();
            }
            else
            {
                a.GetDefaultScale().Value = context.GetShortValue();
            }
        }

        // A 310 record carries one piece of preview data. The result of AppendHexBytes replaces
        // the stored bytes, so the pieces accumulate in file order, and a record with a null value
        // is skipped.
        if (context.Code == 310 && context.Value != null)
        {
            a.BitmapPreviewData = AppendHexBytes(a.BitmapPreviewData, context);
        }
    }

    public override void VisitRecord04(SubentityManagerData a)
    {
        // Every 90 record adds a new integer entry, so repeated values are kept as separate
        // entries in arrival order.
        if (context.Attribute == CadGroupCode.Cad090)
        {
            a.GetEntries().Add(CreateIntProperty(CadGroupCode.Cad090, context.GetIntValue()));
        }
    }

    public override void VisitNamedComponent(NamedComponent a)
    {
        // Within the gated section, group code 5 values go to the outputs list and 331 values to
        // the inputs list, both kept as strings; other codes are ignored.
        if (GetCurrentSection() == StringDecoder.GetString2(312962594))
        {
            if (context.Attribute == CadGroupCode.Cad005)
            {
                a.GetOutputs().Add(CreateStringProperty(CadGroupCode.Cad005, context.Value));
            }
            else if (context.Attribute == CadGroupCode.Cad331)
            {
                a.GetInputs().Add(CreateStringProperty(CadGroupCode.Cad331, context.Value));
            }
        }
    }

    public override void VisitRecord26(ProxyEntity a)
    {
        // Outside the gated section every record is ignored, including the pointer codes handled
        // below.
        if (GetCurrentSection() != StringDecoder.GetString2(312961593))
        {
            return;
        }

        // Size and handle codes start a run. ReadBinaryChunks stores the starting record, absorbs
        // each following 310 record (311 for code 162) into the matching blob and returns the
        // first other record. For example, 92, 310, 310, 0 stores the 92 value, appends two chunks
        // and leaves the 0 record in nextEntity.
        switch (context.Attribute)
        {
            case CadGroupCode.Cad092:
                nextEntity = ReadBinaryChunks(a.GetSizeField(), a.GetPrimaryBlob(), CadGroupCode.Cad310);
                break;
            case CadGroupCode.Cad160:
                nextEntity = ReadBinaryChunks(a.GetLargeSizeField(), a.GetPrimaryBlob(), CadGroupCode.Cad310);
                break;
            case CadGroupCode.Cad093:
                nextEntity = ReadBinaryChunks(a.GetLinkField(), a.GetPayloadBlob(), CadGroupCode.Cad310);
                break;
            case CadGroupCode.Cad161:
                nextEntity = ReadBinaryChunks(a.GetTailHandle(), a.GetPayloadBlob(), CadGroupCode.Cad310);
                break;
            case CadGroupCode.Cad162:
                nextEntity = ReadBinaryChunks(a.GetHeadHandle(), a.GetSecondaryBlob(), CadGroupCode.Cad311);
                break;
            // Pointer codes 330, 340, 350 and 360 each go to their own list as strings under their
            // original group code, without reading ahead.
            case CadGroupCode.Cad330:
                a.GetLeadingEntries().Add(CreateStringProperty(context.Attribute, context.Value));
                break;
            case CadGroupCode.Cad340:
                a.GetTrailingEntries().Add(CreateStringProperty(context.Attribute, context.Value));
                break;
            case CadGroupCode.Cad350:
                a.GetMiddleEntries().Add(CreateStringProperty(context.Attribute, context.Value));
                break;
            case CadGroupCode.Cad360:
                a.GetFinalEntries().Add(CreateStringProperty(context.Attribute, context.Value));
                break;
        }
    }

    public override void VisitRecord27(DwgDataObject a)
    {
        // All three conditions must hold; a 310 record with a null value is ignored, so
        // AppendHexBytes never receives it.
        if (GetCurrentSection() == StringDecoder.GetString2(312964249)
            && context.Attribute == CadGroupCode.Cad310
            && context.Value != null)
        {
            a.SetData(AppendHexBytes(a.GetData(), context));
        }
    }

    public override void VisitRecord28(ShapeGroup a)
    {
        // Only a 40 record inside the gated section starts the read. The loop then takes
        // consecutive 40 records, reading the next one after each, and stops after 16 or at the
        // first other code.
        if (GetCurrentSection() == StringDecoder.GetString2(312963456) && context.Attribute == CadGroupCode.Cad040)
        {
            for (int i = 0; i < 16 && context.Attribute == CadGroupCode.Cad040; i++)
            {
                DoubleProperty item = (DoubleProperty)ColumnFactory.CreateColumn(context.Attribute);
                item.SetValue(context);
                a.GetItems().Add(item);
                // Reading here is what lets the loop condition see the following record; the
                // record that ends the loop is not stored in the items.
                context = source.GetFirstColor();
            }

            // A seventeenth consecutive 40 record fills the header and leaves nextEntity
            // unchanged; otherwise the record that ended the run becomes nextEntity. Example: five
            // 40 records followed by a 0 record give five items, with nextEntity set to the 0
            // record.
            if (context.Attribute == CadGroupCode.Cad040)
            {
                a.GetHeader().SetValue(context);
            }
            else
            {
                nextEntity = context;
            }
        }
    }

    public override void VisitRecord32(DgnUnderlayBase a)
    {
        // An 11 record starts a 2D vertex. The next record is taken as its Y without checking for
        // code 21, and one more record is read as the read-ahead.
        if (GetCurrentSection() == StringDecoder.GetString2(312964341) && context.Attribute == CadGroupCode.Cad011)
        {
            BindablePoint vertex = new BindablePoint(CadGroupCode.Cad011, CadGroupCode.Cad021);
            vertex.X = context.GetDoubleValue();
            context = source.GetFirstColor();
            vertex.Y = context.GetDoubleValue();
            // The record after the Y value becomes nextEntity, and the vertex is added only once
            // both coordinates are set.
            nextEntity = source.GetFirstColor();
            a.GetVertices().Add(vertex);
        }
    }

    public override void VisitRecord30(TableContent a)
    {
        // The section is read once. Each branch stores the raw current record, of any group code
        // including 100, in one of four lists; in any other section nothing happens.
        string section = GetCurrentSection();
        if (section == StringDecoder.GetString2(312936385))
        {
            a.GetShapes().Add(context);
        }
        else if (section == StringDecoder.GetString2(312936426))
        {
            a.GetTexts().Add(context);
        }
        else if (section == StringDecoder.GetString2(312936432))
        {
            a.GetCells().Add(context);
        }
        else if (section == StringDecoder.GetString2(312936341))
        {
            a.GetFrames().Add(context);
        }
    }

    public override void VisitRecord31(GeometryTable a)
    {
        // Every record except a 100 marker becomes a typed column that ColumnFactory builds from
        // its group code and that is then filled from the record.
        if (GetCurrentSection() == StringDecoder.GetString2(312934670) && context.Attribute != CadGroupCode.Cad100)
        {
            ValueDescriptorBase entry = ColumnFactory.CreateColumn(context.Attribute);
            entry.SetValue(context);
            a.GetEntries().Add(entry);
        }
    }

    public override void VisitRecord29(DocumentNode a)
    {
        if (GetCurrentSection() != StringDecoder.GetString2(312964699))
        {
            return;
        }

        // The 73 record only opens the run; its own value is not stored. Each following 290 record
        // becomes a bool flag, and the first non-290 record is left in nextEntity.
        if (context.Attribute == CadGroupCode.Cad073)
        {
            context = source.GetFirstColor();
            while (context.Attribute == CadGroupCode.Cad290)
            {
                // The cast assumes ColumnFactory returns a BoolProperty for code 290; any other
                // type would throw InvalidCastException.
                BoolProperty flag = (BoolProperty)ColumnFactory.CreateColumn(context.Attribute);
                flag.SetValue(context);
                a.GetExtraNodes().Add(flag);
                context = source.GetFirstColor();
            }

            nextEntity = context;
        }
        else if (context.Attribute == CadGroupCode.Cad091)
        {
            TextPairHolder pair = new TextPairHolder();
            context = source.GetFirstColor();
            pair.GetPrimaryText().SetValue(context);
            context = source.GetFirstColor();
            pair.GetSecondaryText().SetValue(context);
            nextEntity = source.GetFirstColor();
            a.GetChildren().Add(pair);
        }
    }

    public override void VisitRecord33(SectionManagerObject a)
    {
        // Only 330 records in the gated section are kept. Each one is converted through
        // ColumnFactory and cast to StringProperty, which works only if the factory maps 330 to
        // that type.
        if (GetCurrentSection() == StringDecoder.GetString2(312964780) && context.Attribute == CadGroupCode.Cad330)
        {
            StringProperty entry = (StringProperty)ColumnFactory.CreateColumn(context.Attribute);
            entry.SetValue(context);
            a.GetEntries().Add(entry);
        }
    }

    public override void VisitRecord34(SectionSettings a)
    {
        // A 91 record hands reading to HeaderVariableReader.ReadTags with the same source. The
        // record it returns is where reading resumes, and the reader object itself is kept as the
        // options.
        if (GetCurrentSection() == StringDecoder.GetString2(312964789) && context.Attribute == CadGroupCode.Cad091)
        {
            HeaderVariableReader options = new HeaderVariableReader();
            nextEntity = options.ReadTags(context, source);
            a.SetOptions(options);
        }
    }

    public override void VisitRecord39(BlockMoveAction a)
    {
        // The two shared helpers run first, each gated by its own section name. Which list
        // receives the record, whether the base items, the actions or the items below, therefore
        // depends only on the current section.
        ReadBaseItems(a);
        ReadActionEntries(a);
        if (GetCurrentSection() == StringDecoder.GetString2(312935268) && context.Attribute != CadGroupCode.Cad100)
        {
            ValueDescriptorBase item = ColumnFactory.CreateColumn(context.Attribute);
            item.SetValue(context);
            a.GetItems().Add(item);
        }
    }

    public override void VisitRecord40(ItemCollection2 a)
    {
        // Same three-step routing as VisitRecord39, applied to an ItemCollection2 with its own
        // section name.
        ReadBaseItems(a);
        ReadActionEntries(a);
        if (GetCurrentSection() == StringDecoder.GetString2(312935296) && context.Attribute != CadGroupCode.Cad100)
        {
            ValueDescriptorBase item = ColumnFactory.CreateColumn(context.Attribute);
            item.SetValue(context);
            a.GetItems().Add(item);
        }
    }

    public override void VisitShapeActionNode(ShapeActionNode a)
    {
        ReadBaseItems(a);
        ReadActionEntries(a);
        // The column is built for every non-100 record, but it is added to the entries only when
        // the section matches.
        if (context.Attribute != CadGroupCode.Cad100)
        {
            ValueDescriptorBase entry = ColumnFactory.CreateColumn(context.Attribute);
            entry.SetValue(context);
            if (GetCurrentSection() == StringDecoder.GetString2(312935188))
            {
                a.GetEntries().Add(entry);
            }
        }
    }

    public override void VisitRecord38(BlockFlipActionObject a)
    {
        // Shares the base-item and action routing, then keeps the non-100 records of its own
        // section as entries.
        ReadBaseItems(a);
        ReadActionEntries(a);
        if (GetCurrentSection() == StringDecoder.GetString2(312935035) && context.Attribute != CadGroupCode.Cad100)
        {
            ValueDescriptorBase entry = ColumnFactory.CreateColumn(context.Attribute);
            entry.SetValue(context);
            a.GetEntries().Add(entry);
        }
    }

    public override void VisitRecord36(ActionPanel a)
    {
        // After the shared helpers, a 331 record in the gated section starts a CodeListBuilder.
        // The builder reads from the same source and returns the record to resume from, and each
        // 331 record adds one builder.
        ReadBaseItems(a);
        ReadActionEntries(a);
        if (GetCurrentSection() == StringDecoder.GetString2(312961836) && context.Attribute == CadGroupCode.Cad331)
        {
            CodeListBuilder action = new CodeListBuilder();
            nextEntity = action.ReadCodes(context, source);
            a.GetActionList().Add(action);
        }
    }

    public override void VisitRecord35(BlockEntity a)
    {
        // A 280 record in the gated section fills the flags holder only while the label is still
        // unset. The check reads one property and writes another, so once the label is set every
        // later 280 is ignored here.
        if (GetCurrentSection() == StringDecoder.GetString2(312961040)
            && context.Attribute == CadGroupCode.Cad280
            && !a.GetLabel().IsSet)
        {
            a.GetFlagsHolder().SetValue(context);
        }

        // A record whose value is the MTEXT name starts a nested text entity. ReadNestedText reads
        // it and sets nextEntity to the record after it.
        if (context.Value == DxfEntityType.MTEXT.ToString())
        {
            a.SetNestedEntity(ReadNestedText());
        }

        // The three checks are independent, so one record can trigger more than one branch when it
        // satisfies several conditions.
        if (GetCurrentSection() == StringDecoder.GetString2(312961074))
        {
            ReadStyleData(a);
        }
    }

    public override void VisitRecord41(TextEntity2 a)
    {
        // Mirrors VisitRecord35 for TextEntity2. A 280 in the gated section fills the owner handle
        // while the style name is unset, MTEXT starts a nested text, and the style section reads
        // style data.
        if (GetCurrentSection() == StringDecoder.GetString2(312961028)
            && context.Attribute == CadGroupCode.Cad280
            && !a.GetStyleName().IsSet)
        {
            a.GetOwnerHandle().SetValue(context);
        }

        if (context.Value == DxfEntityType.MTEXT.ToString())
        {
            a.SetNestedEntity(ReadNestedText());
        }

        if (GetCurrentSection() == StringDecoder.GetString2(312961074))
        {
            ReadStyleData(a);
        }
    }

    public override void VisitRecord42(FieldListNode a)
    {
        // Each 330 record in the gated section adds one string field; duplicates are kept.
        if (GetCurrentSection() == StringDecoder.GetString2(312963283) && context.Attribute == CadGroupCode.Cad330)
        {
            a.GetFields().Add(CreateStringProperty(CadGroupCode.Cad330, context.Value));
        }
    }

    public override void VisitRecord44(MeasurementRecord a)
    {
        if (GetCurrentSection() != StringDecoder.GetString2(312964459))
        {
            return;
        }

        // Codes 11/21/31 and 12/22/32 build points in two separate groups. An X value starts a new
        // vector and Y and Z fill the most recent one, so each point's X has to arrive before its
        // Y and Z.
        switch (context.Attribute)
        {
            case CadGroupCode.Cad011:
                Vector3D first = new Vector3D();
                first.X = context.GetDoubleValue();
                a.GetFirstGroup().Add(first);
                break;
            case CadGroupCode.Cad021:
                // With no earlier 11 record the group is empty, and the index Count - 1 is -1.
                a.GetFirstGroup()[a.GetFirstGroup().Count - 1].Y = context.GetDoubleValue();
                break;
            case CadGroupCode.Cad031:
                a.GetFirstGroup()[a.GetFirstGroup().Count - 1].Z = context.GetDoubleValue();
                break;
            case CadGroupCode.Cad012:
                Vector3D second = new Vector3D();
                second.X = context.GetDoubleValue();
                a.GetSecondGroup().Add(second);
                break;
            case CadGroupCode.Cad022:
                a.GetSecondGroup()[a.GetSecondGroup().Count - 1].Y = context.GetDoubleValue();
                break;
            case CadGroupCode.Cad032:
                a.GetSecondGroup()[a.GetSecondGroup().Count - 1].Z = context.GetDoubleValue();
                break;
        }
    }

    public override void VisitRecord45(DwgViewport a)
    {
        // Only the presence of a 90 record matters: its value is not read, and the viewport is
        // marked current.
        if (GetCurrentSection() == StringDecoder.GetString2(312964258))
        {
            if (context.Attribute == CadGroupCode.Cad090)
            {
                a.SetIsCurrent(true);
            }
            else if (context.Attribute == CadGroupCode.Cad331)
            {
                StringProperty layer = new StringProperty();
                layer.SetValue(context);
                a.GetFrozenLayers().Add(layer);
            }
        }
    }

    public override void VisitRecord51(NavisworksModelDefinition a)
    {
        // The first 290 record fills the primary binding. Once that is set, each later 290
        // overwrites the secondary binding, so a third 290 replaces the second value.
        if (context.Attribute == CadGroupCode.Cad290)
        {
            if (a.GetPrimaryBinding().IsSet)
            {
                a.GetSecondaryBinding().SetValue(context);
                return;
            }

            a.GetPrimaryBinding().SetValue(context);
        }
    }

    public override void VisitRecord52(RenderEnvironment a)
    {
        // Same first-then-later rule as VisitRecord51: the first 290 goes to the cache, and every
        // later one goes to the pending cache.
        if (context.Attribute == CadGroupCode.Cad290)
        {
            if (a.GetCache().IsSet)
            {
                a.GetPendingCache().SetValue(context);
                return;
            }

            a.GetCache().SetValue(context);
        }
    }

    public override void VisitRecord49(RenderSettings2 a)
    {
        // In this section the fields must appear in the listed order. Each ReadOptional uses the
        // current record only when its code matches, so absent fields are skipped without reading.
        // Example: 90, 290, 290, 0 fills the outline pen, text format and label format, and the 0
        // record becomes nextEntity.
        if (key == StringDecoder.GetString2(312934690) && context.Attribute != CadGroupCode.Cad100)
        {
            // Several consecutive targets share a code, such as the four 290 entries, so repeated
            // 290 records fill them in order instead of overwriting one field.
            ReadOptional(CadGroupCode.Cad090, a.GetOutlinePen);
            ReadOptional(CadGroupCode.Cad001, a.GetContourBrush);
            ReadOptional(CadGroupCode.Cad290, a.GetTextFormat);
            ReadOptional(CadGroupCode.Cad290, a.GetLabelFormat);
            ReadOptional(CadGroupCode.Cad290, a.GetDimensionFormat);
            ReadOptional(CadGroupCode.Cad290, a.GetLeaderFormat);
            ReadOptional(CadGroupCode.Cad001, a.GetBackgroundBrush);
            ReadOptional(CadGroupCode.Cad001, a.GetForegroundBrush);
            ReadOptional(CadGroupCode.Cad090, a.GetHighlightPen);
            ReadOptional(CadGroupCode.Cad290, a.GetNoteFormat);
            // Whatever record stopped the chain is the read-ahead for the caller.
            nextEntity = context;
        }

        // This second block tests the key again against another section name. It uses whatever
        // context the first block left, and the 100 check applies to that record.
        if (key == StringDecoder.GetString2(312934415) && context.Attribute != CadGroupCode.Cad100)
        {
            ReadOptional(CadGroupCode.Cad090, a.GetGridPen);
            ReadOptional(CadGroupCode.Cad070, a.GetDimensionPen);
            ReadOptional(CadGroupCode.Cad090, a.GetAxisPen);
            ReadOptional(CadGroupCode.Cad090, a.GetTickPen);
            ReadOptional(CadGroupCode.Cad070, a.GetLabelPen);
            ReadOptional(CadGroupCode.Cad070, a.GetTextPen);
            ReadOptional(CadGroupCode.Cad040, a.GetHatchPen);
            ReadOptional(CadGroupCode.Cad040, a.GetSymbolPen);
            ReadOptional(CadGroupCode.Cad290, a.GetTextFormat);
            nextEntity = context;
        }
    }

    public override void VisitRecord48(RenderContext5 a)
    {
        // Nine optional fields are read in a fixed order, each call reading on only when the code
        // matches; the first unmatched record is left in nextEntity.
        if (key == StringDecoder.GetString2(312934639) && context.Attribute != CadGroupCode.Cad100)
        {
            ReadOptional(CadGroupCode.Cad090, a.GetFillColor);
            ReadOptional(CadGroupCode.Cad090, a.GetStrokeColor);
            ReadOptional(CadGroupCode.Cad090, a.GetShadowColor);
            ReadOptional(CadGroupCode.Cad290, a.GetFillBrush);
            ReadOptional(CadGroupCode.Cad001, a.GetFont);
            ReadOptional(CadGroupCode.Cad090, a.GetTextColor);
            ReadOptional(CadGroupCode.Cad090, a.GetOutlineColor);
            ReadOptional(CadGroupCode.Cad290, a.GetGradientFill);
            ReadOptional(CadGroupCode.Cad290, a.GetPatternFill);
            nextEntity = context;
        }
    }

    public override void VisitRecord47(EffectStack a)
    {
        // Twelve optional effects are read in a fixed order. Three consecutive 280 targets and
        // four consecutive 40 targets take successive records with those codes.
        if (key == StringDecoder.GetString2(312934603) && context.Attribute != CadGroupCode.Cad100)
        {
            ReadOptional(CadGroupCode.Cad090, a.GetPrimaryEffect);
            ReadOptional(CadGroupCode.Cad290, a.GetShadowEffect);
            ReadOptional(CadGroupCode.Cad290, a.GetGlowEffect);
            ReadOptional(CadGroupCode.Cad280, a.GetStrokeEffect);
            ReadOptional(CadGroupCode.Cad280, a.GetHueEffect);
            ReadOptional(CadGroupCode.Cad280, a.GetTintEffect);
            ReadOptional(CadGroupCode.Cad040, a.GetLayerOne);
            ReadOptional(CadGroupCode.Cad040, a.GetLayerTwo);
            ReadOptional(CadGroupCode.Cad040, a.GetLayerThree);
            ReadOptional(CadGroupCode.Cad040, a.GetLayerFour);
            ReadOptional(CadGroupCode.Cad290, a.GetOutlineEffect);
            ReadOptional(CadGroupCode.Cad001, a.GetMaskEffect);
            nextEntity = context;
        }
    }

    public override void VisitProxyObject(CadProxyObject a)
    {
        // The proxy object reacts to three sections: binary and pointer data, a modified marker
        // set by any record, and a generic child list for non-100 records.
        string section = key;
        if (section == StringDecoder.GetString2(312962556))
        {
            switch (context.Attribute)
            {
                // The 310 and 311 pieces go to two separate byte stores, each accumulated through
                // AppendHexBytes; null values are skipped.
                case CadGroupCode.Cad310:
                    if (context.Value != null)
                    {
                        a.SetPrimaryData(AppendHexBytes(a.GetPrimaryData(), context));
                    }
                    break;
                case CadGroupCode.Cad311:
                    if (context.Value != null)
                    {
                        a.GetExtraData().Data = AppendHexBytes(a.GetExtraData().Data, context);
                    }
                    break;
                // All four pointer codes share one entry list, and each entry keeps its own group
                // code.
                case CadGroupCode.Cad330:
                case CadGroupCode.Cad340:
                case CadGroupCode.Cad350:
                case CadGroupCode.Cad360:
                    a.GetEntries().Add(CreateStringProperty(context.Attribute, context.Value));
                    break;
            }
        }
        else if (section == StringDecoder.GetString2(312934881))
        {
            // Any record in this section, whatever its code, only sets the modified flag; its
            // value is not stored.
            a.SetModified(true);
        }
        else if (section == StringDecoder.GetString2(312961580) && context.Attribute != CadGroupCode.Cad100)
        {
            ValueDescriptorBase child = ColumnFactory.CreateColumn(context.Attribute);
            child.SetValue(context);
            a.GetChildren().Add(child);
        }
    }

    public override void VisitRecord50(ProfileSet a)
    {
        // Nine slots are read for this section name, in a fixed order through ReadOptional;
        // VisitRecord49 is gated by the same section name.
        if (key == StringDecoder.GetString2(312934690) && context.Attribute != CadGroupCode.Cad100)
        {
            ReadOptional(CadGroupCode.Cad090, a.GetSlot01);
            ReadOptional(CadGroupCode.Cad001, a.GetSlot02);
            ReadOptional(CadGroupCode.Cad290, a.GetSlot03);
            ReadOptional(CadGroupCode.Cad290, a.GetSlot04);
            ReadOptional(CadGroupCode.Cad290, a.GetSlot05);
            ReadOptional(CadGroupCode.Cad290, a.GetSlot06);
            ReadOptional(CadGroupCode.Cad001, a.GetSlot07);
            ReadOptional(CadGroupCode.Cad001, a.GetSlot08);
            ReadOptional(CadGroupCode.Cad090, a.GetSlot09);
            nextEntity = context;
        }

        // Each record goes to the next slot in the list whose code matches, skipping any slots in
        // between, so the position in the file decides the slot. Example: a 90 followed by a 70
        // fills slot 10, skips slots 11 and 12, and fills slot 13.
        if (key == StringDecoder.GetString2(312934447) && context.Attribute != CadGroupCode.Cad100)
        {
            ReadOptional(CadGroupCode.Cad090, a.GetSlot10);
            ReadOptional(CadGroupCode.Cad090, a.GetSlot11);
            ReadOptional(CadGroupCode.Cad090, a.GetSlot12);
            ReadOptional(CadGroupCode.Cad070, a.GetSlot13);
            ReadOptional(CadGroupCode.Cad040, a.GetSlot14);
            ReadOptional(CadGroupCode.Cad040, a.GetSlot15);
            ReadOptional(CadGroupCode.Cad040, a.GetSlot16);
            ReadOptional(CadGroupCode.Cad040, a.GetSlot17);
            ReadOptional(CadGroupCode.Cad040, a.GetSlot18);
            ReadOptional(CadGroupCode.Cad040, a.GetSlot19);
            ReadOptional(CadGroupCode.Cad070, a.GetSlot20);
            ReadOptional(CadGroupCode.Cad290, a.GetSlot21);
            ReadOptional(CadGroupCode.Cad290, a.GetSlot22);
            ReadOptional(CadGroupCode.Cad090, a.GetSlot23);
            ReadOptional(CadGroupCode.Cad090, a.GetSlot24);
            ReadOptional(CadGroupCode.Cad090, a.GetSlot25);
            ReadOptional(CadGroupCode.Cad290, a.GetSlot26);
            ReadOptional(CadGroupCode.Cad090, a.GetSlot27);
            ReadOptional(CadGroupCode.Cad290, a.GetSlot28);
            ReadOptional(CadGroupCode.Cad040, a.GetSlot29);
            ReadOptional(CadGroupCode.Cad090, a.GetSlot30);
            ReadOptional(CadGroupCode.Cad090, a.GetSlot31);
            ReadOptional(CadGroupCode.Cad090, a.GetSlot32);
            ReadOptional(CadGroupCode.Cad090, a.GetSlot33);
            ReadOptional(CadGroupCode.Cad290, a.GetSlot34);
            ReadOptional(CadGroupCode.Cad090, a.GetSlot35);
            ReadOptional(CadGroupCode.Cad290, a.GetSlot36);
            ReadOptional(CadGroupCode.Cad290, a.GetSlot37);
            ReadOptional(CadGroupCode.Cad290, a.GetSlot38);
            ReadOptional(CadGroupCode.Cad040, a.GetSlot39);
            ReadOptional(CadGroupCode.Cad040, a.GetSlot40);
            ReadOptional(CadGroupCode.Cad040, a.GetSlot41);
            ReadOptional(CadGroupCode.Cad070, a.GetSlot42);
            ReadOptional(CadGroupCode.Cad070, a.GetSlot43);
            ReadOptional(CadGroupCode.Cad040, a.GetSlot44);
            ReadOptional(CadGroupCode.Cad070, a.GetSlot45);
            ReadOptional(CadGroupCode.Cad070, a.GetSlot46);
            ReadOptional(CadGroupCode.Cad290, a.GetSlot47);
            ReadOptional(CadGroupCode.Cad001, a.GetSlot48);
            ReadOptional(CadGroupCode.Cad090, a.GetSlot49);
            ReadOptional(CadGroupCode.Cad070, a.GetSlot50);
            ReadOptional(CadGroupCode.Cad090, a.GetSlot51);
            ReadOptional(CadGroupCode.Cad290, a.GetSlot52);
            ReadOptional(CadGroupCode.Cad040, a.GetSlot53);
            // The first record that no slot took becomes nextEntity.
            nextEntity = context;
        }
    }

    public override void VisitRecord53(TableRecord a)
    {
        if (key != StringDecoder.GetString2(312964102))
        {
            return;
        }

        switch (context.Attribute)
        {
            // A 92 record hands reading to a new ElementTemplates object, which returns the record
            // to resume from; each 92 record adds one templates entry.
            case CadGroupCode.Cad092:
                ElementTemplates templates = new ElementTemplates();
                nextEntity = templates.ApplyAttributes(context, source);
                a.GetEntries().Add(templates);
                break;
            // Each pointer code goes to its own list as a string, keeping the code it arrived
            // with.
            case CadGroupCode.Cad330:
                a.GetReferences().Add(CreateStringProperty(CadGroupCode.Cad330, context.Value));
                break;
            case CadGroupCode.Cad331:
                a.GetLinks().Add(CreateStringProperty(CadGroupCode.Cad331, context.Value));
                break;
            case CadGroupCode.Cad340:
                a.GetGroups().Add(CreateStringProperty(CadGroupCode.Cad340, context.Value));
                break;
            case CadGroupCode.Cad350:
                a.GetItems().Add(CreateStringProperty(CadGroupCode.Cad350, context.Value));
                break;
            case CadGroupCode.Cad360:
                a.GetChildren().Add(CreateStringProperty(CadGroupCode.Cad360, context.Value));
                break;
        }
    }

    public override void VisitRecord54(SpatialFilter a)
    {
        if (key != StringDecoder.GetString2(312963541))
        {
            return;
        }

        switch (context.Attribute)
        {
            // A 10 record starts a point. The next record is taken as its Y without checking for
            // code 20, and one further record becomes nextEntity.
            case CadGroupCode.Cad010:
                BindablePoint point = new BindablePoint(CadGroupCode.Cad010, CadGroupCode.Cad020);
                point.X = context.GetDoubleValue();
                context = source.GetFirstColor();
                point.Y = context.GetDoubleValue();
                nextEntity = source.GetFirstColor();
                a.GetItems().Add(point);
                break;
            case CadGroupCode.Cad072:
                // Only a 72 value of 1 reads on: the next record fills the header and the one
                // after it becomes nextEntity. Other 72 values read nothing.
                if (context.GetShortValue() == 1)
                {
                    context = source.GetFirstColor();
                    a.GetHeader().SetValue(context);
                    nextEntity = source.GetFirstColor();
                }
                break;
            case CadGroupCode.Cad040:
                // Each 40 record adds one double entry, without reading ahead.
                DoubleProperty entry = new DoubleProperty(CadGroupCode.Cad040);
                entry.Value = context.GetDoubleValue();
                a.GetEntries().Add(entry);
                break;
        }
    }

    public override void VisitRecord55(LightListView a)
    {
        if (key != StringDecoder.GetString2(312934754))
        {
            return;
        }

        switch (context.Attribute)
        {
            // A 90 record fills the primary palette, a directly following 90 fills the secondary
            // palette, and the first record after them is left in nextEntity. Example: 90, 90, 5
            // fills both palettes and leaves the 5 record.
            case CadGroupCode.Cad090:
                a.GetPrimaryPalette().SetValue(context);
                context = source.GetFirstColor();
                if (context.Attribute == CadGroupCode.Cad090)
                {
                    a.GetSecondaryPalette().SetValue(context);
                    context = source.GetFirstColor();
                }
                nextEntity = context;
                break;
            // The property is created with code 330 rather than the incoming 5, and the case below
            // uses 340 for code 1, so these entries carry codes 330 and 340 instead of the codes
            // they were read from.
            case CadGroupCode.Cad005:
                a.GetSelectedItems().Add(CreateStringProperty(CadGroupCode.Cad330, context.Value));
                break;
            case CadGroupCode.Cad001:
                a.GetPendingItems().Add(CreateStringProperty(CadGroupCode.Cad340, context.Value));
                break;
        }
    }

    public override void VisitRecord56(LayerFilter a)
    {
        if (key == StringDecoder.GetString2(312935166) && context.Attribute == CadGroupCode.Cad008)
        {
            a.GetLayers().Add(CreateStringProperty(CadGroupCode.Cad008, context.Value));
        }
    }

    public override void VisitRecord57(DropShadowEffect a)
    {
        if (GetCurrentSection() != StringDecoder.GetString2(312960806))
        {
            return;
        }

        // A 14 record starts a new point. Its X is set only when the value's magnitude exceeds
        // double.Epsilon, so an exact zero leaves X at the point's default.
        if (context.Attribute == CadGroupCode.Cad014)
        {
            BindablePoint layer = new BindablePoint();
            if (Math.Abs(context.GetDoubleValue()) > double.Epsilon)
            {
                layer.X = context.GetDoubleValue();
            }

            a.GetLayers().Add(layer);
        }
        else if (context.Attribute == CadGroupCode.Cad024)
        {
            if (Math.Abs(context.GetDoubleValue()) > double.Epsilon)
            {
                a.GetLayers()[a.GetLayers().Count - 1].Y = context.GetDoubleValue();
            }
        }
    }

    public override void VisitRecord06(DefaultEntity a)
    {
        // Non-100 records in this section are kept as raw records, not converted to columns.
        if (GetCurrentSection() == StringDecoder.GetString2(312934800) && context.Attribute != CadGroupCode.Cad100)
        {
            a.GetEntries().Add(context);
        }
    }

    public override void VisitRecord58(ReportWriter a)
    {
        switch (context.Attribute)
        {
            // A 78 record reads GetOrdinal() curves, and each iteration reads one record and
            // passes it to ReadCurveData. context is not reassigned from that call, so context and
            // nextEntity stay at the record read at the top of the iteration. With an ordinal of
            // 0, nothing is read and nextEntity is unchanged.
            case CadGroupCode.Cad078:
                for (int i = 0; i < a.GetOrdinal(); i++)
                {
                    CurveDataRecord curve = new CurveDataRecord();
                    context = source.GetFirstColor();
                    curve.ReadCurveData(context, source);
                    a.GetLabels().Add(curve);
                    nextEntity = context;
                }
                break;
            // The 91 record's integer value is the path count. The record after it goes to the
            // first PathDataReader, and each reader returns the record the next one starts from.
            // Example: a count of 2 creates two readers, and the record returned by the second
            // becomes nextEntity.
            case CadGroupCode.Cad091:
                int tileCount = context.GetIntValue();
                context = source.GetFirstColor();
                for (int i = 0; i < tileCount; i++)
                {
                    PathDataReader path = new PathDataReader();
                    context = path.ReadPathBody(source, context);
                    a.GetTiles().Add(path);
                }
                nextEntity = context;
                break;
            // The 98 record's value becomes the total, and each point then uses exactly two
            // records. A coordinate is set only when the code is 10 or 20, but the record is used
            // up either way, and nextEntity is not updated here.
            case CadGroupCode.Cad098:
                a.SetTotal(context.GetIntValue());
                for (int i = 0; i < a.GetTotal(); i++)
                {
                    BindablePoint point = new BindablePoint();
                    context = source.GetFirstColor();
                    if (context.Attribute == CadGroupCode.Cad010)
                    {
                        point.X = context.GetDoubleValue();
                    }

                    context = source.GetFirstColor();
                    if (context.Attribute == CadGroupCode.Cad020)
                    {
                        point.Y = context.GetDoubleValue();
                    }

                    a.GetPoints().Add(point);
                }
                break;
            // A 463 record hands reading to OptionalAttributeReader, which returns the record to
            // resume from.
            case CadGroupCode.Cad463:
                OptionalAttributeReader section = new OptionalAttributeReader();
                nextEntity = section.ReadAttributes(context, source);
                a.GetSections().Add(section);
                break;
        }
    }

    public override void VisitRecord59(ViewHost a)
    {
        if (GetCurrentSection() != StringDecoder.GetString2(312965103))
        {
            return;
        }

        switch (context.Attribute)
        {
            // Single-valued codes overwrite their field each time they appear; only 331 and 360
            // accumulate into lists.
            case CadGroupCode.Cad001:
                a.GetSource().SetValue(context);
                break;
            // Codes 6 and 7 both start a TagParser that reads on from the same source and returns
            // the record to resume from; each one adds a handler.
            case CadGroupCode.Cad006:
            case CadGroupCode.Cad007:
                TagParser handler = new TagParser();
                nextEntity = handler.ParseAttributes(context, source);
                a.GetHandlers().Add(handler);
                break;
            case CadGroupCode.Cad090:
                a.GetFrame().SetValue(context);
                break;
            case CadGroupCode.Cad091:
                a.GetBanner().SetValue(context);
                break;
            case CadGroupCode.Cad092:
                a.GetSidebar().SetValue(context);
                break;
            case CadGroupCode.Cad094:
                a.GetFooter().SetValue(context);
                break;
            case CadGroupCode.Cad095:
                a.GetHeader().SetValue(context);
                break;
            case CadGroupCode.Cad096:
                a.GetOverlay().SetValue(context);
                break;
            case CadGroupCode.Cad300:
                a.GetPrimaryTrack().SetValue(context);
                break;
            case CadGroupCode.Cad331:
                a.GetQueue().Add(CreateStringProperty(context.Attribute, context.Value));
                break;
            case CadGroupCode.Cad360:
                a.GetPending().Add(CreateStringProperty(context.Attribute, context.Value));
                break;
        }
    }

    public override void VisitRecord60(ReportSection a)
    {
        if (GetCurrentSection() != StringDecoder.GetString2(312963299))
        {
            return;
        }

        switch (context.Attribute)
        {
            // Codes 13 and 14 each read a pair. The current record fills the X binding, the next
            // record is taken as Y without a code check, and one more record becomes nextEntity.
            case CadGroupCode.Cad013:
                BindablePoint range = new BindablePoint(CadGroupCode.Cad013, CadGroupCode.Cad023);
                range.GetXBinding().SetValue(context);
                context = source.GetFirstColor();
                range.GetYBinding().SetValue(context);
                context = source.GetFirstColor();
                a.GetRanges().Add(range);
                nextEntity = context;
                break;
            case CadGroupCode.Cad014:
                BindablePoint secondaryRange = new BindablePoint(CadGroupCode.Cad014, CadGroupCode.Cad024);
                secondaryRange.GetXBinding().SetValue(context);
                context = source.GetFirstColor();
                secondaryRange.GetYBinding().SetValue(context);
                context = source.GetFirstColor();
                a.GetSecondaryRanges().Add(secondaryRange);
                nextEntity = context;
                break;
            // Codes 97, 98 and 99 each add an integer element to their own list, without reading
            // ahead.
            case CadGroupCode.Cad097:
                a.GetElements().Add(CreateIntProperty(CadGroupCode.Cad097, context.GetIntValue()));
                break;
            case CadGroupCode.Cad098:
                a.GetHiddenElements().Add(CreateIntProperty(CadGroupCode.Cad098, context.GetIntValue()));
                break;
            case CadGroupCode.Cad099:
                a.GetPendingElements().Add(CreateIntProperty(CadGroupCode.Cad099, context.GetIntValue()));
                break;
        }
    }

    /// <summary>
    /// Uses the shared dictionary rules in ReadNamedValues.
    /// </summary>
    public override void VisitRecord86(StringDictionaryEntry a)
    {
        ReadNamedValues(a);
    }

    public override void VisitRecord61(DictionaryObject a)
    {
        // Same rules as ReadNamedValues, applied to a DictionaryObject. In the gated section a 3
        // record adds a name and a 350 or 360 record adds a string entry, so names and entries
        // grow in separate lists.
        if (GetCurrentSection() == StringDecoder.GetString2(312962438) && context.Attribute != CadGroupCode.Cad100)
        {
            if (context.Attribute == CadGroupCode.Cad003)
            {
                a.GetNames().Add(context.GetStringValue());
            }

            if (context.Attribute == CadGroupCode.Cad350 || context.Attribute == CadGroupCode.Cad360)
            {
                // The cast to StringProperty relies on ColumnFactory mapping 350 and 360 to that
                // type.
                StringProperty entry = (StringProperty)ColumnFactory.CreateColumn(context.Attribute);
                entry.SetValue(context);
                a.GetEntries().Add(entry);
            }
        }
    }

    public override void VisitRecord62(AcmDictionaryBinder a)
    {
        ReadNamedValues(a);
    }

    public override void VisitRecord63(ParameterGroup a)
    {
        // There is no section check here: these three codes are taken in whichever section is
        // current.
        switch (context.Attribute)
        {
            case CadGroupCode.Cad008:
                a.GetPrimaryItems().Add(CreateStringProperty(CadGroupCode.Cad008, context.Value));
                break;
            case CadGroupCode.Cad360:
                a.GetSecondaryItems().Add(CreateStringProperty(CadGroupCode.Cad360, context.Value));
                break;
            case CadGroupCode.Cad090:
                a.GetTags().Add(CreateIntProperty(CadGroupCode.Cad090, context.GetIntValue()));
                break;
        }
    }

    public override void VisitRecord64(ItemList4 a)
    {
        if (context.Attribute == CadGroupCode.Cad330 && GetCurrentSection() == StringDecoder.GetString2(312962794))
        {
            a.GetItems().Add(CreateStringProperty(CadGroupCode.Cad330, context.Value));
        }
    }

    public override void VisitRecord84(ExtendedRecord a)
    {
        switch (context.Attribute)
        {
            // A 2 record hands reading to a NamedAttributeList. The list also receives the current
            // section name and returns the record to resume from.
            case CadGroupCode.Cad002:
                NamedAttributeList attributes = new NamedAttributeList();
                context = attributes.ReadAttributes(source, context, key);
                a.Attributes.Add(attributes);
                nextEntity = context;
                break;
            // The 310 and 311 pieces accumulate into two separate byte stores, regardless of
            // section.
            case CadGroupCode.Cad310:
                a.GetFirstData().Data = AppendHexBytes(a.GetFirstData().Data, context);
                break;
            case CadGroupCode.Cad311:
                a.GetSecondData().Data = AppendHexBytes(a.GetSecondData().Data, context);
                break;
            // Any other record in the gated section is kept raw, except 280 and 100 markers.
            default:
                if (GetCurrentSection() == StringDecoder.GetString2(312961074)
                    && context.Attribute != CadGroupCode.Cad280
                    && context.Attribute != CadGroupCode.Cad100
                    && context.Attribute != CadGroupCode.Cad310
                    && context.Attribute != CadGroupCode.Cad311)
                {
                    a.GetSubRecords().Add(context);
                }
                break;
        }
    }

    public override void VisitRecord85(DimensionSettings a)
    {
        // A 1 record in the gated section starts a CadEntityReader over the same source. The
        // record it returns becomes nextEntity, and each 1 record adds one entry.
        if (GetCurrentSection() == StringDecoder.GetString2(312964152) && context.Attribute == CadGroupCode.Cad001)
        {
            CadEntityReader entry = new CadEntityReader();
            nextEntity = entry.ReadEntity(context, source);
            a.GetEntries().Add(entry);
        }
    }

    public override void VisitRecord01(PathSection a)
    {
        // The record that triggered this call is passed over, not stored. The records after it are
        // converted and collected into one group until a 0 or 100 record appears.
        if (GetCurrentSection() == StringDecoder.GetString2(312935745))
        {
            context = source.GetFirstColor();
            List<ValueDescriptorBase> group = new List<ValueDescriptorBase>();
            // The loop ends only on code 0 or 100, so it keeps reading until the source delivers
            // one of them.
            while (context.Attribute != CadGroupCode.Cad000 && context.Attribute != CadGroupCode.Cad100)
            {
                ValueDescriptorBase segment = ColumnFactory.CreateColumn(context.Attribute);
                segment.SetValue(context);
                group.Add(segment);
                context = source.GetFirstColor();
            }

            // Each call adds one group, which is empty when the very next record is 0 or 100, and
            // the stopping record becomes nextEntity. Example: the trigger, then 10, 20, 0 adds a
            // group of two columns and leaves the 0 record.
            a.GetSegmentGroups().Add(group);
            nextEntity = context;
        }
    }

    public override void VisitRecord10(Solid3DObject a)
    {
        // A 1 record starts a run of 1 and 3 records that ReadTags reads as tags. context is not
        // reassigned, so only nextEntity shows how far the read went.
        if (context.Attribute == CadGroupCode.Cad001)
        {
            nextEntity = ReadTags(a, context);
        }
    }

    public override void VisitMeshObject(MeshObject a)
    {
        // The first 92 record fills the color handle and reads nothing further. Once that is set,
        // a later 92 fills the parent handle, collects the following 90 records as dependent
        // handles and returns at once.
        if (context.Attribute == CadGroupCode.Cad092)
        {
            if (a.GetColorHandle().IsSet)
            {
                a.GetParentHandle().SetValue(context);
                context = source.GetFirstColor();
                while (context.Attribute == CadGroupCode.Cad090)
                {
                    a.GetDependentHandles().Add(CreateIntProperty(CadGroupCode.Cad090, context.GetIntValue()));
                    context = source.GetFirstColor();
                }

                nextEntity = context;
                return;
            }
            else
            {
                a.GetColorHandle().SetValue(context);
            }
        }

        // Codes 10, 20 and 30 build vertices: an X value starts a new vector with zero Y and Z,
        // and Y and Z then overwrite the newest one.
        if (context.Attribute == CadGroupCode.Cad010)
        {
            double x = context.GetDoubleValue();
            a.GetVertices().Add(new Vector3D(x, 0d, 0d));
        }

        if (context.Attribute == CadGroupCode.Cad020)
        {
            a.GetVertices()[a.GetVertices().Count - 1].Y = context.GetDoubleValue();
        }

        if (context.Attribute == CadGroupCode.Cad030)
        {
            a.GetVertices()[a.GetVertices().Count - 1].Z = context.GetDoubleValue();
        }

        // The branches from here on test context after earlier branches may have advanced it, so
        // one call can handle several runs. Example: 93, 90, 90, 94, 90, 0 stores two face
        // indices, then runs the 94 branch in the same call, stores one edge index and leaves the
        // 0 record in nextEntity.
        if (context.Attribute == CadGroupCode.Cad093)
        {
            a.GetGroupHandle().SetValue(context);
            context = source.GetFirstColor();
            // Every consecutive 90 record becomes a face index, and the first non-90 record ends
            // the run.
            while (context.Attribute == CadGroupCode.Cad090)
            {
                a.GetFaceIndices().Add(context.GetIntValue());
                context = source.GetFirstColor();
            }

            nextEntity = context;
        }

        if (context.Attribute == CadGroupCode.Cad094)
        {
            a.GetTextureHandle().SetValue(context);
            context = source.GetFirstColor();
            while (context.Attribute == CadGroupCode.Cad090)
            {
                a.GetEdgeIndices().Add(context.GetIntValue());
                context = source.GetFirstColor();
            }

            nextEntity = context;
        }

        // After the 95 handle, consecutive 140 records become crease values.
        if (context.Attribute == CadGroupCode.Cad095)
        {
            a.GetShadowHandle().SetValue(context);
            context = source.GetFirstColor();
            while (context.Attribute == CadGroupCode.Cad140)
            {
                DoubleProperty crease = new DoubleProperty(CadGroupCode.Cad140);
                crease.SetValue(context);
                a.GetCreases().Add(crease);
                context = source.GetFirstColor();
            }

            nextEntity = context;
        }

        // Besides a visited 90 record, this branch is also reached when the run after a 95 record
        // ends on a 90. It then fills the source handle and collects the following 91 records as
        // child handles.
        if (context.Attribute == CadGroupCode.Cad090)
        {
            a.GetSourceHandle().SetValue(context);
            context = source.GetFirstColor();
            while (context.Attribute == CadGroupCode.Cad091)
            {
                IntProperty child = new IntProperty(CadGroupCode.Cad091);
                child.SetValue(context);
                a.GetChildHandles().Add(child);
                context = source.GetFirstColor();
            }

            nextEntity = context;
        }
    }

    public override void VisitHelixCurve(HelixCurveData a)
    {
        // Only a 100 record whose value equals a string from StringDecoder starts the nested read.
        // The new DxfRecordReader is given that value and code 100, and the record it stopped on
        // becomes nextEntity.
        if (context.Code == 100 && context.Value == StringDecoder.GetString2(312964409))
        {
            DxfRecordReader reader = new DxfRecordReader(source, context.Value, CadGroupCode.Cad100);
            a.GetExtraInfo().ReadWith(reader);
            nextEntity = reader.GetLastAttribute();
        }
    }

    public override void VisitRecord80(ViewRecord a)
    {
        if (key != StringDecoder.GetString2(312965243))
        {
            return;
        }

        // 331 records add soft-frozen layer references and 441 records add hard-frozen ones, both
        // stored as strings under their own code.
        if (context.Attribute == CadGroupCode.Cad331)
        {
            a.SoftFrozenLayerObject.Add(CreateStringProperty(CadGroupCode.Cad331, context.Value));
        }
        else if (context.Attribute == CadGroupCode.Cad441)
        {
            a.HardFrozenLayerObject.Add(CreateStringProperty(CadGroupCode.Cad441, context.Value));
        }
    }

    public override void VisitRecord66(ChannelState a)
    {
        // Every code adds one value to its own list. Codes 44, 45 and 46 also store
        // GetWidgets().Count - 1, the index of the most recent 74 widget, in a parallel list.
        // Example: after two 74 records a 44 record stores index 1; before any 74 record it stores
        // -1.
        switch (context.Attribute)
        {
            case CadGroupCode.Cad009:
                StringProperty tag = new StringProperty(CadGroupCode.Cad009);
                tag.Value = context.Value;
                a.GetTags().Add(tag);
                break;
            case CadGroupCode.Cad044:
                DoubleProperty route = new DoubleProperty(CadGroupCode.Cad044);
                route.Value = context.GetDoubleValue();
                a.GetMarks().Add(a.GetWidgets().Count - 1);
                a.GetRoutes().Add(route);
                break;
            case CadGroupCode.Cad045:
                DoubleProperty filter = new DoubleProperty(CadGroupCode.Cad045);
                filter.Value = context.GetDoubleValue();
                a.GetKeys().Add(a.GetWidgets().Count - 1);
                a.GetFilters().Add(filter);
                break;
            case CadGroupCode.Cad046:
                DoubleProperty sourceValue = new DoubleProperty(CadGroupCode.Cad046);
                sourceValue.Value = context.GetDoubleValue();
                a.GetCodes().Add(a.GetWidgets().Count - 1);
                a.GetSources().Add(sourceValue);
                break;
            case CadGroupCode.Cad049:
                DoubleProperty item = new DoubleProperty(CadGroupCode.Cad049);
                item.Value = context.GetDoubleValue();
                a.GetItems().Add(item);
                break;
            case CadGroupCode.Cad050:
                DoubleProperty sink = new DoubleProperty(CadGroupCode.Cad050);
                sink.Value = context.GetDoubleValue();
                a.GetSinks().Add(sink);
                break;
            case CadGroupCode.Cad074:
                ShortProperty widget = new ShortProperty(CadGroupCode.Cad074);
                widget.Value = context.GetShortValue();
                a.GetWidgets().Add(widget);
                break;
            case CadGroupCode.Cad075:
                ShortProperty gadget = new ShortProperty(CadGroupCode.Cad075);
                gadget.Value = context.GetShortValue();
                a.GetGadgets().Add(gadget);
                break;
            case CadGroupCode.Cad340:
                StringProperty label = new StringProperty(CadGroupCode.Cad340);
                label.Value = context.Value;
                a.GetLabels().Add(label);
                break;
        }

        // The read-ahead is always cleared, because none of these cases reads beyond the current
        // record.
        nextEntity = null;
    }

    public override void VisitRecord67(LightweightPolyline a)
    {
        // Cleared first so that a case reading nothing extra reports no read-ahead; the 66 case
        // sets it again.
        nextEntity = null;
        switch ((CadGroupCode)context.Code)
        {
            // Each 10 record adds a vertex and a placeholder bulge, which keeps the bulge list the
            // same length as the vertex list.
            case CadGroupCode.Cad010:
                a.GetVertices().Add(new BindablePoint(context.GetDoubleValue(), 0d));
                a.GetBulges().Add(new DoubleProperty(CadGroupCode.Cad042));
                break;
            case CadGroupCode.Cad020:
                a.GetVertices()[a.GetVertices().Count - 1].Y = context.GetDoubleValue();
                break;
            case CadGroupCode.Cad040:
                DoubleProperty startWidth = new DoubleProperty(CadGroupCode.Cad040);
                startWidth.Value = context.GetDoubleValue();
                a.GetStartWidths().Add(startWidth);
                break;
            case CadGroupCode.Cad041:
                DoubleProperty width = new DoubleProperty(CadGroupCode.Cad041);
                width.Value = context.GetDoubleValue();
                a.GetWidths().Add(width);
                break;
            // A 42 record replaces the placeholder at the newest vertex's index. Example: after
            // three 10 records the bulge goes to index 2. Widths from 40 and 41 go to separate
            // lists that are not aligned this way.
            case CadGroupCode.Cad042:
                DoubleProperty bulge = new DoubleProperty(CadGroupCode.Cad042);
                bulge.Value = context.GetDoubleValue();
                a.GetBulges()[a.GetVertices().Count - 1] = bulge;
                break;
            case CadGroupCode.Cad043:
                a.SetThickness(context.GetDoubleValue());
                break;
            case CadGroupCode.Cad038:
                a.SetElevation(context.GetDoubleValue());
                break;
            // A 66 record starts a loop over the following records, which runs until a record
            // carries the terminating value or has the attribute Cad000.
            case CadGroupCode.Cad066:
                bool inVertex = false;
                while (context.Value != StringDecoder.GetString2(312936380) && context.Attribute != CadGroupCode.Cad000)
                {
                    if (context.Code == 0 & inVertex)
                    {
                        inVertex = false;
                    }

                    // A 66 value other than 1 ends the loop after reading one more record, and
                    // that record then becomes nextEntity.
                    if (context.Code == 66 && context.GetShortValue() != 1)
                    {
                        context = source.GetFirstColor();
                        break;
                    }

                    if (context.Value == DxfEntityType.VERTEX.ToString())
                    {
                        inVertex = true;
                    }

                    // Outside a vertex, records other than 66 are applied again through this same
                    // visitor. Excluding 66 keeps the recursive call from re-entering this loop.
                    // The recursive call also clears nextEntity, which is set again after the
                    // loop.
                    if (!inVertex && context.Code != 66)
                    {
                        VisitRecord67(a);
                    }

                    int code = context.Code;
                    // A 70 record outside a vertex sets the polyline flags. Inside a vertex, 10
                    // and 20 records add points directly, and a 10 also increments the color index
                    // without adding a bulge placeholder.
                    if (code == 70 && !inVertex)
                    {
                        a.SetFlags((PolylineFlags)context.GetShortValue());
                    }

                    if (code == 10 & inVertex)
                    {
                        double x = context.GetDoubleValue();
                        a.SetColorIndex(a.GetColorIndex() + 1);
                        a.GetVertices().Add(new BindablePoint(x, 0d));
                    }

                    if (code == 20 & inVertex)
                    {
                        a.GetVertices()[a.GetVertices().Count - 1].Y = context.GetDoubleValue();
                    }

                    // Each pass ends by reading the next record, which is what moves the loop
                    // forward.
                    context = source.GetFirstColor();
                }

                // The record that ended the loop is the read-ahead.
                nextEntity = context;
                break;
        }
    }

    public override void VisitRecord74(BoundedShape a)
    {
        nextEntity = null;
        switch ((CadGroupCode)context.Code)
        {
            case CadGroupCode.Cad030:
                a.SetPitch(context.GetDoubleValue());
                break;
            case CadGroupCode.Cad039:
                a.SetRoll(context.GetDoubleValue());
                break;
            case CadGroupCode.Cad040:
                a.SetLeft(context.GetDoubleValue());
                break;
            case CadGroupCode.Cad041:
                a.SetTop(context.GetDoubleValue());
                break;
            case CadGroupCode.Cad070:
                a.SetMode((ShapeMode)context.GetShortValue());
                break;
            case CadGroupCode.Cad071:
                a.SetFirstValue(context.GetShortValue());
                break;
            case CadGroupCode.Cad072:
                a.SetSecondValue(context.GetShortValue());
                break;
            case CadGroupCode.Cad073:
                a.SetThirdValue(context.GetShortValue());
                break;
            case CadGroupCode.Cad074:
                a.SetFourthValue(context.GetShortValue());
                break;
            case CadGroupCode.Cad075:
                a.SetFifthValue(context.GetShortValue());
                break;
            // A 66 record hands the rest of the sequence to ReadShapeVertices, which reads the
            // nested vertices and the closing SEQEND.
            case CadGroupCode.Cad066:
                ReadShapeVertices(a);
                break;
        }
    }

    public override void VisitRecord75(DwgPropertyObject a)
    {
        nextEntity = null;
        switch ((CadGroupCode)context.Code)
        {
            case CadGroupCode.Cad002:
                a.SetLabel(context.Value);
                break;
            case CadGroupCode.Cad010:
                a.GetOrigin().X = context.GetDoubleValue();
                break;
            case CadGroupCode.Cad020:
                a.GetOrigin().Y = context.GetDoubleValue();
                break;
            case CadGroupCode.Cad030:
                a.GetOrigin().Z = context.GetDoubleValue();
                break;
            case CadGroupCode.Cad041:
                a.SetOffsetX(context.GetDoubleValue());
                break;
            case CadGroupCode.Cad042:
                a.SetOffsetY(context.GetDoubleValue());
                break;
            case CadGroupCode.Cad043:
                a.SetOffsetZ(context.GetDoubleValue());
                break;
            case CadGroupCode.Cad044:
                a.SetOpacity(context.GetDoubleValue());
                break;
            case CadGroupCode.Cad045:
                a.SetScale(context.GetDoubleValue());
                break;
            case CadGroupCode.Cad050:
                a.SetRotation(context.GetDoubleValue());
                break;
            case CadGroupCode.Cad070:
                a.SetLineWeight(context.GetShortValue());
                break;
            case CadGroupCode.Cad071:
                a.SetFillPattern(context.GetShortValue());
                break;
            case CadGroupCode.Cad210:
                a.GetSession().X = context.GetDoubleValue();
                break;
            case CadGroupCode.Cad220:
                a.GetSession().Y = context.GetDoubleValue();
                break;
            case CadGroupCode.Cad230:
                a.GetSession().Z = context.GetDoubleValue();
                break;
            // A 66 record hands reading to ReadPropertyAttributes for the nested ATTRIB entities.
            case CadGroupCode.Cad066:
                ReadPropertyAttributes(a);
                break;
        }
    }

    public override void VisitRecord71(TextEntity a)
    {
        if (GetCurrentSection() != StringDecoder.GetString2(312963907))
        {
            return;
        }

        // Every 50 record adds a value, without reading ahead.
        if (context.Attribute == CadGroupCode.Cad050)
        {
            DoubleProperty value = new DoubleProperty();
            value.Value = context.GetDoubleValue();
            a.GetValues().Add(value);
        }

        // A run of 3 records is joined onto the contents text, and each piece is also kept as its
        // own chunk; the first non-3 record becomes nextEntity. Example: 3 "ab", 3 "cd", 1 leaves
        // the contents ending in "abcd", two chunks, and the 1 record as nextEntity.
        if (context.Attribute == CadGroupCode.Cad003)
        {
            while (context.Attribute == CadGroupCode.Cad003)
            {
                a.SetContentsPart(string.Concat(a.GetContentsPart(), context.GetStringValue()));
                a.GetContentChunks().Add(CreateStringProperty(context.Attribute, context.Value));
                context = source.GetFirstColor();
            }

            nextEntity = context;
        }
    }

    public override void VisitRecord73(DocumentSettings a)
    {
        // Most codes from 11 to 42 work on the newest workspace item, and only 11 creates one.
        // Codes 21, 31, 12, 22, 32, 13, 23, 33, 74, 41, 75 and 42 therefore need an earlier 11
        // record, or the index Count - 1 is -1.
        switch (context.Attribute)
        {
            case CadGroupCode.Cad002:
                a.SetName(context.GetStringValue());
                break;
            case CadGroupCode.Cad010:
                a.GetPosition().X = context.GetDoubleValue();
                break;
            case CadGroupCode.Cad020:
                a.GetPosition().Y = context.GetDoubleValue();
                break;
            case CadGroupCode.Cad030:
                a.GetPosition().Z = context.GetDoubleValue();
                break;
            // An 11 record adds a workspace and seeds its tertiary store with the X value and zero
            // Y and Z; 21 and 31 then overwrite Y and Z.
            case CadGroupCode.Cad011:
                a.GetItems().Add(new Workspace());
                a.GetItems()[a.GetItems().Count - 1].SetTertiaryStore(new Vector3D(context.GetDoubleValue(), 0d, 0d));
                break;
            case CadGroupCode.Cad021:
                a.GetItems()[a.GetItems().Count - 1].GetTertiaryStore().Y = context.GetDoubleValue();
                break;
            case CadGroupCode.Cad031:
                a.GetItems()[a.GetItems().Count - 1].GetTertiaryStore().Z = context.GetDoubleValue();
                break;
            case CadGroupCode.Cad012:
                a.GetItems()[a.GetItems().Count - 1].SetSecondaryStore(new Vector3D(context.GetDoubleValue(), 0d, 0d));
                break;
            case CadGroupCode.Cad022:
                a.GetItems()[a.GetItems().Count - 1].GetSecondaryStore().Y = context.GetDoubleValue();
                break;
            case CadGroupCode.Cad032:
                a.GetItems()[a.GetItems().Count - 1].GetSecondaryStore().Z = context.GetDoubleValue();
                break;
            case CadGroupCode.Cad013:
                a.GetItems()[a.GetItems().Count - 1].SetPrimaryStore(new Vector3D(context.GetDoubleValue(), 0d, 0d));
                break;
            case CadGroupCode.Cad023:
                a.GetItems()[a.GetItems().Count - 1].GetPrimaryStore().Y = context.GetDoubleValue();
                break;
            case CadGroupCode.Cad033:
                a.GetItems()[a.GetItems().Count - 1].GetPrimaryStore().Z = context.GetDoubleValue();
                break;
            case CadGroupCode.Cad040:
                a.SetRatio(context.GetDoubleValue());
                break;
            case CadGroupCode.Cad070:
                a.SetFirstIndex(context.GetShortValue());
                break;
            case CadGroupCode.Cad071:
                a.SetSecondIndex(context.GetShortValue());
                break;
            // The 72 value passes through a temporary ShortProperty before it is handed on as a
            // plain value.
            case CadGroupCode.Cad072:
                ShortProperty thirdIndex = new ShortProperty();
                thirdIndex.Value = context.GetShortValue();
                a.SetThirdIndex(thirdIndex.Value);
                break;
            case CadGroupCode.Cad074:
                ShortProperty item = new ShortProperty(CadGroupCode.Cad074);
                item.SetValue(context.GetShortValue());
                a.GetItems()[a.GetItems().Count - 1].GetItems().Add(item);
                break;
            case CadGroupCode.Cad041:
                DoubleProperty buffer = new DoubleProperty(CadGroupCode.Cad041);
                buffer.SetValue(context.GetDoubleValue());
                a.GetItems()[a.GetItems().Count - 1].GetBuffers().Add(buffer);
                break;
            case CadGroupCode.Cad075:
                ShortProperty sample = new ShortProperty(CadGroupCode.Cad075);
                sample.SetValue(context.GetShortValue());
                a.GetItems()[a.GetItems().Count - 1].GetSamples().Add(sample);
                break;
            case CadGroupCode.Cad042:
                DoubleProperty frame = new DoubleProperty(CadGroupCode.Cad042);
                frame.SetValue(context.GetDoubleValue());
                a.GetItems()[a.GetItems().Count - 1].GetFrames().Add(frame);
                break;
            case CadGroupCode.Cad340:
                a.SetComment(context.GetStringValue());
                break;
        }

        // The read-ahead is always cleared, because no case reads beyond the current record.
        nextEntity = null;
    }

    /// <summary>
    /// Like VisitRecord10, this method and the next two start a tag run through ReadTags on a 1
    /// record and store the returned record in nextEntity.
    /// </summary>
    public override void VisitRecord12(PlaneSurfaceEntity a)
    {
        if (context.Attribute == CadGroupCode.Cad001)
        {
            nextEntity = ReadTags(a, context);
        }
    }

    public override void VisitRecord13(RegionResourceBlock a)
    {
        if (context.Attribute == CadGroupCode.Cad001)
        {
            nextEntity = ReadTags(a, context);
        }
    }

    public override void VisitRecord14(BodyEntity a)
    {
        if (context.Attribute == CadGroupCode.Cad001)
        {
            nextEntity = ReadTags(a, context);
        }
    }

    public override void VisitRecord15(ShapeSettings2 a)
    {
        // Only non-null 310 pieces in this section are appended, with the code tested through the
        // numeric Code; VisitRecord16 applies the same rule with its own section name.
        if (context.Code == 310 && key == StringDecoder.GetString2(312962684) && context.Value != null)
        {
            a.SetPayload(AppendHexBytes(a.GetPayload(), context));
        }
    }

    public override void VisitRecord16(AttributeRecord a)
    {
        if (context.Code == 310 && key == StringDecoder.GetString2(312963841) && context.Value != null)
        {
            a.SetData(AppendHexBytes(a.GetData(), context));
        }
    }

    public override void VisitRecord17(RevolvedSurface a)
    {
        // In the first section, 42 values accumulate, the first 90 fills the axis, later 90
        // records overwrite the profile, and 310 pieces accumulate. In a second section a 1 record
        // starts a tag run.
        if (key == StringDecoder.GetString2(312964533))
        {
            switch (context.Attribute)
            {
                case CadGroupCode.Cad042:
                    a.GetSamples().Add(context.GetDoubleValue());
                    break;
                case CadGroupCode.Cad090:
                    if (!a.GetAxis().IsSet)
                    {
                        a.GetAxis().SetValue(context);
                    }
                    else
                    {
                        a.GetProfile().SetValue(context);
                    }
                    break;
                case CadGroupCode.Cad310:
                    a.GetExtraData().Data = AppendHexBytes(a.GetExtraData().Data, context);
                    break;
            }
        }

        if (key == StringDecoder.GetString2(312961780) && context.Attribute == CadGroupCode.Cad001)
        {
            nextEntity = ReadTags(a, context);
        }
    }

    public override void VisitRecord19(DwgLoftedSurface a)
    {
        // There is no section check here: a 1 record starts a tag run and each 40 record adds a
        // child value.
        if (context.Attribute == CadGroupCode.Cad001)
        {
            nextEntity = ReadTags(a, context);
        }
        else if (context.Attribute == CadGroupCode.Cad040)
        {
            DoubleProperty child = new DoubleProperty(CadGroupCode.Cad040);
            child.SetValue(context);
            a.GetChildObjects().Add(child);
        }
    }

    public override void VisitRecord18(ExtrudedSurfaceEntity a)
    {
        // The first 90 record fills the start block and every later 90 overwrites the header
        // block; 40, 46 and 47 values each accumulate in their own list.
        if (key == StringDecoder.GetString2(312963277))
        {
            switch (context.Attribute)
            {
                case CadGroupCode.Cad040:
                    a.GetLengthValues().Add(context.GetDoubleValue());
                    break;
                case CadGroupCode.Cad046:
                    a.GetToleranceValues().Add(context.GetDoubleValue());
                    break;
                case CadGroupCode.Cad047:
                    a.GetWeightValues().Add(context.GetDoubleValue());
                    break;
                case CadGroupCode.Cad090:
                    if (!a.GetStartBlock().IsSet)
                    {
                        a.GetStartBlock().SetValue(context);
                    }
                    else
                    {
                        a.GetHeaderBlock().SetValue(context);
                    }
                    break;
                case CadGroupCode.Cad310:
                    a.GetDataBlock().Data = AppendHexBytes(a.GetDataBlock().Data, context);
                    break;
            }
        }

        if (key == StringDecoder.GetString2(312961780) && context.Attribute == CadGroupCode.Cad001)
        {
            nextEntity = ReadTags(a, context);
        }
    }

    public override void VisitRecord20(SweptSurfaceEntity a)
    {
        nextEntity = null;
        switch ((CadGroupCode)context.Code)
        {
            case CadGroupCode.Cad001:
                nextEntity = ReadTags(a, context);
                break;
            case CadGroupCode.Cad040:
                a.GetLeadingValues().Add(context.GetDoubleValue());
                break;
            case CadGroupCode.Cad041:
                a.GetTrailingValues().Add(context.GetDoubleValue());
                break;
            case CadGroupCode.Cad046:
                a.GetWeightValues().Add(context.GetDoubleValue());
                break;
            case CadGroupCode.Cad047:
                a.GetTailWeights().Add(context.GetDoubleValue());
                break;
            // A 90 record starts a fixed-position triple: the anchor comes from this record, the
            // end handle and a piece of start data come from the next two records without code
            // checks, and one more record becomes nextEntity. Example: 90, 90, 310, 0 fills all
            // three and leaves the 0 record.
            case CadGroupCode.Cad090:
                a.GetAnchor().SetValue(context);
                context = source.GetFirstColor();
                a.GetEndHandle().SetValue(context);
                context = source.GetFirstColor();
                a.GetStartData().Data = AppendHexBytes(a.GetStartData().Data, context);
                nextEntity = source.GetFirstColor();
                break;
            // A 91 record does the same for the start handle, the offset and the end data.
            case CadGroupCode.Cad091:
                a.GetStartHandle().SetValue(context);
                context = source.GetFirstColor();
                a.GetOffset().SetValue(context);
                context = source.GetFirstColor();
                a.GetEndData().Data = AppendHexBytes(a.GetEndData().Data, context);
                nextEntity = source.GetFirstColor();
                break;
        }
    }

    public override void VisitMetadataGroup(MetadataGroup a)
    {
        if (key == StringDecoder.GetString2(312963237) && context.Attribute == CadGroupCode.Cad340)
        {
            a.GetEntries().Add(CreateStringProperty(CadGroupCode.Cad340, context.Value));
        }
    }

    public override void VisitSpline(SplineWriter a)
    {
        CadAttribute current = null;
        // current tracks how far this visit has read. It stays null for codes this method ignores,
        // and the check at the end stores it in nextEntity only when it has moved past the
        // original record.
        int code = context.Code;
        if (code == 10)
        {
            current = context;
            // Each pass reads one point: X from a 10 record, a required 20 for Y, then optionally
            // a 30 for Z. A missing 20, or any code other than 0, 10 or 30 after it, throws
            // DecodeException.
            while (current.Code == 10)
            {
                double x = current.GetDoubleValue();
                current = source.GetFirstColor();
                if (current.Code != 20)
                {
                    throw new DecodeException(StringDecoder.GetString2(312936369));
                }

                double y = current.GetDoubleValue();
                current = source.GetFirstColor();
                Vector3D point = new Vector3D(CadGroupCode.Cad010, CadGroupCode.Cad020, CadGroupCode.Cad030);
                point.X = x;
                point.Y = y;
                a.GetEntries().Add(point);

                // A 0 record after a 2D point ends the entity: it is stored as nextEntity, and the
                // method returns before the final check.
                if (current.Code == 0)
                {
                    nextEntity = current;
                    return;
                }

                // Another 10 record right after the Y value starts the next point, leaving the
                // current one without a Z.
                if (current.Code == 10)
                {
                    continue;
                }

                if (current.Code != 30)
                {
                    throw new DecodeException(StringDecoder.GetString2(312936369));
                }

                point.Z = current.GetDoubleValue();
                current = source.GetFirstColor();
                // A 41 record after the Z value adds one entry to the Y values list but is not
                // used up. current still points at it, so the loop ends and it becomes nextEntity.
                // Example: 10, 20, 30, 10, 20, 0 gives two points, only the first with Z, and
                // nextEntity is the 0 record.
                if (current.Attribute == CadGroupCode.Cad041)
                {
                    a.GetYValues().Add(current.GetDoubleValue());
                }
            }
        }
        else if (code == 11)
        {
            // An 11 point requires a 21 and then a 31 to follow. The record after the 31 is not
            // read, and current is cleared, so nextEntity keeps its earlier value.
            current = context;
            double x = current.GetDoubleValue();
            current = source.GetFirstColor();
            if (current.Code != 21)
            {
                throw new DecodeException(StringDecoder.GetString2(312936298));
            }

            double y = current.GetDoubleValue();
            current = source.GetFirstColor();
            if (current.Code != 31)
            {
                throw new DecodeException(StringDecoder.GetString2(312936298));
            }

            double z = current.GetDoubleValue();
            Vector3D point = new Vector3D(CadGroupCode.Cad011, CadGroupCode.Cad021, CadGroupCode.Cad031);
            point.X = x;
            point.Y = y;
            point.Z = z;
            a.GetItems().Add(point);
            current = null;
        }
        else if (code == 40)
        {
            // Each run of 40 records replaces the value list with a new one, so a second run does
            // not extend the first. The run ends at the first non-40 record, which becomes
            // nextEntity.
            a.SetValues(new List<double>());
            current = context;
            a.GetValues().Add(current.GetDoubleValue());
            do
            {
                current = source.GetFirstColor();
                if (current.Code == 40)
                {
                    a.GetValues().Add(current.GetDoubleValue());
                }
            }
            while (current.Attribute == CadGroupCode.Cad040);
        }

        // Nothing is stored when no record was read beyond the visited one.
        if (current != null && !current.IsSameAs(context))
        {
            nextEntity = current;
        }
    }

    public override void VisitRecord79(TableObject a)
    {
        // Cleared before the section check, so an out-of-section record also leaves no read-ahead.
        nextEntity = null;
        CadGroupCode code = (CadGroupCode)context.Code;
        if (GetCurrentSection() != StringDecoder.GetString2(312961116))
        {
            return;
        }

        switch (code)
        {
            // Codes 140, 141 and 142 each add a double to their own list.
            case CadGroupCode.Cad140:
                DoubleProperty brush = new DoubleProperty(CadGroupCode.Cad140);
                brush.SetValue(context);
                a.GetBrushes().Add(brush);
                break;
            case CadGroupCode.Cad141:
                DoubleProperty extraBrush = new DoubleProperty(CadGroupCode.Cad141);
                extraBrush.SetValue(context);
                a.GetExtraBrushes().Add(extraBrush);
                break;
            case CadGroupCode.Cad142:
                DoubleProperty overflowBrush = new DoubleProperty(CadGroupCode.Cad142);
                overflowBrush.SetValue(context);
                a.GetOverflowBrushes().Add(overflowBrush);
                break;
            // A run of 7 records is read only while the children list is empty, so the first run
            // fills it and any later 7 record is ignored. ColumnFactory receives the numeric code
            // and the record, and the result is cast to StringProperty.
            case CadGroupCode.Cad007:
                if (a.GetChildren().Count == 0)
                {
                    while (context.Code == 7)
                    {
                        ValueDescriptorBase child = ColumnFactory.CreateColumnWithConverterFromCode(context.Code, context);
                        a.GetChildren().Add((StringProperty)child);
                        context = source.GetFirstColor();
                    }

                    nextEntity = context;
                }
                break;
            // Each 171 record starts an AttributeDispatcher that reads on and returns the next
            // record. The loop continues while that record is again a 171, and the first other
            // record becomes nextEntity.
            case CadGroupCode.Cad171:
                while (context.Attribute == CadGroupCode.Cad171)
                {
                    AttributeDispatcher entry = new AttributeDispatcher();
                    context = entry.DispatchAttribute(context, source);
                    a.GetEntries().Add(entry);
                }

                nextEntity = context;
                break;
            default:
                nextEntity = null;
                break;
        }
    }

    public override void VisitRecord43(ShapeContainer a)
    {
        nextEntity = null;
        CadGroupCode code = (CadGroupCode)context.Code;
        // A 14 record sets a new owner point and assigns its X through GetOwner2. A 24 record sets
        // Y on the object GetOwner2 returns and adds that object to the items, so one 14, 24 pair
        // yields one item.
        if (code == CadGroupCode.Cad014)
        {
            a.SetOwner(new BindablePoint(CadGroupCode.Cad014, CadGroupCode.Cad024));
            a.GetOwner2().GetXBinding().SetValue(context.GetDoubleValue());
        }
        else if (code == CadGroupCode.Cad024)
        {
            // A 24 record that arrives while GetOwner2 returns null is ignored.
            if (a.GetOwner2() != null)
            {
                a.GetOwner2().GetYBinding().SetValue(context.GetDoubleValue());
                a.GetItems().Add(a.GetOwner2());
            }
        }
    }

    public override void VisitRecord68(StyledEntity a)
    {
        nextEntity = null;
        switch ((CadGroupCode)context.Code)
        {
            // Codes 10, 20 and 30 build vertices, with each X starting a new one; a 20 or 30
            // before any 10 would index -1.
            case CadGroupCode.Cad010:
                Vector3D vertex = new Vector3D();
                vertex.X = context.GetDoubleValue();
                a.GetVertices().Add(vertex);
                break;
            case CadGroupCode.Cad020:
                a.GetVertices()[a.GetVertices().Count - 1].Y = context.GetDoubleValue();
                break;
            case CadGroupCode.Cad030:
                a.GetVertices()[a.GetVertices().Count - 1].Z = context.GetDoubleValue();
                break;
            case CadGroupCode.Cad041:
                a.SetRotation(context.GetDoubleValue());
                break;
            case CadGroupCode.Cad040:
                a.SetScale(context.GetDoubleValue());
                break;
        }
    }

    public override void VisitRecord70(ImageSettings a)
    {
        nextEntity = null;
        // Only a 302 record starts the block; for any other record nextEntity stays cleared.
        if (context.Code != 302)
        {
            return;
        }

        ImageRecordWriter details = new ImageRecordWriter();
        // Records are read until a 304 record, and each one is applied by code to the new
        // ImageRecordWriter. The 304 record itself matches no case and ends the loop, so the loop
        // relies on a 304 arriving.
        while (context.Code != 304)
        {
            context = source.GetFirstColor();
            switch ((CadGroupCode)context.Code)
            {
                case CadGroupCode.Cad010:
                    details.GetOrigin().X = context.GetDoubleValue();
                    break;
                case CadGroupCode.Cad020:
                    details.GetOrigin().Y = context.GetDoubleValue();
                    break;
                case CadGroupCode.Cad030:
                    details.GetOrigin().Z = context.GetDoubleValue();
                    break;
                case CadGroupCode.Cad011:
                    details.GetScale().X = context.GetDoubleValue();
                    break;
                case CadGroupCode.Cad021:
                    details.GetScale().Y = context.GetDoubleValue();
                    break;
                case CadGroupCode.Cad031:
                    details.GetScale().Z = context.GetDoubleValue();
                    break;
                case CadGroupCode.Cad012:
                    details.GetOffset().X = context.GetDoubleValue();
                    break;
                case CadGroupCode.Cad022:
                    details.GetOffset().Y = context.GetDoubleValue();
                    break;
                case CadGroupCode.Cad032:
                    details.GetOffset().Z = context.GetDoubleValue();
                    break;
                case CadGroupCode.Cad013:
                    details.GetShadowOffset().X = context.GetDoubleValue();
                    break;
                case CadGroupCode.Cad023:
                    details.GetShadowOffset().Y = context.GetDoubleValue();
                    break;
                case CadGroupCode.Cad033:
                    details.GetShadowOffset().Z = context.GetDoubleValue();
                    break;
                case CadGroupCode.Cad040:
                    details.SetOpacity(context.GetDoubleValue());
                    break;
                case CadGroupCode.Cad290:
                    details.SetVisible(context.GetBoolValue());
                    break;
                case CadGroupCode.Cad291:
                    details.SetEnabled(context.GetBoolValue());
                    break;
                case CadGroupCode.Cad090:
                    details.SetWidth(context.GetIntValue());
                    break;
            }
        }

        // The 304 record that closed the block is left in nextEntity.
        a.SetDetails(details);
        nextEntity = context;
    }

    public override void VisitRecord69(MultiLeaderObject a)
    {
        // endCode is the group code that closes the scene block below.
        int endCode = 305;
        nextEntity = null;
        // Reading starts at a 300 record. Records up to a 302 or 301 fill the image settings
        // through ReadImageSetting, and the closing record itself matches no case there.
        if (context.Code == 300)
        {
            ImageSettings settings = new ImageSettings();
            while (context.Code != 302 && context.Code != 301)
            {
                context = source.GetFirstColor();
                ReadImageSetting(settings);
            }

            a.SetContext(settings);
            // A 302 continues with VisitRecord70, which reads up to a 304 record. A 301 stops here
            // with only the settings stored and nextEntity cleared.
            if (context.Code == 302)
            {
                VisitRecord70(settings);
                if (context.Code == 304)
                {
                    SceneSectionWriter scene = new SceneSectionWriter();
                    // The scene block runs until code 305. Codes 10/20/30 add points, 11/21/31 and
                    // 12/22/32 set the max and min vectors, 90 and 91 set optional axis columns,
                    // and any other code except 305 becomes a generic item.
                    while (context.Code != endCode)
                    {
                        context = source.GetFirstColor();
                        switch ((CadGroupCode)context.Code)
                        {
                            case CadGroupCode.Cad010:
                                Vector3D point = new Vector3D();
                                point.X = context.GetDoubleValue();
                                scene.GetPoints().Add(point);
                                break;
                            case CadGroupCode.Cad020:
                                scene.GetPoints()[scene.GetPoints().Count - 1].Y = context.GetDoubleValue();
                                break;
                            case CadGroupCode.Cad030:
                                scene.GetPoints()[scene.GetPoints().Count - 1].Z = context.GetDoubleValue();
                                break;
                            case CadGroupCode.Cad011:
                                scene.SetMax(new Vector3D());
                                scene.GetMax().X = context.GetDoubleValue();
                                break;
                            case CadGroupCode.Cad021:
                                scene.GetMax().Y = context.GetDoubleValue();
                                break;
                            case CadGroupCode.Cad031:
                                scene.GetMax().Z = context.GetDoubleValue();
                                break;
                            case CadGroupCode.Cad012:
                                scene.SetMin(new Vector3D());
                                scene.GetMin().X = context.GetDoubleValue();
                                break;
                            case CadGroupCode.Cad022:
                                scene.GetMin().Y = context.GetDoubleValue();
                                break;
                            case CadGroupCode.Cad032:
                                scene.GetMin().Z = context.GetDoubleValue();
                                break;
                            case CadGroupCode.Cad090:
                                IntProperty firstAxis = (IntProperty)ColumnFactory.CreateOptionalColumn(CadGroupCode.Cad090, AttributeFlag.Optional);
                                firstAxis.SetValue(context);
                                scene.SetFirstAxis(firstAxis);
                                break;
                            case CadGroupCode.Cad091:
                                IntProperty secondAxis = (IntProperty)ColumnFactory.CreateOptionalColumn(CadGroupCode.Cad091, AttributeFlag.Optional);
                                secondAxis.SetValue(context);
                                scene.SetSecondAxis(secondAxis);
                                break;
                            default:
                                if (context.Code != endCode)
                                {
                                    ValueDescriptorBase item = ColumnFactory.CreateColumn(context.Attribute);
                                    item.SetValue(context);
                                    scene.GetItems().Add(item);
                                }
                                break;
                        }
                    }

                    // After the 305 record, one more record is read. A 271 there fills the render
                    // context, and reading then moves on once more.
                    context = source.GetFirstColor();
                    if (context.Attribute == CadGroupCode.Cad271)
                    {
                        a.GetContext().Details().GetRenderContext().SetValue(context);
                        context = source.GetFirstColor();
                    }

                    // A 303 record opens a block that is read until a 301, keeping only the 272
                    // and 273 flag values; this loop relies on a 301 arriving.
                    if (context.Attribute == CadGroupCode.Cad303)
                    {
                        while (context.Attribute != CadGroupCode.Cad301)
                        {
                            context = source.GetFirstColor();
                            switch (context.Attribute)
                            {
                                case CadGroupCode.Cad272:
                                    a.GetContext().BaseFlag().SetValue(context);
                                    break;
                                case CadGroupCode.Cad273:
                                    a.GetContext().ExtraFlag().SetValue(context);
                                    break;
                            }
                        }
                    }

                    // The last record read, either the 301 or whatever followed the 305 block, is
                    // the read-ahead.
                    nextEntity = context;

                    a.GetContext().Details().SetChildren(scene);
                }
            }
        }

        // Independent of the block above, a 330 record in the gated section starts a
        // DocumentSettings3 leader line that reads on and returns the record to resume from.
        // context may already have been advanced by the block above.
        if (key == StringDecoder.GetString2(312964046) && context.Attribute == CadGroupCode.Cad330)
        {
            DocumentSettings3 leaderLine = new DocumentSettings3();
            nextEntity = leaderLine.ApplyAttributes(context, source);
            a.GetLeaderLines().Add(leaderLine);
        }
    }

    public override void VisitRecord87(DetailViewStyleSubscriber a)
    {
        // Each entry pairs the converted value with its group code, so the code stays available
        // without reading it back from the column.
        if (GetCurrentSection() == StringDecoder.GetString2(312935418) && context.Attribute != CadGroupCode.Cad100)
        {
            ValueDescriptorBase entry = ColumnFactory.CreateColumn(context.Attribute);
            entry.SetValue(context);
            a.GetEntries().Add(new KeyValuePair<CadGroupCode, ValueDescriptorBase>(context.Attribute, entry));
        }
    }

    public override void VisitBlockPointParameters(BlockPointParameterList a)
    {
        // The base items helper runs first. A non-100 record is then converted once and routed by
        // section into one of three lists, or dropped in any other section.
        ReadBaseItems(a);
        if (context.Attribute != CadGroupCode.Cad100)
        {
            ValueDescriptorBase item = ColumnFactory.CreateColumn(context.Attribute);
            item.SetValue(context);
            string section = GetCurrentSection();
            if (section == StringDecoder.GetString2(312961984))
            {
                a.GetPrimaryItems().Add(item);
            }
            else if (section == StringDecoder.GetString2(312935893))
            {
                a.GetSecondaryItems().Add(item);
            }
            else if (section == StringDecoder.GetString2(312935929))
            {
                a.GetItems().Add(item);
            }
        }
    }

    public override void VisitRecord91(BlockAlignmentGripObject a)
    {
        ReadBaseItems(a);
        // The converted entry is kept only in the gated section.
        if (context.Attribute != CadGroupCode.Cad100)
        {
            ValueDescriptorBase entry = ColumnFactory.CreateColumn(context.Attribute);
            entry.SetValue(context);
            if (GetCurrentSection() == StringDecoder.GetString2(312934998))
            {
                a.GetEntries().Add(entry);
            }
        }
    }

    public override void VisitRecord90(BlockAlignmentObject a)
    {
        // After the base items, converted non-100 records go to the elements or the entries
        // depending on the section.
        ReadBaseItems(a);
        if (context.Attribute != CadGroupCode.Cad100)
        {
            ValueDescriptorBase entry = ColumnFactory.CreateColumn(context.Attribute);
            entry.SetValue(context);
            string section = GetCurrentSection();
            if (section == StringDecoder.GetString2(312935130))
            {
                a.GetElements().Add(entry);
            }
            else if (section == StringDecoder.GetString2(312935238))
            {
                a.GetEntries().Add(entry);
            }
        }
    }

    public override void VisitItemCollectionHolder(ItemCollectionHolder a)
    {
        ReadBaseItems(a);
        if (context.Attribute != CadGroupCode.Cad100)
        {
            ValueDescriptorBase item = ColumnFactory.CreateColumn(context.Attribute);
            item.SetValue(context);
            string section = GetCurrentSection();
            if (section == StringDecoder.GetString2(312935130))
            {
                a.GetElements().Add(item);
            }
            else if (section == StringDecoder.GetString2(312961807))
            {
                // In this second section the item's Type is checked, and items of type 305 or 306
                // are left out.
                if (item.Type != CadGroupCode.Cad305 && item.Type != CadGroupCode.Cad306)
                {
                    a.GetItems().Add(item);
                }
            }
        }
    }

    public override void VisitRecord89(PointParameterBlock a)
    {
        // Routes records into primary or secondary items by section; these section names are the
        // same ones VisitBlockPointParameters and VisitRecord88 use.
        ReadBaseItems(a);
        if (context.Attribute != CadGroupCode.Cad100)
        {
            ValueDescriptorBase item = ColumnFactory.CreateColumn(context.Attribute);
            item.SetValue(context);
            string section = GetCurrentSection();
            if (section == StringDecoder.GetString2(312961984))
            {
                a.GetPrimaryItems().Add(item);
            }
            else if (section == StringDecoder.GetString2(312935893))
            {
                a.GetSecondaryItems().Add(item);
            }
        }
    }

    public override void VisitRecord88(BlockVisibilityFilter a)
    {
        // Primary and secondary routing work as in VisitRecord89, plus a third section for block
        // visibilities.
        ReadBaseItems(a);
        if (context.Attribute != CadGroupCode.Cad100)
        {
            ValueDescriptorBase item = ColumnFactory.CreateColumn(context.Attribute);
            item.SetValue(context);
            string section = GetCurrentSection();
            if (section == StringDecoder.GetString2(312961984))
            {
                a.GetPrimaryItems().Add(item);
            }
            else if (section == StringDecoder.GetString2(312935893))
            {
                a.GetSecondaryItems().Add(item);
            }
            else if (section == StringDecoder.GetString2(312935835))
            {
                a.GetBlockVisibilities().Add(item);
            }
        }
    }

    public override void VisitRecord94(MLeaderContextObject a)
    {
        if (context.Attribute != CadGroupCode.Cad100 && GetCurrentSection() == StringDecoder.GetString2(312964952))
        {
            ValueDescriptorBase entry = ColumnFactory.CreateColumn(context.Attribute);
            entry.SetValue(context);
            a.GetContextEntries().Add(entry);
        }
    }

    public override void VisitBlockLinearParameters(BlockLinearParametersRecord a)
    {
        // Routes records into elements or items by section after the base items; the elements
        // section name is the one VisitRecord90, VisitItemCollectionHolder and VisitRecord96 also
        // use.
        ReadBaseItems(a);
        if (context.Attribute != CadGroupCode.Cad100)
        {
            ValueDescriptorBase item = ColumnFactory.CreateColumn(context.Attribute);
            item.SetValue(context);
            string section = GetCurrentSection();
            if (section == StringDecoder.GetString2(312935130))
            {
                a.GetElements().Add(item);
            }
            else if (section == StringDecoder.GetString2(312935227))
            {
                a.GetItems().Add(item);
            }
        }
    }

    public override void VisitRecord97(BlockVisibilityGrip a)
    {
        // For this type only the shared base item list is read; the same holds for the next four
        // visitors.
        ReadBaseItems(a);
    }

    public override void VisitRecord98(RotationGripTool a)
    {
        ReadBaseItems(a);
    }

    public override void VisitRecord99(BlockGripLocationHandler a)
    {
        ReadBaseItems(a);
    }

    public override void VisitRecord100(BlockGripNode a)
    {
        ReadBaseItems(a);
    }

    public override void VisitRecord101(BlockLinearGripper a)
    {
        ReadBaseItems(a);
    }

    public override void VisitRecord102(HistoryObject a)
    {
        if (GetCurrentSection() == StringDecoder.GetString2(312934678) && context.Attribute != CadGroupCode.Cad100)
        {
            ValueDescriptorBase entry = ColumnFactory.CreateColumn(context.Attribute);
            entry.SetValue(context);
            a.GetHistoryEntries().Add(entry);
        }
    }

    public override void VisitRecord103(SkylightBackground a)
    {
        if (GetCurrentSection() == StringDecoder.GetString2(312934646) && context.Attribute != CadGroupCode.Cad100)
        {
            ValueDescriptorBase entry = ColumnFactory.CreateColumn(context.Attribute);
            entry.SetValue(context);
            a.GetEntries().Add(entry);
        }
    }

    public override void VisitRecord104(PyramidLayerSet a)
    {
        // After the base items, non-100 records go to the layers or the secondary layers depending
        // on the section.
        ReadBaseItems(a);
        if (context.Attribute != CadGroupCode.Cad100)
        {
            string section = GetCurrentSection();
            if (section == StringDecoder.GetString2(312934577))
            {
                ValueDescriptorBase layer = ColumnFactory.CreateColumn(context.Attribute);
                layer.SetValue(context);
                a.GetLayers().Add(layer);
            }
            else if (section == StringDecoder.GetString2(312934499))
            {
                ValueDescriptorBase layer = ColumnFactory.CreateColumn(context.Attribute);
                layer.SetValue(context);
                a.GetSecondaryLayers().Add(layer);
            }
        }
    }

    public override void VisitRecord96(CadDrawingSettings2 a)
    {
        ReadBaseItems(a);
        if (context.Attribute != CadGroupCode.Cad100 && GetCurrentSection() == StringDecoder.GetString2(312935130))
        {
            ValueDescriptorBase element = ColumnFactory.CreateColumn(context.Attribute);
            element.SetValue(context);
            a.GetElements().Add(element);
        }
    }

    public override void VisitRecord105(GripNode a)
    {
        ReadBaseItems(a);
        if (GetCurrentSection() == StringDecoder.GetString2(312934913) && context.Attribute != CadGroupCode.Cad100)
        {
            ValueDescriptorBase grip = ColumnFactory.CreateColumn(context.Attribute);
            grip.SetValue(context);
            a.GetGrips().Add(grip);
        }
    }

    public override void VisitRecord106(AssociationNetwork a)
    {
        // A match on the first section returns at once, so a record is stored in at most one of
        // the two lists.
        if (GetCurrentSection() == StringDecoder.GetString2(312934844) && context.Attribute != CadGroupCode.Cad100)
        {
            ValueDescriptorBase item = ColumnFactory.CreateColumn(context.Attribute);
            item.SetValue(context);
            a.GetSecondaryItems().Add(item);
            return;
        }

        if (GetCurrentSection() == StringDecoder.GetString2(312935862) && context.Attribute != CadGroupCode.Cad100)
        {
            ValueDescriptorBase item = ColumnFactory.CreateColumn(context.Attribute);
            item.SetValue(context);
            a.GetPrimaryItems().Add(item);
        }
    }

    public override void VisitRecord107(MaterialCatalog a)
    {
        // Outside its section, or on a 100 marker, nothing is read. Inside, the fields are matched
        // in the fixed order below, and each ReadOptional uses one record only when its code
        // matches.
        if (key != StringDecoder.GetString2(312934866) || context.Attribute == CadGroupCode.Cad100)
        {
            return;
        }

        ReadOptional(CadGroupCode.Cad001, a.GetTextBinding1);
        ReadOptional(CadGroupCode.Cad002, a.GetTextBinding2);
        ReadOptional(CadGroupCode.Cad070, a.GetImageBinding3);
        ReadOptional(CadGroupCode.Cad040, a.GetSoundBinding4);
        ReadOptional(CadGroupCode.Cad090, a.GetFontBinding5);
        ReadOptional(CadGroupCode.Cad071, a.GetImageBinding6);
        ReadOptional(CadGroupCode.Cad041, a.GetSoundBinding7);
        ReadOptional(CadGroupCode.Cad091, a.GetFontBinding8);
        ReadOptional(CadGroupCode.Cad042, a.GetSoundBinding9);
        ReadOptional(CadGroupCode.Cad072, a.GetImageBinding10);
        ReadOptional(CadGroupCode.Cad003, a.GetTextBinding11);
        ReadOptional(CadGroupCode.Cad073, a.GetImageBinding12);
        ReadOptional(CadGroupCode.Cad074, a.GetImageBinding13);
        ReadOptional(CadGroupCode.Cad075, a.GetImageBinding14);
        // Runs of repeated codes (43, 47, 49, 142, 144, 147) fill lists. TakeDoubleColumn reads on
        // with every pass, which is what ends these loops. Example: 43, 43, 44 adds two list
        // values and then fills the next single field with the 44.
        while (context.Attribute == CadGroupCode.Cad043)
        {
            a.GetSoundBindingList15().Add(TakeDoubleColumn());
        }

        ReadOptional(CadGroupCode.Cad044, a.GetSoundBinding16);
        ReadOptional(CadGroupCode.Cad076, a.GetImageBinding17);
        ReadOptional(CadGroupCode.Cad045, a.GetSoundBinding18);
        ReadOptional(CadGroupCode.Cad092, a.GetFontBinding19);
        ReadOptional(CadGroupCode.Cad046, a.GetSoundBinding20);
        ReadOptional(CadGroupCode.Cad077, a.GetImageBinding21);
        ReadOptional(CadGroupCode.Cad004, a.GetTextBinding22);
        ReadOptional(CadGroupCode.Cad078, a.GetImageBinding23);
        ReadOptional(CadGroupCode.Cad079, a.GetImageBinding24);
        ReadOptional(CadGroupCode.Cad170, a.GetImageBinding25);
        while (context.Attribute == CadGroupCode.Cad047)
        {
            a.GetSoundBindingList26().Add(TakeDoubleColumn());
        }

        ReadOptional(CadGroupCode.Cad048, a.GetSoundBinding27);
        ReadOptional(CadGroupCode.Cad171, a.GetImageBinding28);
        ReadOptional(CadGroupCode.Cad006, a.GetTextBinding29);
        ReadOptional(CadGroupCode.Cad172, a.GetImageBinding30);
        ReadOptional(CadGroupCode.Cad173, a.GetImageBinding31);
        ReadOptional(CadGroupCode.Cad174, a.GetImageBinding32);
        while (context.Attribute == CadGroupCode.Cad049)
        {
            a.GetSoundBindingList33().Add(TakeDoubleColumn());
        }

        ReadOptional(CadGroupCode.Cad140, a.GetSoundBinding34);
        ReadOptional(CadGroupCode.Cad141, a.GetSoundBinding35);
        ReadOptional(CadGroupCode.Cad175, a.GetImageBinding36);
        ReadOptional(CadGroupCode.Cad007, a.GetTextBinding37);
        ReadOptional(CadGroupCode.Cad176, a.GetImageBinding38);
        ReadOptional(CadGroupCode.Cad177, a.GetImageBinding39);
        ReadOptional(CadGroupCode.Cad178, a.GetImageBinding40);
        while (context.Attribute == CadGroupCode.Cad142)
        {
            a.GetSoundBindingList41().Add(TakeDoubleColumn());
        }

        ReadOptional(CadGroupCode.Cad143, a.GetSoundBinding42);
        ReadOptional(CadGroupCode.Cad179, a.GetImageBinding43);
        ReadOptional(CadGroupCode.Cad008, a.GetTextBinding44);
        ReadOptional(CadGroupCode.Cad270, a.GetImageBinding45);
        ReadOptional(CadGroupCode.Cad271, a.GetImageBinding46);
        ReadOptional(CadGroupCode.Cad272, a.GetImageBinding47);
        while (context.Attribute == CadGroupCode.Cad144)
        {
            a.GetSoundBindingList48().Add(TakeDoubleColumn());
        }

        ReadOptional(CadGroupCode.Cad145, a.GetSoundBinding49);
        ReadOptional(CadGroupCode.Cad146, a.GetSoundBinding50);
        ReadOptional(CadGroupCode.Cad273, a.GetImageBinding51);
        ReadOptional(CadGroupCode.Cad009, a.GetTextBinding52);
        ReadOptional(CadGroupCode.Cad274, a.GetImageBinding53);
        ReadOptional(CadGroupCode.Cad275, a.GetImageBinding54);
        ReadOptional(CadGroupCode.Cad276, a.GetImageBinding55);
        while (context.Attribute == CadGroupCode.Cad147)
        {
            a.GetSoundBindingList56().Add(TakeDoubleColumn());
        }

        ReadOptional(CadGroupCode.Cad460, a.GetSoundBinding57);
        ReadOptional(CadGroupCode.Cad461, a.GetSoundBinding58);
        ReadOptional(CadGroupCode.Cad462, a.GetSoundBinding59);
        ReadOptional(CadGroupCode.Cad463, a.GetSoundBinding60);
        // Several codes here repeat earlier ones (270 to 273, 042, 072, 003, 073 to 075, 043), so
        // a second occurrence fills the later field only if it is still the current record when
        // that field's turn comes.
        ReadOptional(CadGroupCode.Cad290, a.GetShapeBinding61);
        ReadOptional(CadGroupCode.Cad464, a.GetSoundBinding62);
        ReadOptional(CadGroupCode.Cad270, a.GetImageBinding63);
        ReadOptional(CadGroupCode.Cad271, a.GetImageBinding64);
        ReadOptional(CadGroupCode.Cad465, a.GetSoundBinding65);
        ReadOptional(CadGroupCode.Cad042, a.GetSoundBinding66);
        ReadOptional(CadGroupCode.Cad072, a.GetImageBinding67);
        ReadOptional(CadGroupCode.Cad003, a.GetTextBinding68);
        ReadOptional(CadGroupCode.Cad073, a.GetImageBinding69);
        ReadOptional(CadGroupCode.Cad074, a.GetImageBinding70);
        ReadOptional(CadGroupCode.Cad075, a.GetImageBinding71);
        ReadOptional(CadGroupCode.Cad043, a.GetSoundBinding72);
        ReadOptional(CadGroupCode.Cad293, a.GetShapeBinding73);
        ReadOptional(CadGroupCode.Cad272, a.GetImageBinding74);
        ReadOptional(CadGroupCode.Cad273, a.GetImageBinding75);
        ReadOptional(CadGroupCode.Cad300, a.GetTextBinding76);
        ReadOptional(CadGroupCode.Cad291, a.GetShapeBinding77);
        ReadOptional(CadGroupCode.Cad271, a.GetFontBinding78);
        ReadOptional(CadGroupCode.Cad469, a.GetSoundBinding79);
        ReadOptional(CadGroupCode.Cad301, a.GetTextBinding80);
        ReadOptional(CadGroupCode.Cad292, a.GetShapeBinding81);
        ReadOptional(CadGroupCode.Cad062, a.GetFontBinding82);
        ReadOptional(CadGroupCode.Cad420, a.GetFontBinding83);
        ReadOptional(CadGroupCode.Cad430, a.GetTextBinding84);
        ReadOptional(CadGroupCode.Cad270, a.GetImageBinding85);
        ReadOptional(CadGroupCode.Cad148, a.GetSoundBinding86);
        ReadOptional(CadGroupCode.Cad090, a.GetFontBinding87);
        ReadOptional(CadGroupCode.Cad468, a.GetSoundBinding88);
        ReadOptional(CadGroupCode.Cad093, a.GetFontBinding89);
        ReadOptional(CadGroupCode.Cad094, a.GetFontBinding90);
        ReadOptional(CadGroupCode.Cad282, a.GetImageBinding91);
        // The first record that no field took becomes nextEntity.
        nextEntity = context;
    }

    public override void VisitRecord108(CadDrawingSettings a)
    {
        // Only a 71 record in this section starts the read, and the 71 record itself is not
        // stored.
        if (GetCurrentSection() == StringDecoder.GetString2(312964943)
            && context.Attribute != CadGroupCode.Cad100
            && context.Attribute == CadGroupCode.Cad071)
        {
            context = source.GetFirstColor();
            // Each group starts with a 49 record for the primary options, optionally followed by a
            // 62 and then a 6 in that order. A group ends at the next record that is not the
            // expected code. Example: 49, 62, 49, 6, 0 gives two option sets, the second without
            // secondary options, and the 0 record becomes nextEntity.
            while (context.Attribute == CadGroupCode.Cad049)
            {
                ImportOptionSet options = new ImportOptionSet();
                options.GetPrimaryOptions().SetValue(context);
                context = source.GetFirstColor();
                if (context.Attribute == CadGroupCode.Cad062)
                {
                    options.GetSecondaryOptions().SetValue(context);
                    context = source.GetFirstColor();
                }

                if (context.Attribute == CadGroupCode.Cad006)
                {
                    options.GetTertiaryOptions().SetValue(context);
                    context = source.GetFirstColor();
                }

                a.GetEntities().Add(options);
            }

            nextEntity = context;
        }
    }

    public override void VisitRecord111(StyleRecord a)
    {
        if (GetCurrentSection() == StringDecoder.GetString2(312935383) && context.Attribute != CadGroupCode.Cad100)
        {
            ValueDescriptorBase entry = ColumnFactory.CreateColumn(context.Attribute);
            entry.SetValue(context);
            a.GetEntries().Add(new KeyValuePair<CadGroupCode, ValueDescriptorBase>(context.Attribute, entry));
        }
    }

    public override void VisitTableStyleSet(TableStyleSet a)
    {
        if (GetCurrentSection() != StringDecoder.GetString2(312964710) || context.Attribute == CadGroupCode.Cad100)
        {
            return;
        }

        // A run of 7 records is handed one at a time to SignalBank objects. Each Route call
        // returns the next record, and the loop continues while that record is again a 7.
        if (context.Attribute == CadGroupCode.Cad007)
        {
            while (context.Attribute == CadGroupCode.Cad007)
            {
                SignalBank item = new SignalBank();
                context = item.Route(context, source);
                a.GetItems().Add(item);
            }

            nextEntity = context;
        }
        else if (context.Attribute == CadGroupCode.Cad280 && !a.GetTextStyle().IsSet)
        {
            // This fills the line style only while the text style is still unset, so the check
            // reads one property and writes another.
            a.GetLineStyle().SetValue(context);
        }
    }

    public override void VisitRecord113(ViewRoot a)
    {
        if (GetCurrentSection() == StringDecoder.GetString2(312964273) && context.Attribute != CadGroupCode.Cad100)
        {
            ValueDescriptorBase entry = ColumnFactory.CreateColumn(context.Attribute);
            entry.SetValue(context);
            a.GetEntries().Add(new KeyValuePair<CadGroupCode, ValueDescriptorBase>(context.Attribute, entry));
        }
    }

    public override void VisitRecord115(CellStyleMapObject a)
    {
        // A 300 record whose value is the CELLSTYLE name starts a nested cell style. The marker
        // record is skipped, and the registration is read through this same reader, so it shares
        // context, source and section.
        if (context.Attribute == CadGroupCode.Cad300 && context.Value == ObjectType.CELLSTYLE.ToString())
        {
            CadRegistration cellStyle = new CadRegistration();
            context = source.GetFirstColor();
            cellStyle.ReadWith(this);
            a.GetCellStyles().Add(cellStyle);
        }
    }

    public override void VisitRecord114(CadRegistration a)
    {
        // Reads until a 309 record, reading on after every pass including the continue. If a
        // nested TABLEFORMAT read stops on its own closing 309, that record is passed over by this
        // step instead of ending the loop.
        for (; context.Attribute != CadGroupCode.Cad309; context = source.GetFirstColor())
        {
            // A 1 record whose value starts with the TABLEFORMAT name creates a new TableEntity,
            // skips the marker record and reads the entity with this reader.
            if (context.Attribute == CadGroupCode.Cad001 && context.Value.StartsWith(ObjectType.TABLEFORMAT.ToString()))
            {
                a.SetRegistryEntry(new TableEntity());
                context = source.GetFirstColor();
                a.GetRegistryEntry().ReadWith(this);
                continue;
            }

            // Every other record is handed to ApplyToEntry along with its group code.
            ApplyToEntry(a, context.Attribute);
        }
    }

    public override void VisitRecord116(TableEntity a)
    {
        // Resets the shared section name. It stays reset after this method returns, so a caller
        // that needs the previous section has to set it again.
        key = string.Empty;
        while (context.Attribute != CadGroupCode.Cad309)
        {
            // The TABLEFORMAT marker is skipped by reading one record and continuing, which
            // bypasses the read at the end of the pass.
            if (context.Attribute == CadGroupCode.Cad001 && context.Value.StartsWith(ObjectType.TABLEFORMAT.ToString()))
            {
                context = source.GetFirstColor();
                continue;
            }

            // The 300, 301 and 302 records whose values start with CONTENTFORMAT, MARGIN and
            // GRIDFORMAT start nested reads with this reader. Grid formats accumulate in a list,
            // while the style and the margin are replaced each time.
            if (context.Attribute == CadGroupCode.Cad300 && context.Value.StartsWith(ObjectType.CONTENTFORMAT.ToString()))
            {
                a.SetStyle(new ContentFormatNode());
                context = source.GetFirstColor();
                a.GetStyle().ReadWith(this);
            }
            else if (context.Attribute == CadGroupCode.Cad301 && context.Value.StartsWith(ObjectType.MARGIN.ToString()))
            {
                a.SetCellHandle(new CellMarginContainer());
                context = source.GetFirstColor();
                a.GetCellHandle().ReadWith(this);
            }
            else if (context.Attribute == CadGroupCode.Cad302 && context.Value.StartsWith(ObjectType.GRIDFORMAT.ToString()))
            {
                GridFormatRecord gridFormat = new GridFormatRecord();
                context = source.GetFirstColor();
                gridFormat.ReadWith(this);
                a.GetCells().Add(gridFormat);
            }
            else
            {
                ApplyToEntry(a, context.Attribute);
            }

            // The read after every branch also moves past the record a nested read stopped on.
            context = source.GetFirstColor();
        }
    }

    public override void VisitRecord117(ContentFormatNode a)
    {
        // Skips the CONTENTFORMAT marker and hands every other record to ApplyToEntry until a 309
        // record.
        while (context.Attribute != CadGroupCode.Cad309)
        {
            if (context.Attribute == CadGroupCode.Cad001 && context.Value.StartsWith(ObjectType.CONTENTFORMAT.ToString()))
            {
                context = source.GetFirstColor();
                continue;
            }

            ApplyToEntry(a, context.Attribute);
            context = source.GetFirstColor();
        }
    }

    public override void VisitRecord119(CellMarginContainer a)
    {
        // Keeps only the raw 40 records until a 309; the CELLMARGIN_BEGIN marker and all other
        // codes are passed over.
        while (context.Attribute != CadGroupCode.Cad309)
        {
            if (context.Attribute == CadGroupCode.Cad001 && context.Value.StartsWith(ObjectType.CELLMARGIN_BEGIN.ToString()))
            {
                context = source.GetFirstColor();
                continue;
            }

            if (context.Attribute == CadGroupCode.Cad040)
            {
                a.GetItems().Add(context);
            }

            context = source.GetFirstColor();
        }
    }

    public override void VisitRecord120(GridFormatRecord a)
    {
        // Skips the GRIDFORMAT_BEGIN marker and hands every other record to ApplyToEntry until a
        // 309 record.
        while (context.Attribute != CadGroupCode.Cad309)
        {
            if (context.Attribute == CadGroupCode.Cad001 && context.Value.StartsWith(ObjectType.GRIDFORMAT_BEGIN.ToString()))
            {
                context = source.GetFirstColor();
                continue;
            }

            ApplyToEntry(a, context.Attribute);
            context = source.GetFirstColor();
        }
    }

    #endregion

    #region Helpers

    /// <summary>
    /// Adds the current non-100 record as a converted action when the section matches. It reads
    /// nothing further, so the caller can still inspect the same record afterwards.
    /// </summary>
    private void ReadActionEntries(ActionContainer a)
    {
        if (GetCurrentSection() == StringDecoder.GetString2(312935178) && context.Attribute != CadGroupCode.Cad100)
        {
            ValueDescriptorBase action = ColumnFactory.CreateColumn(context.Attribute);
            action.SetValue(context);
            a.GetActions().Add(action);
        }
    }

    /// <summary>
    /// Shared first step of the block visitors: in the base section each non-100 record becomes an
    /// item. context is not advanced.
    /// </summary>
    private void ReadBaseItems(ItemCollectionBase a)
    {
        if (GetCurrentSection() == StringDecoder.GetString2(312934726) && context.Attribute != CadGroupCode.Cad100)
        {
            ValueDescriptorBase item = ColumnFactory.CreateColumn(context.Attribute);
            item.SetValue(context);
            a.GetItems().Add(item);
        }
    }

    /// <summary>
    /// The cast requires ColumnFactory to return a StringProperty for the code. The value is
    /// assigned directly instead of through SetValue.
    /// </summary>
    private StringProperty CreateStringProperty(CadGroupCode code, string value)
    {
        StringProperty property = (StringProperty)ColumnFactory.CreateColumn(code);
        property.Value = value;
        return property;
    }

    /// <summary>
    /// Works like CreateStringProperty for integers; the cast requires an IntProperty for the code.
    /// </summary>
    private IntProperty CreateIntProperty(CadGroupCode code, int value)
    {
        IntProperty property = (IntProperty)ColumnFactory.CreateColumn(code);
        property.Value = value;
        return property;
    }

    /// <summary>
    /// Uses the current record only when its code matches, and only then calls the target getter,
    /// so fields whose code is absent are not touched. A chain of these calls therefore reads
    /// fields in a fixed order and skips the missing ones.
    /// </summary>
    private void ReadOptional(CadGroupCode code, Func<ValueDescriptorBase> target)
    {
        if (context.Attribute == code)
        {
            target().SetValue(context);
            context = source.GetFirstColor();
        }
    }

    /// <summary>
    /// Converts the current record to a double column and always reads on, so loops that call it
    /// while a code repeats end at the first other code.
    /// </summary>
    private DoubleProperty TakeDoubleColumn()
    {
        DoubleProperty value = (DoubleProperty)ColumnFactory.CreateColumn(context.Attribute);
        value.SetValue(context);
        context = source.GetFirstColor();
        return value;
    }

    /// <summary>
    /// Applies one record to the settings by its code without reading ahead, so the caller has to
    /// read on. Codes with no case are ignored.
    /// </summary>
    private void ReadImageSetting(ImageSettings settings)
    {
        switch ((CadGroupCode)context.Code)
        {
            case CadGroupCode.Cad010: settings.Position().X = context.GetDoubleValue(); break;
            case CadGroupCode.Cad020: settings.Position().Y = context.GetDoubleValue(); break;
            case CadGroupCode.Cad030: settings.Position().Z = context.GetDoubleValue(); break;
            case CadGroupCode.Cad011: settings.Dimensions().X = context.GetDoubleValue(); break;
            case CadGroupCode.Cad021: settings.Dimensions().Y = context.GetDoubleValue(); break;
            case CadGroupCode.Cad031: settings.Dimensions().Z = context.GetDoubleValue(); break;
            case CadGroupCode.Cad012: settings.Skew().X = context.GetDoubleValue(); break;
            case CadGroupCode.Cad022: settings.Skew().Y = context.GetDoubleValue(); break;
            case CadGroupCode.Cad032: settings.Skew().Z = context.GetDoubleValue(); break;
            case CadGroupCode.Cad013: settings.Crop().X = context.GetDoubleValue(); break;
            case CadGroupCode.Cad023: settings.Crop().Y = context.GetDoubleValue(); break;
            case CadGroupCode.Cad033: settings.Crop().Z = context.GetDoubleValue(); break;
            case CadGroupCode.Cad014: settings.Origin().X = context.GetDoubleValue(); break;
            case CadGroupCode.Cad024: settings.Origin().Y = context.GetDoubleValue(); break;
            case CadGroupCode.Cad034: settings.Origin().Z = context.GetDoubleValue(); break;
            case CadGroupCode.Cad015: settings.Offset2().X = context.GetDoubleValue(); break;
            case CadGroupCode.Cad025: settings.Offset2().Y = context.GetDoubleValue(); break;
            case CadGroupCode.Cad035: settings.Offset2().Z = context.GetDoubleValue(); break;
            case CadGroupCode.Cad016: settings.Scale2().X = context.GetDoubleValue(); break;
            case CadGroupCode.Cad026: settings.Scale2().Y = context.GetDoubleValue(); break;
            case CadGroupCode.Cad036: settings.Scale2().Z = context.GetDoubleValue(); break;
            case CadGroupCode.Cad040: settings.SetSharpness(context.GetDoubleValue()); break;
            case CadGroupCode.Cad041: settings.SetThreshold(context.GetDoubleValue()); break;
            case CadGroupCode.Cad042: settings.Exposure().Value = context.GetDoubleValue(); break;
            case CadGroupCode.Cad043: settings.Tolerance().Value = context.GetDoubleValue(); break;
            case CadGroupCode.Cad044: settings.Weight2().Value = context.GetDoubleValue(); break;
            case CadGroupCode.Cad045: settings.Hue().Value = context.GetDoubleValue(); break;
            case CadGroupCode.Cad046: settings.Opacity().SetValue(context); break;
            case CadGroupCode.Cad047:
                DoubleProperty item = (DoubleProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad047);
                item.SetValue(context);
                settings.Items().Add(item);
                break;
            case CadGroupCode.Cad090: settings.Title().Value = context.GetIntValue(); break;
            case CadGroupCode.Cad091: settings.Description().Value = context.GetIntValue(); break;
            case CadGroupCode.Cad092: settings.Caption().Value = context.GetIntValue(); break;
            case CadGroupCode.Cad093: settings.Label2().SetValue(context); break;
            case CadGroupCode.Cad110: settings.Padding().X = context.GetDoubleValue(); break;
            case CadGroupCode.Cad120: settings.Padding().Y = context.GetDoubleValue(); break;
            case CadGroupCode.Cad130: settings.Padding().Z = context.GetDoubleValue(); break;
            case CadGroupCode.Cad111: settings.Margin().X = context.GetDoubleValue(); break;
            case CadGroupCode.Cad121: settings.Margin().Y = context.GetDoubleValue(); break;
            case CadGroupCode.Cad131: settings.Margin().Z = context.GetDoubleValue(); break;
            case CadGroupCode.Cad112: settings.Bounds().X = context.GetDoubleValue(); break;
            case CadGroupCode.Cad122: settings.Bounds().Y = context.GetDoubleValue(); break;
            case CadGroupCode.Cad132: settings.Bounds().Z = context.GetDoubleValue(); break;
            case CadGroupCode.Cad140: settings.SetDensity(context.GetDoubleValue()); break;
            case CadGroupCode.Cad145: settings.SetContrast(context.GetDoubleValue()); break;
            case CadGroupCode.Cad290: settings.SetIsHidden(context.GetBoolValue()); break;
            case CadGroupCode.Cad304: settings.Effect().Value = context.Value; break;
            case CadGroupCode.Cad340: settings.Filter().Value = context.Value; break;
            case CadGroupCode.Cad170: settings.Level2().Value = context.GetShortValue(); break;
            case CadGroupCode.Cad171: settings.Quality().Value = context.GetShortValue(); break;
            case CadGroupCode.Cad172: settings.Direction().Value = context.GetShortValue(); break;
            case CadGroupCode.Cad141: settings.Brightness().Value = context.GetDoubleValue(); break;
            case CadGroupCode.Cad291: settings.UseAlpha().Value = context.GetBoolValue(); break;
            case CadGroupCode.Cad292: settings.UseClip().Value = context.GetBoolValue(); break;
            case CadGroupCode.Cad173: settings.Thickness().Value = context.GetShortValue(); break;
            case CadGroupCode.Cad293: settings.EnableSmoothing().Value = context.GetBoolValue(); break;
            case CadGroupCode.Cad142: settings.Saturation().Value = context.GetDoubleValue(); break;
            case CadGroupCode.Cad143: settings.Spacing2().Value = context.GetDoubleValue(); break;
            case CadGroupCode.Cad294: settings.EnableShadow().Value = context.GetBoolValue(); break;
            case CadGroupCode.Cad144: settings.Gamma().SetValue(context); break;
            case CadGroupCode.Cad295: settings.EnableBlur().Value = context.GetBoolValue(); break;
            case CadGroupCode.Cad296: settings.EnableGlow().SetValue(context); break;
            case CadGroupCode.Cad341: settings.Header().SetValue(context); break;
            case CadGroupCode.Cad297: settings.SetIsVisible(context.GetBoolValue()); break;
            case CadGroupCode.Cad174: settings.SetCompression(context.GetShortValue()); break;
            case CadGroupCode.Cad175: settings.SetPrecision(context.GetShortValue()); break;
            case CadGroupCode.Cad176: settings.SetAlign(context.GetShortValue()); break;
            case CadGroupCode.Cad177: settings.SetRotation(context.GetShortValue()); break;
        }
    }

    private void ReadShapeVertices(BoundedShape a)
    {
        // The triggering 66 record's value is stored as the weight before the loop starts.
        a.GetWeight().SetValue(context);
        // Reads until a record carries the terminating value, handling 66 markers, nested VERTEX
        // entities, extended data and plain codes.
        while (context.Value != StringDecoder.GetString2(312936380))
        {
            if (context.Code == 66)
            {
                // A 66 value other than 1 returns at once: no SEQEND is read, and nextEntity keeps
                // the null set by VisitRecord74.
                if (context.GetShortValue() != 1)
                {
                    return;
                }

                // A 66 value of 1 is passed over, and the next record is handled in the same pass.
                context = source.GetFirstColor();
            }

            // A VERTEX record is read by a new DxfRecordReader into a vertex object whose type
            // depends on acceptReader. The record the reader stopped on becomes the current one.
            if (context.Value == DxfEntityType.VERTEX.ToString())
            {
                DxfRecordReader reader = new DxfRecordReader(source, string.Empty, CadGroupCode.Cad000);
                CmxObject2 vertex;
                if (acceptReader)
                {
                    vertex = new LorriVanntity();
                    vertex.AcceptReader(reader);
                }
                else
                {
                    vertex = new CmxObject2();
                    vertex.ReadWith(reader);
                }

                context = reader.GetLastAttribute();
                // The stopping record's string value is looked up in ClassRegistry. On a match,
                // the registered element copies the vertex and reads further with a reader scoped
                // to that name; otherwise the vertex itself is stored.
                StyledElement element = ClassRegistry.FindNamedEntity(context.GetStringValue());
                if (element != null)
                {
                    element.CopyFrom(vertex);
                    reader = new DxfRecordReader(source, context.GetStringValue(), CadGroupCode.Cad000);
                    element.ReadWith(reader);
                    context = reader.GetLastAttribute();
                }
                else
                {
                    element = vertex;
                }

                a.GetSubEntities().Add(element);
                // continue skips the read at the end of the pass, because context already holds
                // the next unread record.
                continue;
            }

            // Group codes 1000 through 1071 are handed to the extended data container, which
            // returns the next record.
            if ((int)context.Attribute >= 1000 && (int)context.Attribute <= 1071)
            {
                context = a.XdataContainer.ReadXData(source, context);
            }
            else
            {
                // Any other record is applied through VisitRecord74 and then the next one is read;
                // VisitRecord74 clears nextEntity each time.
                VisitRecord74(a);
                context = source.GetFirstColor();
            }
        }

        // After the terminating record, a SEQEND object is read from the source and added last,
        // and the record after it becomes nextEntity.
        DxfRecordReader endReader = new DxfRecordReader(source, string.Empty, CadGroupCode.Cad000);
        SeqEndRecord seqEnd = new SeqEndRecord();
        if (acceptReader)
        {
            seqEnd.AcceptReader(endReader);
        }
        else
        {
            seqEnd.ReadWith(endReader);
        }

        context = endReader.GetLastAttribute();
        a.GetSubEntities().Add(seqEnd);
        nextEntity = context;
    }

    private void ReadPropertyAttributes(DwgPropertyObject a)
    {
        // Tracks the last 66 value seen; the SEQEND read at the end depends on it.
        short attributesFollow = 0;
        while (context.Value != StringDecoder.GetString2(312936380))
        {
            if (context.Code == 66)
            {
                // A 66 value other than 1 ends the loop, while a value of 1 is passed over.
                attributesFollow = context.GetShortValue();
                if (attributesFollow != 1)
                {
                    break;
                }

                context = source.GetFirstColor();
            }

            // Each ATTRIB record is read as a TextEntity2 through a new reader, which leaves
            // context at the record after the attribute.
            if (context.Value == DxfEntityType.ATTRIB.ToString())
            {
                DxfRecordReader reader = new DxfRecordReader(source, string.Empty, CadGroupCode.Cad000);
                TextEntity2 attribute = new TextEntity2();
                if (acceptReader)
                {
                    attribute.AcceptReader(reader);
                }
                else
                {
                    attribute.ReadWith(reader);
                }

                context = reader.GetLastAttribute();
                a.GetSubEntities().Add(attribute);
                continue;
            }

            // Extended data codes go to the container. Other records are applied through
            // VisitRecord75, and then the next record is read.
            if ((int)context.Attribute >= 1000 && (int)context.Attribute <= 1071)
            {
                context = a.XdataContainer.ReadXData(source, context);
            }
            else
            {
                VisitRecord75(a);
                context = source.GetFirstColor();
            }
        }

        // SEQEND is read when the last 66 value was nonzero, including a non-1 value that broke
        // the loop. When no 66 record was seen, or its value was 0, nothing more is read and
        // nextEntity keeps the null set by VisitRecord75.
        if (attributesFollow != 0)
        {
            DxfRecordReader endReader = new DxfRecordReader(source, string.Empty, CadGroupCode.Cad000);
            SeqEndRecord seqEnd = new SeqEndRecord();
            if (acceptReader)
            {
                seqEnd.AcceptReader(endReader);
            }
            else
            {
                seqEnd.ReadWith(endReader);
            }

            context = endReader.GetLastAttribute();
            a.GetSubEntities().Add(seqEnd);
            nextEntity = context;
        }
    }

    /// <summary>
    /// Adds consecutive 1 and 3 records as tags and returns the first other record. The context
    /// field is not changed, so callers store the result in nextEntity.
    /// </summary>
    private CadAttribute ReadTags(MetadataBlock a, CadAttribute attribute)
    {
        while (attribute.Attribute == CadGroupCode.Cad001 || attribute.Attribute == CadGroupCode.Cad003)
        {
            a.AddTag(CreateStringProperty(attribute.Attribute, attribute.Value));
            attribute = source.GetFirstColor();
        }

        return attribute;
    }

    private void ReadStyleData(ObjectBase a)
    {
        // Up to three consecutive 70 records fill the secondary, tertiary and hatch styles in that
        // order, and the record after them becomes nextEntity. A 340 record adds one item without
        // reading ahead.
        if (context.Attribute == CadGroupCode.Cad070)
        {
            a.GetSecondaryStyle().SetValue(context);
            context = source.GetFirstColor();
            if (CadGroupCode.Cad070 == context.Attribute)
            {
                a.GetTertiaryStyle().SetValue(context);
                context = source.GetFirstColor();
            }

            if (CadGroupCode.Cad070 == context.Attribute)
            {
                a.GetHatchStyle().SetValue(context);
                context = source.GetFirstColor();
            }

            nextEntity = context;
        }
        else if (context.Attribute == CadGroupCode.Cad340)
        {
            a.GetItems().Add(CreateStringProperty(CadGroupCode.Cad340, context.Value));
        }
    }

    private TextEntity ReadNestedText()
    {
        TextEntity text = new TextEntity();
        // The nested reader is given an empty name and code 0. The record it stops on becomes
        // nextEntity, while context stays at the record that triggered the read.
        DxfRecordReader reader = new DxfRecordReader(source, string.Empty, CadGroupCode.Cad000);
        if (acceptReader)
        {
            text.AcceptReader(reader);
        }
        else
        {
            text.ReadWith(reader);
        }

        nextEntity = reader.GetLastAttribute();
        return text;
    }

    private void ReadNamedValues(NamedValueTable a)
    {
        // Shared dictionary rules: in the gated section a 3 record adds a name, a 350 or 360
        // record adds a string entry, and a record with any other code is ignored.
        if (GetCurrentSection() == StringDecoder.GetString2(312962438) && context.Attribute != CadGroupCode.Cad100)
        {
            if (context.Attribute == CadGroupCode.Cad003)
            {
                a.GetNames().Add(context.GetStringValue());
            }

            if (context.Attribute == CadGroupCode.Cad350 || context.Attribute == CadGroupCode.Cad360)
            {
                StringProperty entry = (StringProperty)ColumnFactory.CreateColumn(context.Attribute);
                entry.SetValue(context);
                a.GetEntries().Add(entry);
            }
        }
    }

    private CadAttribute ReadBinaryChunks(ValueDescriptorBase target, BinaryAttribute data, CadGroupCode chunkCode)
    {
        // The starting record fills the target, and each following record with chunkCode is
        // absorbed into the data. Both context and the returned value end at the first record with
        // another code.
        target.SetValue(context);
        context = source.GetFirstColor();
        for (; context.Attribute == chunkCode; context = source.GetFirstColor())
        {
            data.Data = AppendHexBytes(data.Data, context);
        }

        return context;
    }

    #endregion
}
