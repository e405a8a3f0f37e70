/*
 * Tracks block-, row- and cell-level structured document tags while a document loads, then
 * attaches them to the node tree once loading ends; inline tags go to an xTa that shares the
 * start-node map. j queues a started tag, k gives every queued tag the next node as its start and
 * pushes it on the open stack, and l pops the innermost open tag and records its end node. m then
 * drains the closed tags. For each one it wraps the sibling range between start and end in the
 * tag, inserts range start and end markers around it, or reports data loss through the warning
 * callback.
 */
using ZenbeMex;
using ZenbeMex.Loading;
using ZenbeMex.Markup;
using ZenbeMex.Tables;
using System;
using System.Collections.Generic;

namespace ZenbeMex
{
    internal sealed class KVa
    {
        /// <summary>
        /// Handles inline-level tags and is built over startNodes, so both objects read and write
        /// the same start entries.
        /// </summary>
        private readonly xTa inlineTags;
        private readonly WarningSource warningSource;
        private readonly LoadOptions loadOptions;
        /// <summary>
        /// Tags whose start was seen but whose end was not; l pops the innermost one, so starts and
        /// ends must nest.
        /// </summary>
        private readonly Stack<Ysa> openTags = new Stack<Ysa>();
        /// <summary>
        /// Non-inline tags in the order their ends arrived; m pops them, so a tag closed later is
        /// processed before one closed earlier.
        /// </summary>
        private readonly Stack<Ysa> closedTags = new Stack<Ysa>();
        /// <summary>
        /// Entries exist only for non-inline tags, which are the only ones l pushes on closedTags,
        /// so the indexer lookups in m find them.
        /// </summary>
        private readonly Dictionary<Ysa, Node> startNodes = new Dictionary<Ysa, Node>();
        private readonly Dictionary<Ysa, Node> endNodes = new Dictionary<Ysa, Node>();
        /// <summary>
        /// Started tags still waiting for the first node after their start; k empties the list.
        /// </summary>
        private readonly List<Ysa> pendingTags = new List<Ysa>();
        /// <summary>
        /// Tags whose start was attached at their own end node; only these make m try
        /// PlaceEmptyTag.
        /// </summary>
        private readonly List<Ysa> lateStartedTags = new List<Ysa>();

        internal KVa(LoadOptions aLoadOptions, WarningSource aWarningSource)
        {
            this.loadOptions = aLoadOptions;
            this.warningSource = aWarningSource;
            this.inlineTags = new xTa(this.startNodes);
        }

        /// <summary>
        /// Inline tags go straight to the inline handler; any other tag is queued until k supplies
        /// its start node.
        /// </summary>
        internal void j(StructuredDocumentTag structuredDocumentTag)
        {
            if (structuredDocumentTag.Level == MarkupLevel.Inline)
            {
                this.inlineTags.i(structuredDocumentTag);
                return;
            }
            this.pendingTags.Add((Ysa)structuredDocumentTag);
        }

        internal void k(Node node)
        {
            foreach (Ysa current in this.pendingTags)
            {
                this.PushTag(current, node);
            }
            // Clearing keeps each queued tag from being pushed a second time by a later k or l.
            this.pendingTags.Clear();
        }

        internal void l(StructuredDocumentTag aStructuredDocumentTag, Node node)
        {
            if (aStructuredDocumentTag.Level == MarkupLevel.Inline)
            {
                this.inlineTags.j(aStructuredDocumentTag);
                return;
            }
            // An end with pending tags means its start had no content in between, so pending tags
            // are opened here at the end node and remembered as started late.
            if (this.pendingTags.Count > 0)
            {
                foreach (Ysa current in this.pendingTags)
                {
                    this.lateStartedTags.Add(current);
                }
                this.k(node);
            }
            // Pop throws InvalidOperationException when no tag is open, so each end needs an
            // earlier start that reached k.
            Ysa ysa = this.openTags.Pop();
            // Only non-inline tags get an end node and a place on closedTags, so m never sees
            // inline ones.
            if (ysa.Ysa1RIa() != MarkupLevel.Inline)
            {
                this.closedTags.Push(ysa);
                this.endNodes[ysa] = node;
            }
        }

        /// <summary>
        /// Meant to run after the last l; it empties closedTags and reads both node maps for each
        /// tag.
        /// </summary>
        internal void m()
        {
            while (this.closedTags.Count > 0)
            {
                Ysa ysa = this.closedTags.Pop();
                Node node = this.startNodes[ysa];
                Node node2 = this.endNodes[ysa];
                // PlaceEmptyTag is tried only for a late-started tag whose start and end are the
                // same node, and a true result ends the work for that tag. On false it has pointed
                // both map entries at a paragraph, which s reads, while node and node2 still hold
                // the values read before the call.
                if (node == null || node != node2 || !this.lateStartedTags.Contains(ysa) || !this.PlaceEmptyTag((StructuredDocumentTag)ysa, node))
                {
                    // A null range means start and end never met under a shared parent.
                    List<Node> list = this.s(ysa);
                    if (list == null)
                    {
                        this.Warn(iEb.i(-612421549));
                    }
                    else
                    {
                        CompositeNode nodeParent = list[0].ParentNode;
                        // When the range's parent is the table, row or cell that matches the tag's
                        // level, that container becomes the only node to wrap and its parent
                        // becomes the holder. Example: a row-level tag whose first node sits in a
                        // Row wraps the whole Row, held by the Table.
                        if (nodeParent.NodeType == NodeType.Table && ysa.Ysa1RIa() == MarkupLevel.Block || (nodeParent.NodeType == NodeType.Row && ysa.Ysa1RIa() == MarkupLevel.Row) || (nodeParent.NodeType == NodeType.Cell && ysa.Ysa1RIa() == MarkupLevel.Cell))
                        {
                            list.Clear();
                            list.Add(nodeParent);
                            nodeParent = nodeParent.ParentNode;
                        }
                        else if (nodeParent.NodeType == NodeType.Cell && ysa.Ysa1RIa() == MarkupLevel.Row)
                        {
                            // A row-level tag starting inside a cell is lifted to the cell's row,
                            // and the holder comes from cell.e().
                            Cell cell = (Cell)nodeParent;
                            list.Clear();
                            list.Add(cell.ParentRow);
                            nodeParent = cell.e();
                        }
                        else if (nodeParent.NodeType == NodeType.Row && ysa.Ysa1RIa() == MarkupLevel.Block)
                        {
                            // A block-level tag starting inside a row is lifted to the whole
                            // table, held by the table's parent.
                            Row row = (Row)nodeParent;
                            list.Clear();
                            list.Add(row.ParentTable);
                            nodeParent = row.ParentTable.ParentNode;
                        }
                        // Wrapping needs both checks to pass: the holder against the tag, and the
                        // tag against every listed node.
                        if (nodeParent.r3ka8zscesabkstb24kjjv9sml9wq7pw1RIA((Node)ysa) && KVa.CanHoldAll((CompositeNode)ysa, list))
                        {
                            KVa.WrapNodes((CompositeNode)ysa, list);
                        }
                        else
                        {
                            // Only the end node is raised to its ancestor directly under a Body
                            // before the ka check and the markers.
                            node2 = KVa.GetBodyChild(node2);
                            if (StructuredDocumentTag.ka(node, node2))
                            {
                                KVa.InsertRangeMarkers(ysa, node, node2);
                            }
                            else
                            {
                                this.Warn(iEb.i(-613063404));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns false at the first node that fails the check on aCompositeNode; an empty list
        /// gives true.
        /// </summary>
        private static bool CanHoldAll(CompositeNode aCompositeNode, List<Node> nodes)
        {
            foreach (Node current in nodes)
            {
                if (!aCompositeNode.r3ka8zscesabkstb24kjjv9sml9wq7pw1RIA(current))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns true only when a mapped tag is made inline and inserted into the paragraph found
        /// by Q. Every other path points both map entries at one paragraph and returns false, so
        /// that m wraps that paragraph.
        /// </summary>
        private bool PlaceEmptyTag(StructuredDocumentTag structuredDocumentTag, Node node)
        {
            bool isMapped = structuredDocumentTag.XmlMapping.IsMapped;
            // MswVersion values up to 5 take the Q lookup; higher values look at node.o() instead.
            if ((int)this.loadOptions.MswVersion <= 5)
            {
                Paragraph paragraph = (Paragraph)node.Q(node.Document, NodeType.Paragraph);
                if (paragraph != null && isMapped)
                {
                    structuredDocumentTag.ia(MarkupLevel.Inline);
                    paragraph.InsertAfter(structuredDocumentTag, null);
                    return true;
                }
                if (paragraph == null)
                {
                    paragraph = new Paragraph(node.Document);
                    node.ParentNode.InsertAfter(paragraph, node);
                }
                this.startNodes[structuredDocumentTag] = paragraph;
                this.endNodes[structuredDocumentTag] = paragraph;
            }
            else
            {
                // A mapped tag never reuses a paragraph from node.o() and always gets a new one.
                Paragraph paragraph2 = (!isMapped) ? (node.o() as Paragraph) : null;
                if (paragraph2 == null)
                {
                    paragraph2 = new Paragraph(node.Document);
                    // A new paragraph goes into the first cell of a table from node.o() when that
                    // table has a first row and cell; otherwise it goes right after node.
                    Table table = node.o() as Table;
                    if (table != null && table.FirstRow != null && table.FirstRow.FirstCell != null)
                    {
                        table.FirstRow.FirstCell.InsertAfter(paragraph2, null);
                    }
                    else
                    {
                        node.ParentNode.InsertAfter(paragraph2, node);
                    }
                }
                this.startNodes[structuredDocumentTag] = paragraph2;
                this.endNodes[structuredDocumentTag] = paragraph2;
            }
            return false;
        }

        /// <summary>
        /// Every tag is pushed, so pops in l stay paired with starts, but only non-inline tags get
        /// a start node.
        /// </summary>
        private void PushTag(Ysa aStructuredDocumentTagEnd, Node node)
        {
            this.openTags.Push(aStructuredDocumentTagEnd);
            if (aStructuredDocumentTagEnd.Ysa1RIa() != MarkupLevel.Inline)
            {
                this.startNodes[aStructuredDocumentTagEnd] = node;
            }
        }

        private static void InsertRangeMarkers(Ysa aStructuredDocumentTagEnd, Node startNode, Node endNode)
        {
            // z is called before Id is read, and the end marker carries that id to pair with the
            // start. The start is placed before startNode and the end after endNode.
            DocumentBase document = startNode.Document;
            ((StructuredDocumentTag)aStructuredDocumentTagEnd).z();
            int id = ((StructuredDocumentTag)aStructuredDocumentTagEnd).Id;
            StructuredDocumentTagRangeStart newChild = new StructuredDocumentTagRangeStart(document, (StructuredDocumentTag)aStructuredDocumentTagEnd);
            StructuredDocumentTagRangeEnd newChild2 = new StructuredDocumentTagRangeEnd(document, id);
            startNode.ParentNode.InsertBefore(newChild, startNode);
            endNode.ParentNode.InsertAfter(newChild2, endNode);
        }

        /// <summary>
        /// Walks up to the ancestor whose parent is a Body and returns aNode itself when there is
        /// no Body ancestor. Example: a paragraph in a cell of a table in the body yields the
        /// table.
        /// </summary>
        private static Node GetBodyChild(Node aNode)
        {
            for (Node node = aNode; node.ParentNode != null; node = node.ParentNode)
            {
                if (node.ParentNode.NodeType == NodeType.Body)
                {
                    return node;
                }
            }
            return aNode;
        }

        /// <summary>
        /// Looks up the tag's start and end through sh.a, then builds the sibling range between
        /// them, or returns null when there is none.
        /// </summary>
        internal List<Node> s(Ysa tag)
        {
            Node startNode = sh.a(this.startNodes, tag);
            Node endNode = sh.a(this.endNodes, tag);
            return KVa.GetSiblingRange(startNode, endNode);
        }

        internal xTa t()
        {
            return this.inlineTags;
        }

        /// <summary>
        /// The tag m would process next, or null when closedTags is empty.
        /// </summary>
        internal Ysa u()
        {
            if (this.closedTags.Count <= 0)
            {
                return null;
            }
            return this.closedTags.Peek();
        }

        /// <summary>
        /// End node of the tag on top of closedTags, or null when that stack is empty.
        /// </summary>
        internal Node v()
        {
            if (this.closedTags.Count == 0)
            {
                return null;
            }
            Ysa key = this.closedTags.Peek();
            return this.endNodes[key];
        }

        /// <summary>
        /// True while queued tags still wait for k to give them a start node.
        /// </summary>
        internal bool w()
        {
            return this.pendingTags.Count > 0;
        }

        private static List<Node> GetSiblingRange(Node aStart, Node aEnd)
        {
            int stackDepth = wva.d(aStart);
            int stackDepth2 = wva.d(aEnd);
            // Both nodes are brought to the smaller of the two wva.d values through wva.E, then
            // raised in step until they share a parent.
            int num = Math.Min(stackDepth, stackDepth2);
            aStart = wva.E(aStart, stackDepth - num);
            aEnd = wva.E(aEnd, stackDepth2 - num);
            while (aStart != null && aEnd != null && aStart.ParentNode != aEnd.ParentNode)
            {
                aStart = aStart.ParentNode;
                aEnd = aEnd.ParentNode;
            }
            if (aStart != null && aEnd != null)
            {
                List<Node> list = new List<Node>();
                // The list always ends with aEnd, so equal nodes give one entry. Example: siblings
                // P1, P2, P3 with start P1 and end P3 give [P1, P2, P3].
                while (aStart != null && aStart != aEnd)
                {
                    list.Add(aStart);
                    aStart = aStart.NextSibling;
                }
                list.Add(aEnd);
                return list;
            }
            // Reached when either walk passes the root before a shared parent is found.
            return null;
        }

        /// <summary>
        /// Inserts the tag before the first node, then appends each listed node to it in list
        /// order.
        /// </summary>
        private static void WrapNodes(CompositeNode aCompositeNode, List<Node> aNodeList)
        {
            Node node = aNodeList[0];
            node.ParentNode.InsertBefore(aCompositeNode, node);
            foreach (Node node2 in aNodeList)
            {
                aCompositeNode.AppendChild(node2);
            }
        }

        /// <summary>
        /// Warnings are dropped when no callback is set, and each one is reported as DataLoss from
        /// warningSource.
        /// </summary>
        private void Warn(string aMessage)
        {
            if (this.loadOptions.WarningCallback != null)
            {
                this.loadOptions.WarningCallback.Warning(new WarningInfo(WarningType.DataLoss, this.warningSource, aMessage));
            }
        }
    }
}
