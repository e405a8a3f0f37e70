using GalnoRas.Conversion.Contracts;
using GalnoRas.Conversion.FileTypes;
using System.Runtime.InteropServices;
using System;
using System.Collections.Generic;

namespace GalnoRas.Conversion.Options.Load
{
    /// <summary>
    /// Specifies how the 3D file should be loaded.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class ThreeDLoadOptions : LoadOptions
    {
        /// <summary>
        /// Gets or sets the format.
        /// </summary>
        public new ThreeDFileType Format { get => (ThreeDFileType)base.Format; set => base.Format = value; }

        /// <summary>
        /// Gets the equality components.
        /// </summary>
        /// <returns>collection.</returns>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            // Only Format takes part in equality, so any two instances with the same 3D file type
            // compare equal.
            yield return Format;
        }
    }
}
