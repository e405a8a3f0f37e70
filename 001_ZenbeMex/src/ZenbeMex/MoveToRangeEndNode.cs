/*
 * Marks the end of a move-to range and reports NodeType.MoveToRangeEnd. Visitors are sent to the
 * handler for this node, and the action it returns becomes a bool. The matching start is found by
 * passing the document and this node's c() value to a lookup, whose result is cast to the start
 * type.
 */
using System;
using ZenbeMex.Layout;
using ZenbeMex.Drawing;
using ZenbeMex.Tables;
using ZenbeMex.Lists;
using ZenbeMex.Drawing.Ink;

namespace ZenbeMex
{
    /// <summary>
    /// Represents the end of a move-to range.
    /// </summary>
    internal sealed class MoveToRangeEndNode : XUF
    {
        internal MoveToRangeEndNode(DocumentBase document, int id, pCF key) : base(document, id, key) { }

        internal rUF GetRangeStart()
        {
            return (rUF)sUF.u(Document, this.c());
        }

        public override bool Accept(DocumentVisitor visitor) { return Node.VisitorActionToBool(visitor.ljyspj8l7y7ftwd7s77sevvrbyts6gaciFO(this)); }
        /// <summary>
        /// Type of this node.
        /// </summary>
        public override NodeType NodeType
        {
            get { return NodeType.MoveToRangeEnd; }
        }
    }
}
