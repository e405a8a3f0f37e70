/*
 * Wraps another possible watermark whose object carries a hyperlink, so the hyperlink itself can
 * be found and changed. Parent, geometry, rotation and unit all come from the wrapped watermark,
 * while Text reads and writes the holder's hyperlink. Image data and formatted fragments are not
 * overridden, so they behave as in the base class.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Search
{
    [ComVisible(false)]
    public class HyperlinkPossibleWatermark : PossibleWatermark
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IHyperlinkHolder hyperlinkHolder;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly PossibleWatermark innerWatermark;
        internal HyperlinkPossibleWatermark(PossibleWatermark innerWatermark, IHyperlinkHolder hyperlinkHolder)
        {
            this.innerWatermark = innerWatermark;
            this.hyperlinkHolder = hyperlinkHolder;
        }
        public override GalnoRas.Watermark.Contents.ContentPart Parent
        {
            get
            {
                return innerWatermark.Parent;
            }
        }
        public override double Width
        {
            get
            {
                return innerWatermark.Width;
            }
        }
        public override double Height
        {
            get
            {
                return innerWatermark.Height;
            }
        }
        public override double X
        {
            get
            {
                return innerWatermark.X;
            }
        }
        public override double Y
        {
            get
            {
                return innerWatermark.Y;
            }
        }
        public override double RotateAngle
        {
            get
            {
                return innerWatermark.RotateAngle;
            }
        }
        /// <summary>
        /// Unlike the base class, whose setter throws, this setter stores the value on the holder.
        /// </summary>
        public override string Text
        {
            get
            {
                return hyperlinkHolder.Hyperlink;
            }
            set
            {
                hyperlinkHolder.Hyperlink = value;
            }
        }
        public override UnitOfMeasurement UnitOfMeasurement
        {
            get
            {
                return innerWatermark.UnitOfMeasurement;
            }
        }
        /// <summary>
        /// Removing this candidate only sets the hyperlink to null; the wrapped watermark is not
        /// detached.
        /// </summary>
        internal override void Detach()
        {
            hyperlinkHolder.Hyperlink = null;
        }
    }
}
