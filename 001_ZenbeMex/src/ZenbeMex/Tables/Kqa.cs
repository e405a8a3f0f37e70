/*
 * Base for table nodes that pass themselves to a visitor and read layout data from the wrapped
 * node. The position is computed once, from the node's location plus two vertical offsets, and
 * then cached.
 */
using System.Collections.Generic;
using System.Drawing;

namespace ZenbeMex.Tables
{
    internal abstract class Kqa : Fqa
    {
        internal override void sqa1RIg(XT visitor)
        {
            visitor.XT1RIB(this);
        }

        internal bool c()
        {
            return ((Yoa)base.b).b;
        }

        internal override PointF sqa1RIh()
        {
            // The first call computes and stores the point and sets arw, so later calls return the
            // cached value even if the node's layout changes.
            if (!arw)
            {
                System.Drawing.Point location = base.b.gla1RIV();
                // Y is the node's location Y plus gla1RIK() plus the hla1RIz() offset. Both
                // coordinates are converted through Ag.Ua.
                arv = new PointF(Ag.Ua(location.X), Ag.Ua(location.Y + base.b.gla1RIK() + ((Nla)base.b.gla1RIk()).hla1RIz()));
                arw = true;
            }
            return arv;
        }

        internal virtual float e => Ag.Ua(((kna)base.b.gla1RIk()).wa().a);

        internal Kqa(gla node) : base(node)
        {
        }

        internal abstract kha a { get; }
        internal abstract bool Kqa1RIb();

        internal abstract string b {  get; }
        internal abstract string Kqa1RIe();
        internal abstract int Kqa1RIg();
        internal abstract List<string> Kqa1RIi();
        internal abstract string Kqa1RIf();
        internal abstract SizeF d {  get; }
    }
}
