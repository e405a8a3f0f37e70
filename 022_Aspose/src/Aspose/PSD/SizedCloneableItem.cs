/*
 * A positioned segment that keeps its SizeF and passes the width to the base. Clone builds a new
 * item from this element's size and the parent reader, then adds each element enumerated from this
 * one to the new container.
 */
using System;
using System.Drawing;

namespace Aspose.PSD
{
    internal sealed class SizedCloneableItem : SegmentBase, ICloneable
    {
        private readonly SizeF size;

        public SizedCloneableItem(SizeF sizef, FloatRectangle data, ReaderBase parent) : base(sizef.Width, data, parent)
        {
            size = sizef;
        }

        public object Clone()
        {
            SizedCloneableItem container = new SizedCloneableItem(((PositionedElement)this).GetSize(), ((PositionedElement)this).GetSize(), parentReader);
            foreach (PositionedElement item in this)
            {
                ((IElementCollection)container).Add(item);
            }
            return container;
        }
    }
}
