abstract internal class ParagraphFinderBase
    {
        /// <summary>
        /// Receives only paragraph nodes; returning null lets the search move on to the next node.
        /// </summary>
        internal abstract ZenbeMex.Paragraph ProcessParagraph(ZenbeMex.Paragraph p0);
        internal abstract bool HasPendingWork();
        /// <summary>
        /// Initializes a new instance of the ParagraphFinderBase class.
        /// </summary>
        protected ParagraphFinderBase()
        {
        }
        /// <summary>
        /// Finds the paragraph for the given field, falling back to a forward search from the start of its section.
        /// </summary>
        /// <param name="field">Input field.</param>
        /// <returns>Found paragraph or null.</returns>
        protected ZenbeMex.Paragraph FindFieldParagraph(ZenbeMex.Fields.Field field)
        {
            // A null result here falls back to a forward search of the section that holds the
            // field start.
            ZenbeMex.Paragraph paragraph = (field.fewq().cjmg().asud(field.Start, this));
            if (paragraph == null)
            {
                OnSearchFallback();
                ZenbeMex.Node section = field.Start.GetAncestor(ZenbeMex.NodeType.Section);
                paragraph = SearchNode(section, true, true);
            }
            return paragraph;
        }
        /// <summary>
        /// Prepares the finder before a search.
        /// </summary>
        internal void Prepare()
        {
            OnBeforeSearch();
        }
        /// <summary>
        /// Called when preparation is required.
        /// </summary>
        protected virtual void OnBeforeSearch()
        {
        }
        protected virtual void OnSearchFallback()
        {
        }
        /// <summary>
        /// Searches forward or back for the specified paragraph.
        /// </summary>
        /// <param name="node">Node to start searching from.</param>
        /// <param name="forward">Search direction. Forward if true. Backward if false.</param>
        /// <param name="includeStart">Checks the node at the search position first.</param>
        /// <returns>Paragraph.</returns>
        protected ZenbeMex.Paragraph SearchNode(ZenbeMex.Node node, bool forward, bool includeStart)
        {
            FieldFormat2 walker = (forward ^ includeStart) ? (FieldFormat2.dczt(node)) : (FieldFormat2.dczs(node));
            // With includeStart set, the first pass skips the advance call and checks the walker's
            // current node; every later pass advances first, and the loop stops when the advance
            // returns false.
            for (bool first = includeStart; ((first || walker.dczu(((ZenbeMex.Node)(null)), forward, true, true, false, true))); first = false)
            {
                ZenbeMex.Paragraph paragraph = FindParagraph(walker.dczu());
                if (paragraph != null)
                {
                    return paragraph;
                }
            }
            return null;
        }
        internal ZenbeMex.Paragraph FindParagraph(ZenbeMex.Node node)
        {
            // Null and non-paragraph nodes return null, so the walk continues past them without
            // calling ProcessParagraph.
            if (node == null || node.NodeType != ZenbeMex.NodeType.Paragraph)
            {
                return null;
            }
            return ProcessParagraph((ZenbeMex.Paragraph)node);
        }
        /// <summary>
        /// The default matches no paragraph.
        /// </summary>
        internal virtual bool IsMatch(ZenbeMex.Paragraph paragraph)
        {
            return false;
        }
    }
