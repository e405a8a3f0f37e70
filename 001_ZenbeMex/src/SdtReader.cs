/*
 * Reads one structured document tag element from the markup reader held by a DocumentWriter3 and
 * turns it into a StructuredDocumentTag. ReadTag creates the tag, hands it to the writer, then
 * walks the child elements. The content child is routed by markup level in ReadContent, the
 * properties child goes to ReadProperties, and an end-properties child goes to ReadEndProperties.
 * ReadProperties dispatches each property element to a small reader that builds a type object and
 * attaches it through tag.fgty overloads. After the loop the writer is called again with the tag
 * and the reader's current node.
 */
using System;

internal sealed class SdtReader
{
    /// <summary>
    /// Used only by ReadContent for the Row and Cell levels; it is null when the two-argument
    /// constructor is used.
    /// </summary>
    private readonly TableProperties tableProperties;

    private readonly TokenVisitor visitor;

    /// <summary>
    /// Fixed at construction; it selects where the content child is sent and which handler receives
    /// unrecognized children in ReadTag.
    /// </summary>
    private readonly ZenbeMex.Markup.MarkupLevel markupLevel;

    internal SdtReader(TokenVisitor visitor, ZenbeMex.Markup.MarkupLevel markupLevel)
        : this(visitor, markupLevel, null)
    {
    }

    internal SdtReader(TokenVisitor visitor, ZenbeMex.Markup.MarkupLevel markupLevel, TableProperties tableProperties)
    {
        this.visitor = visitor;
        this.markupLevel = markupLevel;
        this.tableProperties = tableProperties;
    }

    internal void ReadTag(DocumentWriter3 writer)
    {
        // The tag is built before any child is read, so the property readers fill it in place;
        // akhs supplies its first constructor argument.
        ZenbeMex.Markup.StructuredDocumentTag tag = new ZenbeMex.Markup.StructuredDocumentTag(writer.akhs(), markupLevel);
        // dzap is called twice with this tag: here before reading, and again after the loop
        // together with the reader's current node.
        writer.dzap(tag);
        // A node returned by dzbm is applied to the new tag; ApplyNode ignores any node that is
        // neither a BorderDescriptor nor a CopyableNode.
        if (writer.dzbm() != null)
        {
            ApplyNode(tag, writer.dzbm());
        }

        ReaderBase2 reader = writer.akhr();
        // Each pass handles one child of the element named by this key; bcub decides when the loop
        // ends.
        while (reader.bcub(StringTable2.Lookup(-2076404147)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076405816))
            {
                ReadContent(writer);
                // When IsEmptyElement is true after the content is read, the reader's current node
                // moves to dzba only if dzba is not a structured-tag node and either there is no
                // current node, or both share an enclosing node and dzba sits later. Example: dzba
                // at child index 4 with the current node at 2 moves the reader to dzba; a current
                // node at 6 stays.
                if (reader.IsEmptyElement() && !NodeUtils.IsStructuredTagNode(writer.dzba()) && (reader.GetCurrentNode() == null || (NodeUtils.HaveSameEnclosingNode(writer.dzba(), reader.GetCurrentNode()) && NodeUtils.GetChildIndex(writer.dzba()) > NodeUtils.GetChildIndex(reader.GetCurrentNode()))))
                {
                    reader.SetCurrentNode(writer.dzba());
                }
            }
            else if (name == StringTable2.Lookup(-2076405761))
            {
                ReadProperties(writer, tag);
            }
            else if (name == StringTable2.Lookup(-2076405781))
            {
                ReadEndProperties(writer, tag, reader);
            }
            else if (markupLevel == ZenbeMex.Markup.MarkupLevel.Block)
            {
                BlockWriterFactory.azpy().ceas(writer);
            }
            else if (markupLevel == ZenbeMex.Markup.MarkupLevel.Inline)
            {
                visitor.duhm(writer);
            }
        }

        writer.dzap(tag, reader.GetCurrentNode());
    }

    /// <summary>
    /// Only one child name is processed, with tag.fguu() as its target; every other child is passed
    /// over with SkipToEnd so the loop keeps advancing.
    /// </summary>
    private static void ReadEndProperties(DocumentWriter3 writer, ZenbeMex.Markup.StructuredDocumentTag tag, ReaderBase2 reader)
    {
        while (reader.bcub(StringTable2.Lookup(-2076405781)))
        {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076316807))
            {
                BlockWriterFactory.azpu().adzz(writer, tag.fguu());
            }
            else
            {
                reader.SkipToEnd();
            }
        }
    }

    private static void ReadProperties(DocumentWriter3 writer, ZenbeMex.Markup.StructuredDocumentTag tag)
    {
        ReaderBase2 reader = writer.akhr();
        ParseState3 state = writer.dzbj();
        while (reader.bcub(StringTable2.Lookup(-2076405761)))
        {
            // Matched by namespace as well as local name, with the namespace URI chosen in its
            // strict or transitional form from state.evfx(). This test stands outside the else-if
            // chain below, which then runs on the reader's local name after ReadCheckbox returns.
            if (reader.GetNamespaceUri() == NamespaceRegistry.LookupNamespace(OpenXmlPartKind.W14Markup, state.evfx() == CompatMode.Strict) && reader.GetLocalName() == StringTable2.Lookup(-2076940116))
            {
                CheckboxSdt checkbox = new CheckboxSdt();
                state.evfw(true);
                tag.fgty(checkbox);
                ReadCheckbox(writer, checkbox);
            }

            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076405788))
            {
                // Title is left unchanged when the element gives no value string.
                if (reader.ReadValueString() != null)
                {
                    tag.Title = reader.ReadValueString();
                }
            }
            else if (name == StringTable2.Lookup(-2076406256))
            {
                tag.fgty(new laf());
            }
            else if (name == StringTable2.Lookup(-2076406177))
            {
                tag.fgty(new qdf());
            }
            else if (name == StringTable2.Lookup(-2076406200))
            {
                // The list collection receives the tag through fgsq before ReadListItems adds its
                // items; the drop-down branch follows the same order.
                mnz comboBox = new mnz();
                tag.fgty(comboBox);
                comboBox.GetListItems().fgsq(tag);
                ReadListItems(writer, comboBox);
            }
            else if (name == StringTable2.Lookup(-2076406124))
            {
                ReadDataBinding(writer, tag, reader.GetNamespaceUri());
            }
            else if (name == StringTable2.Lookup(-2076983762))
            {
                ReadDate(writer, tag);
            }
            else if (name == StringTable2.Lookup(-2076406086))
            {
                // Both building-block branches share ReadBuildingBlock, which loops on whatever
                // element name the reader is on, so each reads its own element.
                NamedResourceBase gallery = new BuildingBlockGalleryTag();
                tag.fgty(gallery);
                ReadBuildingBlock(writer, gallery);
            }
            else if (name == StringTable2.Lookup(-2076406107))
            {
                NamedResourceBase buildingBlock = new baq();
                tag.fgty(buildingBlock);
                ReadBuildingBlock(writer, buildingBlock);
            }
            else if (name == StringTable2.Lookup(-2076406267))
            {
                DropDownSdt dropDown = new DropDownSdt();
                tag.fgty(dropDown);
                dropDown.GetListItems().fgsq(tag);
                ReadListItems(writer, dropDown);
            }
            else if (name == StringTable2.Lookup(-2076406151))
            {
                tag.fgty(new EquationControl());
            }
            else if (name == StringTable2.Lookup(-2076354928))
            {
                tag.fgty(new svl());
            }
            else if (name == StringTable2.Lookup(-2076903949))
            {
                tag.fgty(reader.ReadIntValue());
            }
            else if (name == StringTable2.Lookup(-2076358316))
            {
                tag.fgua(reader.ReadIntValue());
            }
            else if (name == StringTable2.Lookup(-2076406104))
            {
                ReadLock(reader, tag);
            }
            else if (name == StringTable2.Lookup(-2076323789))
            {
                tag.fgty(new PictureControlType());
            }
            else if (name == StringTable2.Lookup(-2076984217))
            {
                ReadPlaceholder(writer, tag);
            }
            else if (name == StringTable2.Lookup(-2076406166))
            {
                ReadText(writer, tag, true);
            }
            else if (name == StringTable2.Lookup(-2076316807))
            {
                // Same element key as in ReadEndProperties, but the target here is tag.fgut(), so
                // the two places fill different objects.
                BlockWriterFactory.azpu().adzz(writer, tag.fgut());
            }
            else if (name == StringTable2.Lookup(-2076406021))
            {
                tag.IsShowingPlaceholderText = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076406117))
            {
                tag.fgug(reader.ReadIntValue());
            }
            else if (name == StringTable2.Lookup(-2076971213))
            {
                // An invalid value leaves Tag as it was rather than overwriting it.
                string value = reader.ReadValueString();
                if (StringHelper.IsValid(value))
                {
                    tag.Tag = value;
                }
            }
            else if (name == StringTable2.Lookup(-2076406033))
            {
                tag.IsTemporary = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076721033))
            {
                ReadText(writer, tag, false);
            }
            else if (name == StringTable2.Lookup(-2076409569))
            {
                ReadRepeatingSection(writer, tag);
            }
            else if (name == StringTable2.Lookup(-2076409600))
            {
                // evfw(true) on the parse state is set by this branch and by the checkbox,
                // appearance, both web-extension and entity-picker branches, as well as inside
                // ReadColor, ReadRepeatingSection and, for the W15 namespace only,
                // ReadDataBinding.
                state.evfw(true);
                tag.fgty(new etm());
            }
            else if (name == StringTable2.Lookup(-2076904382))
            {
                ReadColor(writer, tag);
            }
            else if (name == StringTable2.Lookup(-2076406060))
            {
                state.evfw(true);
                tag.fgty(EnumStringConverter.ParseSdtAppearance(reader.ReadValueString()));
            }
            else if (name == StringTable2.Lookup(-2076409555))
            {
                state.evfw(true);
                // The origin is set only when the toggle reads true; false leaves the tag as it
                // was, though the parse-state flag above is set either way.
                if (reader.ReadToggle())
                {
                    tag.fgty(ExtensionOrigin.CreatedByWebExtension);
                }
            }
            else if (name == StringTable2.Lookup(-2076409525))
            {
                state.evfw(true);
                if (reader.ReadToggle())
                {
                    tag.fgty(ExtensionOrigin.LinkedToWebExtension);
                }
            }
            else if (name == StringTable2.Lookup(-2076406230))
            {
                state.evfw(true);
                tag.fgty(new EntityPickerField());
            }
            else
            {
                reader.SkipToEnd();
            }
        }

        // A tag with no type-setting property element falls back to tbg(true), the same rich-text
        // flag that ReadText receives from its first caller.
        if (tag.SdtType == ZenbeMex.Markup.SdtType.None)
        {
            tag.fgty(new tbg(true));
        }

        // When fgun() holds and the mapping is not fgxg, the predicate in the last XPath step is
        // removed and a DataLoss warning with source Docx is recorded. A path with no predicate in
        // its last step returns null and raises no warning.
        if (tag.fgun() && !tag.XmlMapping.fgxg())
        {
            string fixedXPath = RemoveLastPredicate(tag.XmlMapping.XPath);
            if (fixedXPath != null)
            {
                tag.XmlMapping.fgxa(fixedXPath);
                tag.Document.fcxp(ZenbeMex.WarningType.DataLoss, ZenbeMex.WarningSource.Docx, StringTable2.Lookup(-2076409486));
            }
        }

        ZenbeMex.Markup.XmlMapping mapping = tag.XmlMapping;
        // Outside RichText tags, and unless fgxg holds, a valid fgxi value is cleared through
        // fgxh(null), the setter that ReadDataBinding uses to store the last-value attribute.
        if (tag.SdtType != ZenbeMex.Markup.SdtType.RichText && !mapping.fgxg() && StringHelper.IsValid(mapping.fgxi()))
        {
            mapping.fgxh(null);
        }
    }

    private static void ReadColor(DocumentWriter3 writer, ZenbeMex.Markup.StructuredDocumentTag tag)
    {
        // The HasAttributes loop steps over the element's attributes. One recognized attribute is
        // parsed into a color; the other three go as raw strings to string overloads of fgtz, fgua
        // and fgug.
        writer.dzbj().evfw(true);
        ReaderBase2 reader = writer.akhr();
        while (reader.HasAttributes())
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076800189))
            {
                tag.fgty(ValueConverter8.ParseColor(reader.GetValue()));
            }
            else if (name == StringTable2.Lookup(-2077014560))
            {
                tag.fgtz(reader.GetValue());
            }
            else if (name == StringTable2.Lookup(-2077015017))
            {
                tag.fgua(reader.GetValue());
            }
            else if (name == StringTable2.Lookup(-2077015034))
            {
                tag.fgug(reader.GetValue());
            }
        }
    }

    private static void ReadRepeatingSection(DocumentWriter3 writer, ZenbeMex.Markup.StructuredDocumentTag tag)
    {
        writer.dzbj().evfw(true);
        ReaderBase2 reader = writer.akhr();
        // The section is attached only after the loop, so an element with no recognized children
        // still gives the tag an empty lwu.
        lwu section = new lwu();
        while (reader.bcub(StringTable2.Lookup(-2076409569)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076409439))
            {
                // ctdm takes a string for one child and a bool for the other; each call overwrites
                // only what that overload sets.
                section.ctdm(reader.ReadValueString());
            }
            else if (name == StringTable2.Lookup(-2076409386))
            {
                section.ctdm(reader.ReadToggle());
            }
            else
            {
                reader.SkipToEnd();
            }
        }

        tag.fgty(section);
    }

    private static void ReadLock(ReaderBase2 reader, ZenbeMex.Markup.StructuredDocumentTag tag)
    {
        // Lock mapping: SdtLocked locks the control only, ContentLocked the contents only, and
        // SdtContentLocked both; any other kind clears both flags.
        SdtContentKind kind = EnumStringConverter.ParseSdtContentKind(reader.ReadValueString());
        tag.LockContentControl = kind == SdtContentKind.SdtLocked || kind == SdtContentKind.SdtContentLocked;
        tag.LockContents = kind == SdtContentKind.ContentLocked || kind == SdtContentKind.SdtContentLocked;
    }

    private void ReadContent(DocumentWriter3 writer)
    {
        // Row and Cell forward tableProperties, which is null if the two-argument constructor was
        // used; any level not listed throws InvalidOperationException.
        switch (markupLevel)
        {
            case ZenbeMex.Markup.MarkupLevel.Inline:
                visitor.duhl(writer);
                break;
            case ZenbeMex.Markup.MarkupLevel.Block:
                BlockWriterFactory.azpy().cear(writer);
                break;
            case ZenbeMex.Markup.MarkupLevel.Row:
                FieldHandler2.ezsn(writer, tableProperties);
                break;
            case ZenbeMex.Markup.MarkupLevel.Cell:
                ElementDispatcher.ProcessNodeLoop(writer, tableProperties);
                break;
            default:
                throw new InvalidOperationException(StringTable2.Lookup(-2076713223));
        }
    }

    private static void ReadCheckbox(DocumentWriter3 writer, CheckboxSdt checkbox)
    {
        ReaderBase2 reader = writer.akhr();
        while (reader.bcub(StringTable2.Lookup(-2076940116)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076940067))
            {
                // Any nonzero integer counts as checked.
                checkbox.SetChecked(reader.ReadIntValue() != 0);
            }
            else if (name == StringTable2.Lookup(-2076409366) || name == StringTable2.Lookup(-2076409825))
            {
                // The font attribute is read before ReadValueString, and the local name is tested
                // again afterwards to choose the primary or secondary state. This relies on the
                // reader still being on the same element.
                string font = reader.GetAttribute(StringTable2.Lookup(-2076873786), StringTable2.Lookup(-2076888933));
                string charCode = reader.ReadValueString();
                if (reader.GetLocalName() == StringTable2.Lookup(-2076409366))
                {
                    // An unparsable char code falls back to aote.aotk() for the primary symbol and
                    // to aotf.aotk() for the secondary one.
                    checkbox.SetPrimaryState(new CheckboxSymbol(font, ParseCharCode(charCode, CheckboxSymbol.aote.aotk())));
                }
                else
                {
                    checkbox.SetSecondaryState(new CheckboxSymbol(font, ParseCharCode(charCode, CheckboxSymbol.aotf.aotk())));
                }
            }
            else
            {
                reader.SkipToEnd();
            }
        }
    }

    private static int ParseCharCode(string value, int defaultValue)
    {
        // dxhm reports failure as int.MinValue, which becomes defaultValue; every other result,
        // zero and negatives included, is returned unchanged.
        int code = NumberFormatter3.dxhm(value);
        if (code == int.MinValue)
        {
            return defaultValue;
        }

        return code;
    }

    private static void ReadListItems(DocumentWriter3 writer, ListItemContainer container)
    {
        ReaderBase2 reader = writer.akhr();
        // Stays empty when the selected-value attribute is absent.
        string selectedValue = string.Empty;
        while (reader.HasAttributes())
        {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076409854))
            {
                selectedValue = reader.GetValue();
            }
        }

        // The attribute loop leaves the reader on an attribute, so MoveToElement returns to the
        // element before its local name and children are read.
        reader.MoveToElement();
        string elementName = reader.GetLocalName();
        while (reader.bcub(elementName))
        {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076409806))
            {
                ReadListItem(writer, container);
            }
            else
            {
                reader.SkipToEnd();
            }
        }

        // fgsp receives the selected value even when it is empty; matching it to an item happens
        // only for a valid value.
        container.GetListItems().fgsp(selectedValue);
        if (StringHelper.IsValid(selectedValue))
        {
            SelectItemByValue(selectedValue, container.GetListItems());
        }
    }

    private static void SelectItemByValue(string value, ZenbeMex.Markup.SdtListItemCollection items)
    {
        // fgsq(string) yields an index, and a negative result skips the second call. Example: a
        // value equal to the third item's value gives 2, and items[2] is passed to the item
        // overload of fgsq.
        int index = items.fgsq(value);
        if (index >= 0)
        {
            items.fgsq(items[index]);
        }
    }

    private static void ReadListItem(DocumentWriter3 writer, ListItemContainer container)
    {
        ReaderBase2 reader = writer.akhr();
        string displayText = string.Empty;
        string value = string.Empty;
        while (reader.HasAttributes())
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076770705))
            {
                displayText = reader.GetValue();
            }
            else if (name == StringTable2.Lookup(-2076847359))
            {
                value = reader.GetValue();
            }
        }

        ZenbeMex.Markup.SdtListItem item;
        // Without a valid value, the item is built with the parameterless constructor and only its
        // display text is set through fgsk; otherwise both strings go to the two-argument
        // constructor.
        if (!StringHelper.IsValid(value))
        {
            item = new ZenbeMex.Markup.SdtListItem();
            item.fgsk(displayText);
        }
        else
        {
            item = new ZenbeMex.Markup.SdtListItem(displayText, value);
        }

        container.GetListItems().Add(item);
    }

    private static void ReadDataBinding(DocumentWriter3 writer, ZenbeMex.Markup.StructuredDocumentTag tag, string namespaceUri)
    {
        ReaderBase2 reader = writer.akhr();
        ParseState3 state = writer.dzbj();
        string prefixMappings = string.Empty;
        string storeItemId = string.Empty;
        string xpath = string.Empty;
        string lastValue = string.Empty;
        while (reader.HasAttributes())
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076409821))
            {
                prefixMappings = reader.GetValue();
            }
            else if (name == StringTable2.Lookup(-2076409770))
            {
                storeItemId = reader.GetValue();
            }
            else if (name == StringTable2.Lookup(-2076409788))
            {
                xpath = reader.GetValue();
            }
            else if (name == StringTable2.Lookup(-2076409744))
            {
                lastValue = reader.GetValue();
            }
        }

        // A binding read from the W15 namespace, in strict or transitional form per evfx(), sets
        // the parse-state flag.
        if (namespaceUri == NamespaceRegistry.LookupNamespace(OpenXmlPartKind.W15Markup, state.evfx() == CompatMode.Strict))
        {
            state.evfw(true);
        }

        // The mapping is set only when an XPath is present, so a store item ID without one is
        // dropped; invalid prefix mappings are passed as empty.
        if (StringHelper.IsValid(xpath))
        {
            tag.XmlMapping.fgxa(storeItemId, xpath, StringHelper.IsValid(prefixMappings) ? prefixMappings : string.Empty);
        }

        if (StringHelper.IsValid(lastValue))
        {
            tag.XmlMapping.fgxh(lastValue);
        }
    }

    private static void ReadDate(DocumentWriter3 writer, ZenbeMex.Markup.StructuredDocumentTag tag)
    {
        ReaderBase2 reader = writer.akhr();
        // The date object is attached before any attribute is read, so even a date element with no
        // children leaves a date-typed tag.
        SdtDateProperties date = new SdtDateProperties();
        tag.fgty(date);
        while (reader.HasAttributes())
        {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076409704))
            {
                date.FullDate(NumberFormatter3.dxgm(reader.GetValue()));
            }
        }

        // As in ReadListItems, this returns from the attributes to the element before walking its
        // children.
        reader.MoveToElement();
        string elementName = reader.GetLocalName();
        while (reader.bcub(elementName))
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076409719))
            {
                date.CalendarType(EnumStringConverter.ParseSdtCalendarType(reader.ReadValueString()));
            }
            else if (name == StringTable2.Lookup(-2076409670))
            {
                date.DateFormat(reader.ReadValueString());
            }
            else if (name == StringTable2.Lookup(-2076409687))
            {
                string locale = reader.ReadValueString();
                // An invalid locale string leaves LocaleId untouched; a valid one is converted
                // through IdentifierLookup.GetPrimaryCode.
                if (StringHelper.IsValid(locale))
                {
                    date.LocaleId(IdentifierLookup.GetPrimaryCode(locale));
                }
            }
            else if (name == StringTable2.Lookup(-2076409689))
            {
                date.StorageFormat(EnumStringConverter.ParseSdtDateStorageFormat(reader.ReadValueString()));
            }
            else
            {
                reader.SkipToEnd();
            }
        }

        // Runs after all the setters above, so the flag ends up false whatever they did to it.
        date.IsChanged(false);
    }

    private static void ReadBuildingBlock(DocumentWriter3 writer, NamedResourceBase resource)
    {
        ReaderBase2 reader = writer.akhr();
        // The loop ends on the element the reader is currently on, which lets the gallery branch
        // and the other building-block branch share this reader.
        string elementName = reader.GetLocalName();
        while (reader.bcub(elementName))
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076409649))
            {
                resource.SetTitle(reader.ReadValueString());
            }
            else if (name == StringTable2.Lookup(-2076409615))
            {
                resource.SetAlias(reader.ReadValueString());
            }
            else if (name == StringTable2.Lookup(-2076409628))
            {
                resource.SetIsLocked(reader.ReadToggle());
            }
            else
            {
                reader.SkipToEnd();
            }
        }
    }

    private static void ReadPlaceholder(DocumentWriter3 writer, ZenbeMex.Markup.StructuredDocumentTag tag)
    {
        ReaderBase2 reader = writer.akhr();
        while (reader.bcub(StringTable2.Lookup(-2076984217)))
        {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076404508))
            {
                // Only this child's value is taken, through the string overload of fgty; other
                // children are skipped.
                tag.fgty(reader.ReadValueString());
            }
            else
            {
                reader.SkipToEnd();
            }
        }
    }

    private static void ReadText(DocumentWriter3 writer, ZenbeMex.Markup.StructuredDocumentTag tag, bool isRichText)
    {
        // isRichText is true from one ReadProperties branch and false from the other.
        tbg text = new tbg(isRichText);
        tag.fgty(text);
        ReaderBase2 reader = writer.akhr();
        while (reader.HasAttributes())
        {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076409080))
            {
                // Reads one boolean attribute into the text object; other attributes are passed
                // over.
                text.ecsp(reader.ValueBool());
            }
        }
    }

    private static void ApplyNode(ZenbeMex.Markup.StructuredDocumentTag tag, DocumentNode2 node)
    {
        // A BorderDescriptor's erft() value goes to boso when erfu() is Bottom and to bosn
        // otherwise, and the method returns without testing for CopyableNode.
        BorderDescriptor border = node as BorderDescriptor;
        if (border != null)
        {
            if (border.erfu() == BorderType2.Bottom)
            {
                ((IHeaderFooterPair)tag).boso(border.erft());
                return;
            }

            ((IHeaderFooterPair)tag).bosn(border.erft());
            return;
        }

        CopyableNode copyable = node as CopyableNode;
        if (copyable != null)
        {
            // Insertion and Deletion pass a shallow copy to ddoh and ddoi respectively; other
            // kinds do nothing.
            switch (copyable.GetSource())
            {
                case ChangeKind.Insertion:
                    ((IHeaderFooterLinks)tag).ddoh(copyable.ShallowCopy());
                    break;
                case ChangeKind.Deletion:
                    ((IHeaderFooterLinks)tag).ddoi(copyable.ShallowCopy());
                    break;
            }
        }
    }

    private static string RemoveLastPredicate(string xpath)
    {
        // The search starts just after the last '/', or at 0 when there is no '/', because
        // LastIndexOf then returns -1. Example: in "/r[1]/item[3]" the last '/' is at 5, '[' at 10
        // and ']' at 12, and Remove(10, 3) gives "/r[1]/item".
        int start = xpath.LastIndexOf('/');
        start = xpath.IndexOf('[', start + 1);
        // Returns null when the last step has no '[' or no closing ']'; ReadProperties treats null
        // as nothing to change.
        if (start == -1)
        {
            return null;
        }

        int end = xpath.IndexOf(']', start + 1);
        if (end == -1)
        {
            return null;
        }

        return xpath.Remove(start, end - start + 1);
    }
}
