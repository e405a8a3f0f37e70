namespace GalnoRas.Parser.Legacy.Extractors
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    ///     Allows to handle events occur at a parse time.
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public class StructuredHandler
    {
        private readonly List<StructuredElementProperties> entries;
        private readonly bool isUnlimitedMode;
        /// <summary>
        /// The value is null while events flow. Otherwise it holds the number of open elements
        /// inside the current ignored subtree, and it is always 1 or more while set.
        /// </summary>
        private int? ignoreDepth;
        private int stringLength;


        /// <summary>
        /// Initializes a new instance of the StructuredHandler class.
        /// </summary>
        public StructuredHandler()
        {
            this.entries = new List<StructuredElementProperties>();
            // The text counter is never reset. Reusing one handler for several documents shares
            // the same limit across them.
            this.stringLength = 0;
            // The licence state is read once, when the handler is built. A change in licence state
            // later does not affect an existing handler.
            this.isUnlimitedMode = LicenseStateStore.IsUnlimitedMode();
        }

        /// <summary>
        ///     Gets a current element depth.
        /// </summary>
        /// <value>
        ///     A current element depth.
        /// </value>
        public int Depth
        {
            get
            {
                // Depth counts only the elements currently on the stack. Ignored and empty
                // elements are not included.
                return this.entries.Count;
            }
        }

        /// <summary>
        ///     Gets parent element.
        /// </summary>
        /// <param name="index">An index of parent element. A parent with the <c>index = 1</c> is a direct parent.</param>
        /// <returns>
        ///     The parent element with the specified <c>index</c>. If <c>index = 0</c> then the element itself
        ///     will be returned. If there are no parent element for the specified <c>index</c> the method returns <c>NULL</c>.
        /// </returns>
        public StructuredElementProperties this[int index]
        {
            get
            {
                // Any index outside the stack, including a negative one, gives null rather than
                // throwing. An index equal to Depth is already out of range.
                return index >= 0 && index < this.entries.Count ? this.entries[index] : null;
            }
        }

        /// <summary>
        ///     Indicates an element preview events.
        /// </summary>
        public event StructuredEventHandler<StructuredElementProperties> PreviewElement;

        /// <summary>
        ///     Indicates an element recognition events.
        /// </summary>
        public event StructuredEventHandler<StructuredElementProperties> Element;

        /// <summary>
        ///     Indicates a element close recognition events.
        /// </summary>
        public event StructuredEventHandler<StructuredElementProperties> ElementClosed;

        /// <summary>
        ///     Indicates a text recognition events.
        /// </summary>
        public event StructuredTextEventHandler ElementText;

        /// <summary>
        ///     Indicates a document recognition events.
        /// </summary>
        public event StructuredEventHandler<DocumentProperties> Document;

        /// <summary>
        ///     Indicates a page recognition events.
        /// </summary>
        public event StructuredEventHandler<PageProperties> Page;

        /// <summary>
        ///     Indicates a slide recognition events.
        /// </summary>
        public event StructuredEventHandler<SlideProperties> Slide;

        /// <summary>
        ///     Indicates a paragraph recognition events.
        /// </summary>
        public event StructuredEventHandler<ParagraphProperties> Paragraph;

        /// <summary>
        ///     Indicates a hyperlink recognition events.
        /// </summary>
        public event StructuredEventHandler<HyperlinkProperties> Hyperlink;

        /// <summary>
        ///     Indicates a list recognition events.
        /// </summary>
        public event StructuredEventHandler<ListProperties> List;

        /// <summary>
        ///     Indicates a list item recognition events.
        /// </summary>
        public event StructuredEventHandler<ListItemProperties> ListItem;

        /// <summary>
        ///     Indicates a table recognition events.
        /// </summary>
        public event StructuredEventHandler<TableProperties> Table;

        /// <summary>
        ///     Indicates a row recognition events.
        /// </summary>
        public event StructuredEventHandler<TableRowProperties> TableRow;

        /// <summary>
        ///     Indicates a cell recognition events.
        /// </summary>
        public event StructuredEventHandler<TableCellProperties> TableCell;

        /// <summary>
        ///     Indicates a line break recognition events.
        /// </summary>
        public event StructuredEventHandler<LineBreakProperties> LineBreak;

        /// <summary>
        ///     Indicates a group recognition events.
        /// </summary>
        public event StructuredEventHandler<GroupProperties> Group;

        /// <summary>
        ///     Indicates a section recognition events.
        /// </summary>
        public event StructuredEventHandler<SectionProperties> Section;

        /// <summary>
        ///     Indicates an element recognition begin.
        /// </summary>
        /// <param name="properties">Element information such as text format.</param>
        public void StartElement(StructuredElementProperties properties)
        {
            // Inside an ignored subtree no preview or typed events are raised at all, not even
            // PreviewElement. The element is only counted further down.
            if (!this.ignoreDepth.HasValue)
            {
                this.OnStartingElement(properties);

                // A PreviewElement handler can set SkipElement to drop this element and all its
                // children before any typed event fires.
                if (!properties.SkipElement)
                {
                    this.HandleStartingElement(properties);

                    // This is checked again because a typed handler such as Paragraph or Table can
                    // also set SkipElement. In that case the generic Element event is suppressed
                    // and the subtree is ignored.
                    if (!properties.SkipElement)
                    {
                        this.OnStartElement(properties);
                    }
                }
            }

            // Empty elements get no matching EndElement call, so they must not push an entry or
            // raise the ignore counter. Otherwise the stack and the counter would stay unbalanced.
            if (properties.IsEmptyElement)
            {
                return;
            }

            // Only an element that was neither ignored nor skipped goes on the stack. This keeps
            // Depth and the indexer limited to elements whose events were raised.
            if (!this.ignoreDepth.HasValue && !properties.SkipElement)
            {
                // Index 0 is always the innermost open element, so this[0] is the current element
                // and this[1] is its direct parent.
                this.entries.Insert(0, properties);
            }
            else
            {
                // Entering a subtree that is skipped, or already inside one, counts one level
                // deeper, so every later StartElement and EndElement is matched against this
                // counter instead of the entries stack. A skipped element that is not itself empty
                // starts the counter at 1.
                this.ignoreDepth = (this.ignoreDepth ?? 0) + 1;
            }
        }

        /// <summary>
        ///     Indicates an element recognition end.
        /// </summary>
        public void EndElement()
        {
            // Outside an ignored subtree, ElementClosed is raised before the entry is removed, so
            // handlers still see the closing element as this[0].
            if (!this.ignoreDepth.HasValue)
            {
                this.OnEndElement();

                // An unmatched EndElement on an empty stack is tolerated and removes nothing.
                if (this.entries.Count > 0)
                {
                    this.entries.RemoveAt(0);
                }
            }
            else
            {
                // The end of an element inside an ignored subtree only unwinds the counter. No
                // ElementClosed event is raised and the entries stack is not touched.
                this.ignoreDepth = this.ignoreDepth - 1;

                // At zero the ignored subtree has fully closed, so the counter goes back to null
                // and events for following siblings flow again. For example, a skipped table with
                // one row gives 1 and then 2 on the starts, then 1 and then null on the ends.
                if (this.ignoreDepth == 0)
                {
                    this.ignoreDepth = null;
                }
            }
        }

        /// <summary>
        ///     Allows to process text.
        /// </summary>
        /// <param name="properties">Text information such as text format.</param>
        /// <param name="value">A text to process.</param>
        public void Text(TextProperties properties, string value)
        {
            // Text carries no element of its own, so it does not change Depth or the ignore
            // counter.
            if (this.HandleStartingElementText(value))
            {
                this.OnText(properties, value);
            }
        }

        /// <summary>
        ///     This method is called before the element recognition.
        /// </summary>
        /// <param name="properties">Element information such as text format.</param>
        protected virtual void OnStartingElement(StructuredElementProperties properties)
        {
            // The handler is copied to a local first, so a subscriber that removes itself between
            // the null check and the call cannot cause a NullReferenceException.
            var handler = this.PreviewElement;
            if (handler != null)
            {
                handler(this, new StructuredEventArgs<StructuredElementProperties>(properties));
            }
        }

        /// <summary>
        ///     This method is called when an element is recognized.
        /// </summary>
        /// <param name="properties">Element information such as text format.</param>
        protected virtual void OnStartElement(StructuredElementProperties properties)
        {
            var handler = this.Element;
            if (handler != null)
            {
                handler(this, new StructuredEventArgs<StructuredElementProperties>(properties));
            }
        }

        /// <summary>
        ///     This method is called when a document is recognized.
        /// </summary>
        /// <param name="properties">Document information such as text format.</param>
        protected virtual void OnStartDocument(DocumentProperties properties)
        {
            var handler = this.Document;
            if (handler != null)
            {
                handler(this, new StructuredEventArgs<DocumentProperties>(properties));
            }
        }

        /// <summary>
        ///     This method is called when a page is recognized.
        /// </summary>
        /// <param name="properties">Page information such as text format.</param>
        protected virtual void OnStartPage(PageProperties properties)
        {
            var handler = this.Page;
            if (handler != null)
            {
                handler(this, new StructuredEventArgs<PageProperties>(properties));
            }
        }

        /// <summary>
        ///     This method is called when a slide is recognized.
        /// </summary>
        /// <param name="properties">Slide information such as text format.</param>
        protected virtual void OnStartSlide(SlideProperties properties)
        {
            var handler = this.Slide;
            if (handler != null)
            {
                handler(this, new StructuredEventArgs<SlideProperties>(properties));
            }
        }

        /// <summary>
        ///     This method is called when a paragraph is recognized.
        /// </summary>
        /// <param name="properties">Paragraph information such as text format.</param>
        protected virtual void OnStartParagraph(ParagraphProperties properties)
        {
            var handler = this.Paragraph;
            if (handler != null)
            {
                handler(this, new StructuredEventArgs<ParagraphProperties>(properties));
            }
        }

        /// <summary>
        ///     This method is called when a hyperlink is recognized.
        /// </summary>
        /// <param name="properties">Hyperlink information such as text format.</param>
        protected virtual void OnStartHyperlink(HyperlinkProperties properties)
        {
            var handler = this.Hyperlink;
            if (handler != null)
            {
                handler(this, new StructuredEventArgs<HyperlinkProperties>(properties));
            }
        }

        /// <summary>
        ///     This method is called when a list is recognized.
        /// </summary>
        /// <param name="properties">List information such as text format.</param>
        protected virtual void OnStartList(ListProperties properties)
        {
            var handler = this.List;
            if (handler != null)
            {
                handler(this, new StructuredEventArgs<ListProperties>(properties));
            }
        }

        /// <summary>
        ///     This method is called when a list item is recognized.
        /// </summary>
        /// <param name="properties">List item information such as text format.</param>
        protected virtual void OnStartListItem(ListItemProperties properties)
        {
            var handler = this.ListItem;
            if (handler != null)
            {
                handler(this, new StructuredEventArgs<ListItemProperties>(properties));
            }
        }

        /// <summary>
        ///     This method is called when a table is recognized.
        /// </summary>
        /// <param name="properties">Table information such as text format.</param>
        protected virtual void OnStartTable(TableProperties properties)
        {
            var handler = this.Table;
            if (handler != null)
            {
                handler(this, new StructuredEventArgs<TableProperties>(properties));
            }
        }

        /// <summary>
        ///     This method is called when a row is recognized.
        /// </summary>
        /// <param name="properties">Row information such as text format.</param>
        protected virtual void OnStartTableRow(TableRowProperties properties)
        {
            var handler = this.TableRow;
            if (handler != null)
            {
                handler(this, new StructuredEventArgs<TableRowProperties>(properties));
            }
        }

        /// <summary>
        ///     This method is called when a cell is recognized.
        /// </summary>
        /// <param name="properties">Cell information such as text format.</param>
        protected virtual void OnStartTableCell(TableCellProperties properties)
        {
            var handler = this.TableCell;
            if (handler != null)
            {
                handler(this, new StructuredEventArgs<TableCellProperties>(properties));
            }
        }

        /// <summary>
        ///     This method is called when a line break is recognized.
        /// </summary>
        /// <param name="properties">Line break information such as text format.</param>
        protected virtual void OnLineBreak(LineBreakProperties properties)
        {
            var handler = this.LineBreak;
            if (handler != null)
            {
                handler(this, new StructuredEventArgs<LineBreakProperties>(properties));
            }
        }

        /// <summary>
        ///     This method is called when a group is recognized.
        /// </summary>
        /// <param name="properties">Group information such as text format.</param>
        protected virtual void OnStartGroup(GroupProperties properties)
        {
            var handler = this.Group;
            if (handler != null)
            {
                handler(this, new StructuredEventArgs<GroupProperties>(properties));
            }
        }

        /// <summary>
        ///     This method is called when a section is recognized.
        /// </summary>
        /// <param name="properties">Section information such as text format.</param>
        protected virtual void OnStartSection(SectionProperties properties)
        {
            var handler = this.Section;
            if (handler != null)
            {
                handler(this, new StructuredEventArgs<SectionProperties>(properties));
            }
        }

        /// <summary>
        ///     This method is called when a text is recognized.
        /// </summary>
        /// <param name="properties">Text information such as text format.</param>
        /// <param name="value">The text.</param>
        protected virtual void OnText(TextProperties properties, string value)
        {
            var handler = this.ElementText;
            if (handler != null)
            {
                handler(this, new StructuredTextEventArgs(properties, value));
            }
        }

        /// <summary>
        ///     This method is called when an element is closed.
        /// </summary>
        protected virtual void OnEndElement()
        {
            var handler = this.ElementClosed;
            // The closing element is read from the top of the stack. If the stack is empty, no
            // ElementClosed event is raised.
            var element = this[0];
            if (handler != null && element != null)
            {
                handler(this, new StructuredEventArgs<StructuredElementProperties>(element));
            }
        }

        /// <summary>
        /// Decides whether a text value is forwarded to OnText. In limited mode this also updates
        /// the running character count that the handler keeps for its whole lifetime.
        /// </summary>
        private bool HandleStartingElementText(string text)
        {
            if (this.isUnlimitedMode)
            {
                // In unlimited mode there is no length limit, and text is passed only while
                // outside an ignored subtree.
                return !this.ignoreDepth.HasValue;
            }

            // The length is added before the check, so text that is rejected still counts toward
            // the total. A null value counts as zero characters.
            this.stringLength += (text ?? string.Empty).Length;

            // In limited mode text passes only while the running total stays under 1600
            // characters. For example, after 1000 and then 700 characters the total is 1700, so
            // the second piece is dropped and so is all later text. A lone "\r" is always passed,
            // even once the limit is reached.
            return text == "\r" || this.stringLength < 1600;
        }

        /// <summary>
        /// The dispatch is split across three switches. Each switch falls through to the next one
        /// for element types it does not handle.
        /// </summary>
        private void HandleStartingElement(StructuredElementProperties properties)
        {
            switch (properties.ElementType)
            {
                case StructuredElementType.Document:
                    // The "as" casts give null if the properties object does not match its
                    // ElementType, and the typed event then receives null.
                    this.OnStartDocument(properties as DocumentProperties);
                    break;

                case StructuredElementType.Page:
                    this.OnStartPage(properties as PageProperties);
                    break;

                case StructuredElementType.Slide:
                    this.OnStartSlide(properties as SlideProperties);
                    break;

                default:
                    this.HandleStartingElement2(properties);
                    break;
            }
        }

        private void HandleStartingElement2(StructuredElementProperties properties)
        {
            switch (properties.ElementType)
            {
                case StructuredElementType.Paragraph:
                    this.OnStartParagraph(properties as ParagraphProperties);
                    break;

                case StructuredElementType.Hyperlink:
                    this.OnStartHyperlink(properties as HyperlinkProperties);
                    break;

                case StructuredElementType.List:
                    this.OnStartList(properties as ListProperties);
                    break;

                case StructuredElementType.ListItem:
                    this.OnStartListItem(properties as ListItemProperties);
                    break;

                case StructuredElementType.LineBreak:
                    this.OnLineBreak(properties as LineBreakProperties);
                    break;

                case StructuredElementType.Group:
                    this.OnStartGroup(properties as GroupProperties);
                    break;

                case StructuredElementType.Section:
                    this.OnStartSection(properties as SectionProperties);
                    break;

                default:
                    this.HandleStartingElement3(properties);
                    break;
            }
        }

        private void HandleStartingElement3(StructuredElementProperties properties)
        {
            switch (properties.ElementType)
            {
                case StructuredElementType.Table:
                    this.OnStartTable(properties as TableProperties);
                    break;

                case StructuredElementType.TableRow:
                    this.OnStartTableRow(properties as TableRowProperties);
                    break;

                case StructuredElementType.TableCell:
                    this.OnStartTableCell(properties as TableCellProperties);
                    break;

                default:
                    // Any element type not handled by one of the three switches stops the walk
                    // with NotSupportedException. A new element type needs a case added here.
                    throw new NotSupportedException(ParserLocalizer.StructuredHandlerArgumentException);
            }
        }
    }
}
