using System;
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

namespace GalnoRas.Conversion.Options.Load
{
    /// <summary>
    /// Represents common options for GIS data load
    /// </summary>
    [Serializable]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class GisLoadOptions : LoadOptions
    {
        private int _width;
        private int _height;

        /// <summary>
        /// Initializes a new instance of GIS load options
        /// </summary>
        public GisLoadOptions()
        {
            // default values
            Width = 1000;
            // Both sizes default to 1000 pixels. No range check is made, so zero or negative
            // values are stored as given.
            Height = 1000;
        }

        /// <summary>
        /// Source format of document
        /// </summary>
        public new GisFileType Format
        {
            get { return (GisFileType)base.Format; }
            // Writes through to the base field, so this typed property and the base Format stay
            // one value. The getter cast assumes the stored format is a GIS type.
            set { base.Format = value; }
        }

        /// <summary>
        /// Gets or sets width of rendered image (in pixels)
        /// </summary>
        public int Width
        {
            get { return this._width; }
            set { this._width = value; }
        }

        /// <summary>
        /// Gets or sets height of rendered image (in pixels)
        /// </summary>
        public int Height
        {
            get { return this._height; }
            set { this._height = value; }
        }

        /// <summary>
        /// Render size is part of equality, so options that differ only in width or height are not
        /// equal.
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Format;
            yield return Width;
            yield return Height;
        }
    }
}
