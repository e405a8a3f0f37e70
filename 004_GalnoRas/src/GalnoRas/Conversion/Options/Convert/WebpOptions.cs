using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Conversion.Contracts;

namespace GalnoRas.Conversion.Options.Convert
{
    /// <summary>
    /// Options to set to control WebP conversion. 
    /// </summary>
    [Serializable]
    [ComVisibleAttribute(false)]
    public sealed class WebpOptions: ValueObject
    {
        /// <summary>
        /// Gets or sets a value indicating whether to apply lossless compression (false which is default will apply lossy compression).
        /// </summary>
        public bool Lossless { get; set; }

        /// <summary>
        /// Gets or sets the quality of resulting image frames (applies only to lossy compression, has no effect on lossless).
        /// </summary>
        public int Quality { get; set; }

        /// <summary>
        /// Quality takes part in equality even when Lossless is true, where it has no effect. Two
        /// lossless options that differ only in Quality therefore compare unequal.
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Lossless;
            yield return Quality;
        }
    }
}
