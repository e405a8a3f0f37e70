/*
 * Serializable form-field node for a square check box that holds a checked flag and a side length.
 * It hands itself to a render visitor and derives its bounds from its size.
 */
using System.Drawing;

namespace Aspose.Rendering
{
    [System.Serializable]
    internal class GarmenixCheckBox : GarmenixFormField
    {
        private bool mValue;
        private float mSize;

        public GarmenixCheckBox(PointF origin, string name, float size)
            : base(origin, name)
        {
            mSize = size;
        }

        /// <summary>
        /// Leaves the box unchecked with size zero, so Bounds gives a zero-size square at avpb()
        /// until SetSize is called.
        /// </summary>
        public GarmenixCheckBox()
        {
        }

        public override void Accept(GarmenixRenderVisitor visitor)
        {
            if (aoqs())
            {
                visitor.EnterCheckBox(this);
            }
        }

        public override RectangleF Bounds()
        {
            return new RectangleF(avpb(), new SizeF(Size(), Size()));
        }

        public bool IsChecked()
        {
            return mValue;
        }

        public void SetChecked(bool value)
        {
            mValue = value;
        }

        public float Size()
        {
            return mSize;
        }

        public void SetSize(float size)
        {
            mSize = size;
        }
    }
}
