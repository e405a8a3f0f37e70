using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Conversion.Contracts;

namespace GalnoRas.Conversion.Options.Convert
{
    /// <summary>
    /// Provides properties and methods for specifying options to convert markdown files.
    /// </summary>
    [System.Serializable]
    [ComVisible(false)]
    public sealed class MarkdownOptions : ValueObject
    {
        private bool exportImagesAsBase64;

        /// <summary>
        /// Initializes a new instance of the <see cref="MarkdownOptions" /> class.
        /// </summary>
        public MarkdownOptions()
        {
            // Embedding images as Base64 is on by default. Without this line the bool would start
            // false.
            this.ExportImagesAsBase64 = true;
        }

        /// <summary>
        /// Gets or sets a value indicating whether export images as Base64
        /// </summary>
        public bool ExportImagesAsBase64
        {
            get
            {
                return this.exportImagesAsBase64;
            }

            set
            {
                this.exportImagesAsBase64 = value;
            }
        }

        /// <summary>
        /// Gets the equality components.
        /// </summary>
        /// <returns>Collection of equality component.</returns>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            // The only setting, so two instances compare as equal exactly when this flag matches.
            yield return this.ExportImagesAsBase64;
        }
    }
}
