using System;

namespace ZenviNor.FileFormats.Dwf.Whip.Objects
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Class representing DwfWhipTransform object defined in WHIP specification
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.ReadabilityRules", "SA1648:InheritDocMustBeUsedWithInheritingClass", Justification = "Copied from base class.")]
    [ComVisible(false)]
    public class DwfWhipTransform
    {
        private long _rotation;
        private DwfWhipLogicalPoint _translate;
        private double _xScale;
        private double _yScale;

        public DwfWhipTransform()
        {
            this.Translate = new DwfWhipLogicalPoint(0.0, 0.0);
            this.XScale = 1;
            this.YScale = 1;
            this._rotation = 0;
        }

        public DwfWhipTransform(DwfWhipLogicalPoint translate, double xScale, double yScale, long rotation)
        {
            this.Translate = translate;
            this.XScale = xScale;
            this.YScale = yScale;
            this.setRotation(rotation);
        }

        /// <summary>
        /// Gets the logical space translation.
        /// </summary>
        /// <value>
        /// The logical space translation.
        /// </value>
        public DwfWhipLogicalPoint Translate
        {
            get
            {
                return this._translate;
            }

            set
            {
                this._translate = value;
            }
        }

        /// <summary>
        /// Gets the sx, x-component, scale factor.
        /// </summary>
        /// <value>
        /// The sx, x-component, scale factor.
        /// </value>
        public double XScale
        {
            get
            {
                return this._xScale;
            }

            set
            {
                this._xScale = value;
            }
        }

        /// <summary>
        /// Gets the sy, y-component, scale factor.
        /// </summary>
        /// <value>
        /// The sy, y-component, scale factor.
        /// </value>
        public double YScale
        {
            get
            {
                return this._yScale;
            }

            set
            {
                this._yScale = value;
            }
        }

        /// <summary>
        /// Gets or sets the rotation.
        /// </summary>
        /// <value>
        /// The rotation.
        /// </value>
        public long Rotation
        {
            get
            {
                return this._rotation;
            }

            set
            {
                this._rotation = value;
            }
        }

        public void setRotation(long rotation)
        {
            switch (rotation)
            {
                case 0:
                case 90:
                case 180:
                case 270:
                    {
                        this._rotation = rotation;
                        return;
                    }
            }

            throw new Exception(ResourceStrings2.GetString(-923367494));
        }
    }
}
