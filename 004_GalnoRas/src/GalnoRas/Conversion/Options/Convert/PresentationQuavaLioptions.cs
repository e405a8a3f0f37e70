using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Conversion.FileTypes;

namespace GalnoRas.Conversion.Options.Convert
{
    /// <summary>
    /// Defines options for presentation conversion.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class PresentationQuavaLioptions : CommonQuavaLioptions<PresentationFileType>
    {
        /// <summary>
        /// Convert Options for Presentation
        /// </summary>
        public PresentationQuavaLioptions()
        {
            // Without further settings, output is Pptx at zoom 100.
            Format = PresentationFileType.Pptx;
            Zoom = 100;
        }

        /// <summary>
        /// Gets or sets the output file password.
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Gets or sets the inner presentation zoom coefficient. Used to set the quality of the conversion.
        /// </summary>
        public int Zoom { get; set; }

        /// <summary>
        /// Provides inherited enumerator for equality components
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            // Password is part of equality, so two instances with identical page and watermark
            // settings but different passwords compare unequal.
            yield return Format;
            yield return Watermark;
            yield return PageNumber;
            yield return PagesCount;
            yield return Pages;
            yield return Password;
            yield return Zoom;
        }
    }
}
