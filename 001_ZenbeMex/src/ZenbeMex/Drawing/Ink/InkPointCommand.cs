/*
 * Handles a two-value command. It makes sure the owner has a path object, maps the point through a
 * chain of calls on the owner, and adds the point to the path. It then appends a new empty
 * sub-path entry when the list is empty or its last entry reports a value above zero.
 */
using System;
using System.Collections.Generic;

using RectangleF = System.Drawing.RectangleF;
using PointF = System.Drawing.PointF;

namespace ZenbeMex.Drawing.Ink
{
    /// <summary>
    /// Adds a transformed point to the current ink path.
    /// </summary>
    internal sealed class InkPointCommand : cUD
    {
        public InkPointCommand(TUL owner) : base(MUL.Ball, owner, 2)
        {
        }

        protected override void cUDiFd(ReadOnlySpan<float> values)
        {
            TUL owner = m();

            if (owner.U() == null)
                owner.X(new eUL());

            PointF point = (new PointF(values[0], values[1]));
            point = m().I().Y().X(point);

            m().U().n(point);

            List<Qy> subPaths = m().U().c().g().g();
            if (subPaths.Count == 0 || subPaths[subPaths.Count - 1].p() > 0)
                m().U().c().g().g().Add(new Qy());
        }
    }
}
