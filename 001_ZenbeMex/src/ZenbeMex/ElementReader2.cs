/*
 * Reads one styles section from the context's token reader and turns its contents into document
 * styles, page settings, font names and note options. ReadSection walks the section's children,
 * handing some to TryReadDirective, some to the private readers below, turning recognized but
 * unsupported ones into MajorFormattingLoss warnings and skipping the rest. Most readers put their
 * results into the styles cache returned by GetStyles. After the section is read, ApplyStyles
 * copies cached entries into the document's style collection or its defaults, and LinkBaseStyles
 * then sets base styles and list style links by matching names between the cache and the
 * collection.
 */
namespace ZenbeMex
{
    internal static class ElementReader2
    {
        /// <summary>
        /// Reads every child of the current section element and then builds document styles from
        /// what was collected.
        /// </summary>
        internal static void ReadSection(DocumentContext3 context)
        {
            TokenReader4 reader = context.GetCurrentToken();
            while (reader.ReadChild(StringTable.Get(1247643667)))
            {
                // Children that TryReadDirective recognizes are fully handled there, so the name
                // checks below only see the remaining children.
                if (TryReadDirective(context, false))
                {
                    continue;
                }
                string name = reader.GetName();
                if (name == StringTable.Get(1247343271))
                {
                    StyleReader.ReadStyle(context, false);
                }
                else if (name == StringTable.Get(1247343243))
                {
                    ReadNoteConfiguration(context);
                }
                else if (name == StringTable.Get(1247606281))
                {
                    ReadArrow(context);
                }
                else if (name == StringTable.Get(1247741248))
                {
                    ReadDashSettings(context);
                }
                else if (name == StringTable.Get(1247209041))
                {
                    ReadGradient(context);
                }
                else if (name == StringTable.Get(1247343199))
                {
                    ReadFonts(context);
                }
                else if (name == StringTable.Get(1247344905))
                {
                    context.GetStyles().Add(ListStyleReader.ReadListStyle(context, StringTable.Get(1247344905), false));
                }
                else if (name == StringTable.Get(1247343217))
                {
                    ReadPageSettings(context);
                }
                else if (name == StringTable.Get(1247343165)
                    || name == StringTable.Get(1247209020)
                    || name == StringTable.Get(1247343111)
                    || name == StringTable.Get(1247612326)
                    || name == StringTable.Get(1247343094)
                    || name == StringTable.Get(1247210820)
                    || name == StringTable.Get(1247210688)
                    || name == StringTable.Get(1247343132))
                {
                    // Each of these eight names adds one MajorFormattingLoss warning with a fixed
                    // message, and the element is not otherwise read.
                    context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, true, StringTable.Get(1247343063));
                }
                else
                {
                    // Unrecognized children are skipped whole, so the loop continues with the next
                    // sibling.
                    reader.Skip();
                }
            }
            // Styles are built only after the whole section has been read, so ApplyStyles and
            // LinkBaseStyles see every cached entry, including lists and parents that appear after
            // the styles that use them.
            context.EndReading(true, false);
            ApplyStyles(context);
        }

        private static void ReadPageSettings(DocumentContext3 context)
        {
            // Every matching child fills and registers its own settings instance.
            TokenReader4 reader = context.GetCurrentToken();
            while (reader.ReadChild(StringTable.Get(1247343217)))
            {
                if (reader.GetName() == StringTable.Get(1247343035))
                {
                    PageSettings settings = new PageSettings();
                    // ApplyPageLayout fills the new instance from the current element before it is
                    // added to the styles cache.
                    SectionImporter.ApplyPageLayout(context, settings);
                    context.GetStyles().AddPageSettings(settings);
                }
                else
                {
                    reader.Skip();
                }
            }
        }

        private static void ReadFonts(DocumentContext3 context)
        {
            // A fresh FontNames replaces any earlier one, so names from a previous fonts element
            // do not carry over into this one.
            context.SetFontNames(new FontNames());
            // Attributes are read while the reader is still on the fonts element, and only then
            // are its children walked.
            ReadFontNameAttributes(context, StringTable.Get(1247343199));
            ReadUnsupportedChildren(context, StringTable.Get(1247343199));
        }

        /// <summary>
        /// Walks the children of the named element; each child with one particular name adds a
        /// MajorFormattingLoss warning with the parent's name as its message, and all other
        /// children are skipped.
        /// </summary>
        private static void ReadUnsupportedChildren(DocumentContext3 context, string elementName)
        {
            TokenReader4 reader = context.GetCurrentToken();
            while (reader.ReadChild(elementName))
            {
                if (reader.GetName() == StringTable.Get(1247343014))
                {
                    context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, true, elementName);
                }
                else
                {
                    reader.Skip();
                }
            }
        }

        /// <summary>
        /// Maps four recognized attributes onto the current FontNames, warns about six more and
        /// reports anything else as unexpected under the fonts element's name, whatever elementName
        /// is.
        /// </summary>
        private static void ReadFontNameAttributes(DocumentContext3 context, string elementName)
        {
            string name;
            TokenReader4 reader = context.GetCurrentToken();
            while (reader.MoveToNextAttribute())
            {
                FontNames fontNames = context.GetFontNames();
                string value = reader.GetValue();
                name = reader.GetName();
                if (name == StringTable.Get(1247342976))
                {
                    fontNames.SetPrimaryName(value);
                }
                else if (name == StringTable.Get(1246993386))
                {
                    fontNames.SetSecondaryName(value);
                }
                else if (name == StringTable.Get(1247210604))
                {
                    fontNames.SetTertiaryName(value);
                }
                else if (name == StringTable.Get(1247342965))
                {
                    fontNames.SetFallbackName(value);
                }
                else if (name == StringTable.Get(1247342913)
                    || name == StringTable.Get(1247342889)
                    || name == StringTable.Get(1247342943)
                    || name == StringTable.Get(1247744118)
                    || name == StringTable.Get(1247753090)
                    || name == StringTable.Get(1247744135))
                {
                    // These warnings pass false where the child-element warnings pass true, and
                    // they carry the element name as their message.
                    context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, false, elementName);
                }
                else
                {
                    context.ReportUnexpectedAttribute(StringTable.Get(1247343199), reader.GetName());
                }
            }
        }

        /// <summary>
        /// Builds an ArrowSettings from the current element's attributes and adds it to the styles
        /// cache; the element's children are not read here.
        /// </summary>
        private static void ReadGradient(DocumentContext3 context)
        {
            TokenReader4 reader = context.GetCurrentToken();
            ArrowSettings gradient = new ArrowSettings();
            while (reader.MoveToNextAttribute())
            {
                // ReadFontAttributes gets first pick of each attribute; when it returns true the
                // attribute is already applied and the name checks are skipped.
                if (DocumentContext3.ReadFontAttributes(reader, gradient))
                {
                    continue;
                }
                string value = reader.GetValue();
                string name = reader.GetName();
                if (name == StringTable.Get(1247103895))
                {
                    gradient.SetStyle(value);
                }
                else if (name == StringTable.Get(1247210667))
                {
                    gradient.SetCenterX(value);
                }
                else if (name == StringTable.Get(1247210658))
                {
                    gradient.SetCenterY(value);
                }
                else if (name == StringTable.Get(1247254475))
                {
                    gradient.SetAngle(value);
                }
                else if (name == StringTable.Get(1247103472))
                {
                    // This attribute is kept on the settings and also raises a warning, so it is
                    // only partly supported.
                    gradient.SetBorder(value);
                    context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, false, StringTable.Get(1247342787));
                }
                else if (name == StringTable.Get(1247342871))
                {
                    gradient.SetStartColor(value);
                }
                else if (name == StringTable.Get(1247342853))
                {
                    gradient.SetEndColor(value);
                }
                else if (name == StringTable.Get(1247342837))
                {
                    gradient.SetStartIntensity(value);
                }
                else if (name == StringTable.Get(1247342815))
                {
                    gradient.SetEndIntensity(value);
                }
                else
                {
                    context.ReportUnexpectedAttribute(StringTable.Get(1247209041), reader.GetName());
                }
            }
            context.GetStyles().Add(gradient, false, false);
        }

        /// <summary>
        /// Handles the current element when its name is one of the directives listed here and
        /// returns true; returns false without reading anything otherwise. The nested flag is
        /// passed on to the readers and chooses the warning message.
        /// </summary>
        internal static bool TryReadDirective(DocumentContext3 context, bool nested)
        {
            string name = context.GetCurrentToken().GetName();
            if (name == StringTable.Get(1247103895))
            {
                StyleReader.ReadStyle(context, nested);
                return true;
            }
            if (name == StringTable.Get(1247614380))
            {
                ListStyleReader.ReadListStyle(context, StringTable.Get(1247614380), nested);
                return true;
            }
            if (name == StringTable.Get(1247342775) || name == StringTable.Get(1247342758))
            {
                FieldCodeConverter.ConvertFractionObject(context, nested);
                return true;
            }
            if (name == StringTable.Get(1247342724))
            {
                FieldCodeConverter.ConvertRadicalObject(context, nested);
                return true;
            }
            if (name == StringTable.Get(1247342741))
            {
                FieldCodeConverter.ConvertDelimiterObject(context, nested);
                return true;
            }
            if (name == StringTable.Get(1247342697)
                || name == StringTable.Get(1247342684)
                || name == StringTable.Get(1247342661))
            {
                // The three unsupported names only add a warning; nested and top-level callers get
                // different messages.
                context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, true, nested ? StringTable.Get(1247342633) : StringTable.Get(1247343063));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds a DashSettings from the current element's attributes, after ReadFontAttributes
        /// has taken its share, and adds it to the styles cache; unknown attributes are reported as
        /// unexpected.
        /// </summary>
        private static void ReadDashSettings(DocumentContext3 context)
        {
            TokenReader4 reader = context.GetCurrentToken();
            DashSettings dash = new DashSettings();
            while (reader.MoveToNextAttribute())
            {
                if (DocumentContext3.ReadFontAttributes(reader, dash))
                {
                    continue;
                }
                string value = reader.GetValue();
                string name = reader.GetName();
                if (name == StringTable.Get(1247103895))
                {
                    dash.SetStyle(value);
                }
                else if (name == StringTable.Get(1247342603))
                {
                    dash.SetDots1(value);
                }
                else if (name == StringTable.Get(1247342599))
                {
                    dash.SetDots2(value);
                }
                else if (name == StringTable.Get(1247344628))
                {
                    dash.SetDots1Length(value);
                }
                else if (name == StringTable.Get(1247344608))
                {
                    dash.SetDots2Length(value);
                }
                else if (name == StringTable.Get(1247782744))
                {
                    dash.SetDistance(value);
                }
                else
                {
                    context.ReportUnexpectedAttribute(StringTable.Get(1247741248), reader.GetName());
                }
            }
            context.GetStyles().Add(dash, false, false);
        }

        private static void ReadArrow(DocumentContext3 context)
        {
            TokenReader4 reader = context.GetCurrentToken();
            ArrowDescriptor arrow = new ArrowDescriptor();
            while (reader.MoveToNextAttribute())
            {
                // Attributes that neither ReadFontAttributes nor the two checks below recognize
                // are passed over with no report.
                if (!DocumentContext3.ReadFontAttributes(reader, arrow))
                {
                    if (reader.GetName() == StringTable.Get(1247208378))
                    {
                        arrow.SetViewBox(reader.GetValue());
                    }
                    else if (reader.GetName() == StringTable.Get(1247024257))
                    {
                        arrow.SetPath(reader.GetValue());
                    }
                }
            }
            context.GetStyles().Add(arrow, false, false);
        }

        /// <summary>
        /// An element without a class attribute, or with an empty one, is left unread: neither its
        /// options nor its children are processed.
        /// </summary>
        private static void ReadNoteConfiguration(DocumentContext3 context)
        {
            string noteClass = context.GetCurrentToken().GetAttribute(StringTable.Get(1247344597), string.Empty);
            if (noteClass == string.Empty)
            {
                return;
            }
            ReadNoteOptions(context, noteClass);
            ReadNoteChildren(context);
        }

        /// <summary>
        /// Children with either of two names add a warning; every other child is skipped.
        /// </summary>
        private static void ReadNoteChildren(DocumentContext3 context)
        {
            TokenReader4 reader = context.GetCurrentToken();
            while (reader.ReadChild(StringTable.Get(1247343243)))
            {
                if (reader.GetName() == StringTable.Get(1247344580) || reader.GetName() == StringTable.Get(1247344541))
                {
                    context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, true, StringTable.Get(1247344501));
                }
                else
                {
                    reader.Skip();
                }
            }
        }

        /// <summary>
        /// Applies the element's attributes to the document's footnote options, or to its endnote
        /// options when the class attribute matches one specific value.
        /// </summary>
        private static void ReadNoteOptions(DocumentContext3 context, string noteClass)
        {
            string name;
            TokenReader4 reader = context.GetCurrentToken();
            NoteOptions options;
            string value;
            bool isEndnote = noteClass == StringTable.Get(1247652317);
            if (!isEndnote)
            {
                options = context.GetDocument().FootnoteOptions;
            }
            else
            {
                options = context.GetDocument().EndnoteOptions;
            }
            // Number style and start number are reset before the attributes are read, so if the
            // element lacks those attributes the options end up with None and 0 rather than
            // earlier values.
            options.NumberStyle = ZenbeMex.NumberStyle.None;
            options.StartNumber = 0;
            // The reader is moved back onto the element so the attribute walk starts from its
            // first attribute after the earlier GetAttribute call.
            reader.MoveToElement();
            while (reader.MoveToNextAttribute())
            {
                value = reader.GetValue();
                name = reader.GetName();
                if (name == StringTable.Get(1247344597))
                {
                    // The class attribute was already used to choose the options object.
                    continue;
                }
                if (name == StringTable.Get(1247344470))
                {
                    ApplyNoteStyle(context, value, isEndnote, false);
                }
                else if (name == StringTable.Get(1247344444))
                {
                    ApplyNoteStyle(context, value, isEndnote, true);
                }
                else if (name == StringTable.Get(1247345023))
                {
                    // The stored start number is one more than the attribute's integer: 0 stores
                    // 1, 4 stores 5.
                    options.StartNumber = reader.GetIntValue() + 1;
                }
                else if (name == StringTable.Get(1247344413))
                {
                    options.SetPosition(DocumentCodeTables.ParseRgr(value));
                }
                else if (name == StringTable.Get(1247744135))
                {
                    options.NumberStyle = ElementFactory.ParseNumberStyle(value);
                }
                else if (name == StringTable.Get(1247344388))
                {
                    // One particular restart value adds a warning, but the value is still parsed
                    // and stored below.
                    if (value == StringTable.Get(1247745525))
                    {
                        context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, StringTable.Get(1247344307));
                    }
                    options.RestartRule = DocumentCodeTables.ParseFootnoteRule(value);
                }
                else if (name == StringTable.Get(1247344330)
                    || name == StringTable.Get(1247744118)
                    || name == StringTable.Get(1247344715)
                    || name == StringTable.Get(1247344740)
                    || name == StringTable.Get(1247344355))
                {
                    context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, false, StringTable.Get(1247344501));
                }
                else
                {
                    context.ReportUnexpectedAttribute(StringTable.Get(1247343243), reader.GetName());
                }
            }
        }

        /// <summary>
        /// Creates a character style for a note reference or note text from a named style in the
        /// cache. A null or empty name, or a name with no cached element, creates nothing.
        /// </summary>
        private static void ApplyNoteStyle(DocumentContext3 context, string styleName, bool isEndnote, bool isText)
        {
            if (!StringHelper.HasValue(styleName))
            {
                return;
            }
            // The identifier comes from the two flags: for example isEndnote true and isText false
            // give EndnoteReference, while both true give EndnoteText.
            ZenbeMex.StyleIdentifier identifier = isEndnote ? ZenbeMex.StyleIdentifier.EndnoteReference : ZenbeMex.StyleIdentifier.FootnoteReference;
            if (isText)
            {
                identifier = isEndnote ? ZenbeMex.StyleIdentifier.EndnoteText : ZenbeMex.StyleIdentifier.FootnoteText;
            }
            // The style name is looked up after DecodeEscapedChars, but the new style takes the
            // cached element's own name.
            ElementBase element = (ElementBase)context.GetStyles()[WordValueConverter.DecodeEscapedChars(styleName), null, false, false];
            if (element != null)
            {
                ZenbeMex.Style style = ZenbeMex.Style.Create(ZenbeMex.StyleType.Character, 0, identifier, element.GetName());
                if (element.GetRunProperties() != null)
                {
                    element.GetRunProperties().CopyTo(style.GetRunProperties());
                }
                context.GetDocument().Styles.AddStyle(style, null);
            }
        }

        /// <summary>
        /// Turns each cached ContextBase2 into a paragraph style, a character style or document
        /// defaults, depending on its family and name.
        /// </summary>
        private static void ApplyStyles(DocumentContext3 context)
        {
            for (int i = 0; i < context.GetStyles().GetCount(); i++)
            {
                ContextBase2 element = context.GetStyles().GetItem(i) as ContextBase2;
                if (element != null)
                {
                    if (element.GetFamily() == StringTable.Get(1247021708))
                    {
                        ApplyParagraphStyle(context, element);
                    }
                    // The two family checks compare against different strings, so each element
                    // yields at most one of the two style kinds.
                    if (NeedsCharacterStyle(context, element))
                    {
                        ApplyCharacterStyle(context, element);
                    }
                }
            }
            // Base styles are linked only after every style has been added, so a parent found
            // later in the cache can still be found by name.
            LinkBaseStyles(context);
        }

        private static bool NeedsCharacterStyle(DocumentContext3 context, ContextBase2 element)
        {
            // True for elements of one family that are unnamed, which feed the document defaults,
            // or whose name is not yet in the document's style collection, so an existing style of
            // that name is not created twice.
            return element.GetFamily() == StringTable.Get(1247207609) && (!StringHelper.HasValue(element.GetName()) || context.GetDocument().Styles.Find(element.GetName(), false) == null);
        }

        private static void ApplyCharacterStyle(DocumentContext3 context, ContextBase2 element)
        {
            // A character style whose name belongs to a cached list is not turned into a document
            // style.
            if (IsListStyle(context, element))
            {
                return;
            }
            ElementBase baseElement = (ElementBase)element;
            PropertyBag4 runProperties = baseElement.GetRunProperties();
            ZenbeMex.StyleCollection styles = context.GetDocument().Styles;
            ZenbeMex.Style style;
            if (StringHelper.HasValue(element.GetName()))
            {
                style = CreateStyle(ZenbeMex.StyleType.Character, element.GetName(), context.GetDocument());
                if (runProperties != null)
                {
                    runProperties.CopyTo(style.GetRunProperties());
                }
                styles.AddStyle(style, null);
                return;
            }
            // An unnamed character element supplies the document's default run and paragraph
            // properties.
            if (runProperties != null)
            {
                runProperties.CopyTo(styles.GetDefaultRunProperties());
            }
            ParagraphFormat3 paragraphProperties = baseElement.GetParagraphProperties();
            if (paragraphProperties != null)
            {
                paragraphProperties.CopyTo(styles.GetDefaultParagraphProperties());
            }
        }

        /// <summary>
        /// Scans the whole styles cache for a list entry whose style names include the element's
        /// name.
        /// </summary>
        private static bool IsListStyle(DocumentContext3 context, ContextBase2 element)
        {
            for (int i = 0; i < context.GetStyles().GetCount(); i++)
            {
                ListSource list = context.GetStyles().GetItem(i) as ListSource;
                if (list != null && ArrayHelper.Contains(list.GetStyleNames(), element.GetName()))
                {
                    return true;
                }
            }
            return false;
        }

        private static ZenbeMex.Style CreateStyle(ZenbeMex.StyleType type, string name, ZenbeMex.Document document)
        {
            ZenbeMex.Style style = ZenbeMex.Style.Create(type);
            // Resolve is given the normalized key, so a source name that matches a built-in style
            // can give the new style that style's identifier.
            BuiltInStyleResolver.Resolve(DocumentCodeTables.NormalizeStyleKey(name), document.Styles, false, false, false, style);
            // The name is set after resolving, so the style keeps the name exactly as it appeared
            // in the source.
            style.SetName(name);
            return style;
        }

        private static void ApplyParagraphStyle(DocumentContext3 context, ContextBase2 element)
        {
            ZenbeMex.Style style;
            ZenbeMex.StyleCollection styles = context.GetDocument().Styles;
            FormatState3 format = (FormatState3)element;
            PropertyBag4 runProperties = format.GetRunProperties();
            ParagraphFormat3 paragraphProperties = format.GetParagraphProperties();
            if (StringHelper.HasValue(element.GetName()))
            {
                style = CreateStyle(ZenbeMex.StyleType.Paragraph, element.GetName(), context.GetDocument());
                // Only the style that resolved to Normal is marked as a quick style.
                if (style.StyleIdentifier == ZenbeMex.StyleIdentifier.Normal)
                {
                    style.IsQuickStyle = true;
                }
                if (runProperties != null)
                {
                    runProperties.CopyTo(style.GetRunProperties());
                    // Attribute 830 is copied along with the rest and then removed from the
                    // style's run properties.
                    style.GetRunProperties().Remove(830);
                }
                if (paragraphProperties != null)
                {
                    paragraphProperties.CopyTo(style.GetParagraphProperties());
                }
                // A position of -1 means none; any other value is written into paragraph attribute
                // 1280 and the style is also recorded in the cache's outline styles.
                if (format.Position() != -1)
                {
                    style.GetParagraphProperties().SetAttr(1280, format.Position());
                    context.GetStyles().GetOutlineStyles().Add(style);
                }
                styles.AddStyle(style, null);
                return;
            }
            // An unnamed paragraph element supplies the document defaults, with attribute 830
            // removed in the same way as for named styles.
            if (runProperties != null)
            {
                runProperties.CopyTo(styles.GetDefaultRunProperties());
                styles.GetDefaultRunProperties().Remove(830);
            }
            if (paragraphProperties != null)
            {
                paragraphProperties.CopyTo(styles.GetDefaultParagraphProperties());
            }
        }

        /// <summary>
        /// First gives each document style, other than the two default styles, the base style named
        /// as its element's parent; then points each list's definition at the style that is the
        /// parent of the list's first style.
        /// </summary>
        private static void LinkBaseStyles(DocumentContext3 context)
        {
            ZenbeMex.StyleCollection styles = context.GetDocument().Styles;
            CacheContext cache = context.GetStyles();
            for (int i = 0; i < styles.Count; i++)
            {
                ZenbeMex.Style style = styles[i];
                if (!IsDefaultStyle(style.StyleIdentifier))
                {
                    ContextBase2 element = cache[style.Name, null, false, false] as ContextBase2;
                    if (element != null)
                    {
                        string parentName = element.GetParentName();
                        // The parent is only used when it exists in the document, has the same
                        // style type and is not the style itself.
                        if (parentName != null && CanBeBaseStyle(styles.Find(parentName, false), style, element))
                        {
                            style.SetBaseIstd(styles.Find(parentName, false).GetIstd());
                        }
                    }
                }
            }
            for (int j = 0; j < cache.GetCount(); j++)
            {
                ListSource list = cache.GetItem(j) as ListSource;
                if (list != null)
                {
                    // Only the first style name of each list is used, so every cached list must
                    // carry at least one name, or the index throws.
                    string styleName = list.GetStyleNames()[0];
                    ContextBase2 listElement = (ContextBase2)cache[styleName, StringTable.Get(1247207609), false, false];
                    if (listElement != null && listElement.GetParentName() != null)
                    {
                        ZenbeMex.Style parentStyle = styles.Find(listElement.GetParentName(), false);
                        if (parentStyle != null)
                        {
                            ListDefinition definition = context.GetDocument().Lists.GetListByListId(list.GetList().ListId).GetDefinition();
                            // A parent that resolved to NoList does not become the list
                            // definition's style.
                            if (parentStyle.StyleIdentifier != ZenbeMex.StyleIdentifier.NoList)
                            {
                                definition.SetStyleIstd(parentStyle.GetIstd());
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Normal and DefaultParagraphFont never receive a base style in LinkBaseStyles.
        /// </summary>
        private static bool IsDefaultStyle(ZenbeMex.StyleIdentifier identifier)
        {
            return identifier == ZenbeMex.StyleIdentifier.Normal || identifier == ZenbeMex.StyleIdentifier.DefaultParagraphFont;
        }

        /// <summary>
        /// Rejects a missing parent, a parent of a different type, such as a character style under
        /// a paragraph style, and an element that names itself as its parent.
        /// </summary>
        private static bool CanBeBaseStyle(ZenbeMex.Style baseStyle, ZenbeMex.Style style, ContextBase2 element)
        {
            return baseStyle != null && baseStyle.Type == style.Type && element.GetName() != element.GetParentName();
        }
    }
}
