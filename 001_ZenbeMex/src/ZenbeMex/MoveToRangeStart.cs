/*
 * A document node of type MoveToRangeStart that passes all constructor arguments to its base and
 * dispatches itself to a visitor.
 */
using ZenbeMex;
using System;

namespace ZenbeMex
{
    internal sealed class MoveToRangeStart : aUF
    {
        internal MoveToRangeStart(DocumentBase doc, int id, string author, string name, DateTime dt, CCF CD) : base(doc, id, author, name, dt, CD)
        {
        }
        public override NodeType NodeType => NodeType.MoveToRangeStart;
        public override bool Accept(DocumentVisitor visitor)
        {
            // Node.VisitorActionToBool turns the visitor's returned action into Accept's bool
            // result.
            return Node.VisitorActionToBool(visitor.ljyspj8l7y7ftwd7s77sevvrbyts6gaciFb(this));
        }
    }
}
