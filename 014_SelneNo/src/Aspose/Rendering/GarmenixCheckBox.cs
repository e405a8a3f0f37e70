using System;
using System.Drawing;

namespace Aspose.Rendering
{
    /// <summary>
    /// Square check box: width and height both equal the size, placed at the form field location.
    /// </summary>
    [Serializable]
    internal class GarmenixCheckBox : GarmenixFormField
    {
        /// <summary>
        /// Default CheckBox constructor
        /// </summary>
        /// <param name="location">CheckBox location</param>
        /// <param name="name">Name</param>
        /// <param name="size">Size</param>
        public GarmenixCheckBox(PointF location, string name, float size): base(location, name)
        {
            mSize = size;
        }
        
        /// <summary>
        /// Parameterless constructor leaves size 0 and unchecked, so Bounds is an empty rectangle
        /// at the location until SetSize is called.
        /// </summary>
        public GarmenixCheckBox()
        {
            
        }

        #region Override methods
        /// <summary>
        /// Callback method
        /// </summary>
        /// <param name="visitor">Rendering visitor</param>
        public override void Accept(RenderVisitor visitor)
        {
            // Hidden check boxes are skipped entirely, so the visitor never sees them.
            if (IsVisible()) 
            {
                visitor.VisitCheckBox(this);
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// CheckBox bounds
        /// </summary>
        public override RectangleF Bounds
        {
            get
            {
                // Recomputed on each call from the current location and size; size 12 at (5, 7)
                // gives a 12 by 12 box at (5, 7).
                return new RectangleF(GetLocation(), new SizeF(GetSize(), GetSize()));
            }
        }

        private bool mValue;

        private float mSize;

        /// <summary>
        /// Check-Box value
        /// </summary>
        public bool GetChecked()
        {
            return mValue;
        }
        /// <summary>
        /// Check-Box value
        /// </summary>
        public void SetChecked(bool value)
        {
            mValue = value;
        }

        /// <summary>
        /// Size
        /// </summary>
        public float GetSize()
        {
            return mSize;
        }
        /// <summary>
        /// Size
        /// </summary>
        public void SetSize(float size)
        {
            // No range check; a negative or zero size passes straight into Bounds.
            mSize = size;
        }

        #endregion
    }
}
