/*
 * Places the content found for an include-text path argument into the document, or edits the
 * field's Kr() entries for that path. Each of the three entry points finds the path with
 * GetIncludeTextPath, looks up the matching qCY in Tr() with HE.d, and returns without change when
 * either is missing. DocProcessIncludeText walks the source items in order and attaches an
 * insertion sCF to each node that has attributes before placing it. Content from item 0 can join
 * the field paragraph, while other content is appended to that paragraph's parent.
 */
namespace ZenbeMex.Fields
{
    internal static class IncludeTextProcessor
    {
        internal static void DocProcessIncludeText(OCZ fdIncludeText, Paragraph field)
        {
            string path = GetIncludeTextPath(fdIncludeText.YK());
            if (path == null)
                return;

            qCY entry = HE.d<string, qCY>(fdIncludeText.Tr(), path);
            if (entry == null)
                return;

            KC7 subDoc = entry.m() as KC7;
            if (subDoc == null || subDoc.v() == null)
                return;

            PCY format = ((RCY)subDoc).v();
            // Items other than Paragraph and Body are skipped. itemIdx, passed on to both helpers,
            // decides whether content may join the field paragraph.
            for (int itemIdx = 0; itemIdx < subDoc.v().Count; itemIdx++)
            {
                CompositeNode childNode = subDoc.v()[itemIdx];

                if (childNode is Paragraph)
                    AppendParagraph(field, childNode, format, itemIdx);

                if (childNode is Body)
                    AppendBody(field, childNode, format, itemIdx);
            }
        }

        private static void AppendBody(Paragraph field, CompositeNode body, PCY format, int itemIdx)
        {
            // For each direct child of the body, its own children are marked first. Then either
            // its inline children are moved into field, or the child itself is appended to field's
            // parent.
            foreach (CompositeNode section in body.GetChildNodes(NodeType.Any, false))
            {
                foreach (Node node in section.GetChildNodes(NodeType.Any, false))
                    ReplaceRun(node, format);

                Paragraph paragraph = section as Paragraph;
                // After the first merge field has children, so any later paragraph of the same
                // body goes to the parent instead.
                if (IsEmptyFirstParagraph(field, itemIdx, paragraph))
                {
                    field.x(paragraph.l());

                    foreach (Inline inline in paragraph.GetChildNodes(NodeType.Any, false))
                        field.AppendChild(inline);
                }
                else
                {
                    field.ParentNode.AppendChild(section);
                }
            }
        }

        /// <summary>
        /// True only for a paragraph of item 0 while the field paragraph is still empty.
        /// </summary>
        private static bool IsEmptyFirstParagraph(Paragraph field, int itemIdx, Paragraph paragraph)
        {
            return paragraph != null && !field.HasChildNodes && itemIdx == 0;
        }

        private static void AppendParagraph(Paragraph field, 
            CompositeNode paragraphNode, PCY format, int itemIdx)
        {
            foreach (Node node in paragraphNode.GetChildNodes(NodeType.Any, false))
            {
                // Nodes that ReplaceRun rejects are neither copied nor moved.
                if (ReplaceRun(node, format))
                {
                    // Nodes of item 0 are cloned into field. Each node of a later item gets its
                    // own shallow copy of field, so a later item with three runs yields three new
                    // paragraphs.
                    if (itemIdx == 0)
                    {
                        field.AppendChild(node.Clone(true));
                    }
                    else
                    {
                        Paragraph paragraph = (Paragraph)field.Clone(false);
                        paragraph.AppendChild(node);

                        field.ParentNode.AppendChild(paragraph);
                    }
                }
            }
        }

        private static bool ReplaceRun(Node node, PCY format)
        {
            qCF attributes = GetAttributes(node);
            // Only nodes that are EV carry attributes, so every other node returns false.
            if (attributes == null)
                return false;

            sCF revision = new sCF(ACF.Insertion, format.t(), format.B());
            attributes.p(revision);

            return true;
        }

        internal static void DocDetachIncludeText(OCZ fdField)
        {
            string path = GetIncludeTextPath(fdField.YK());
            if (path == null)
                return;

            qCY rule = HE.d<string, qCY>(fdField.Tr(), path);
            if (rule == null)
                return;

            if (!(rule.m() is aC7))
                return;

            // Reached only when rule.m() is an aC7. The rule is passed to Kr().T with Kr().L() as
            // the first argument, and then fK(true) is called.
            fdField.Kr().T(fdField.Kr().L(), rule);
            fdField.fK(true);
        }

        internal static void DocDeleteCodeIncludeText(OCZ fdField)
        {
            string path = GetIncludeTextPath(fdField.YK());
            if (path == null)
                return;

            qCY rule = HE.d<string, qCY>(fdField.Tr(), path);
            if (rule == null)
                return;

            if (!(rule.m() is aC7))
                return;

            // Only the first entry whose t() equals the path is passed to U. fK(true) is called
            // whether or not an entry matched.
            for (int i = 0; i < fdField.Kr().L(); i++)
            {
                if (fdField.Kr()[i].t() == path)
                {
                    fdField.Kr().U(i);
                    fdField.fK(true);
                    return;
                }
            }
            fdField.fK(true);
        }

        private static string GetIncludeTextPath(bCZ arguments)
        {
            // Advances while I() is true and returns r() for the first argument whose s() equals
            // the key. Returns null when none does.
            while (arguments.I())
            {
                if (arguments.s() == YFP.O(-746562954))
                    return arguments.r();
            }
            return null;
        }

        private static qCF GetAttributes(Node item)
        {
            EV attributeHolder = item as EV;
            if (attributeHolder != null)
                return attributeHolder.EViFt();
            return null;
        }
    }
}
