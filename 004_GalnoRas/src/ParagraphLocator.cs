/// <summary>
/// Finds the outermost body paragraph that starts on a given page, using a LayoutCollector built
/// over the document of the given WordProcessingContent. FindTopLevelParagraph scans all paragraphs
/// through the collector and ranks them by the ancestor count from GetDepth. Dispose detaches the
/// document from the collector, so lookups belong before it.
/// </summary>
internal sealed class ParagraphLocator:System.IDisposable
    {
        
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly ZenbeMex.Layout.LayoutCollector layoutCollector;
        
        public ParagraphLocator(GalnoRas.Watermark.Contents.WordProcessing.WordProcessingContent content)
        {
            layoutCollector = new ZenbeMex.Layout.LayoutCollector(content.GetDocument());
        }

        public void Dispose()
        {
            ReleaseDocument(true);
            System.GC.SuppressFinalize(this);
        }
        
        public ZenbeMex.Paragraph FindTopLevelParagraph(int pageIndex)
        {
            ZenbeMex.Paragraph best = null;
            int bestDepth = int.MaxValue;
            foreach (ZenbeMex.Paragraph paragraph in layoutCollector.Document.GetChildNodes(ZenbeMex.NodeType.Paragraph, true))
            {
                // Only paragraphs with a Body ancestor that start on pageIndex are considered.
                if (paragraph.GetAncestor(ZenbeMex.NodeType.Body) == null || layoutCollector.GetStartPageIndex(paragraph) != pageIndex) continue;
                // A paragraph directly under a Body is returned at once. Otherwise the shallowest
                // paragraph wins, ties keep the first found, and null means nothing matched.
                if (paragraph.ParentNode is ZenbeMex.Body)
                {
                    return paragraph;
                }
                
                int depth = GetDepth(paragraph);
                if (depth < bestDepth)
                {
                    best = paragraph;
                    bestDepth = depth;
                }
            }
            
            return best;
        }

        protected void ReleaseDocument(bool disposing)
        {
            if (disposing)
            {
                layoutCollector.Document = null;
            }
        }
        
        private static int GetDepth(ZenbeMex.Node node)
        {
            return GetDepth(node, 0);
        }

        /// <summary>
        /// Counts parent links up to the root: for node→A→B with B parentless, the result is 2.
        /// </summary>
        private static int GetDepth(ZenbeMex.Node node, int depth)
        {
            if (node.ParentNode == null)
            {
                return depth;
            }

            return GetDepth(node.ParentNode, depth + 1);
        }
        
    }
