using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Conversion.FileTypes;

namespace GalnoRas.Conversion.Options.Convert
{
    /// <summary>
    /// Provides properties and methods for specifying options when noconvert.
    /// </summary>
    [ComVisible(false)]
    public sealed class NoQuavaLioptions : QuavaLioptions<FileType>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NoQuavaLioptions" /> class.
        /// </summary>
        public NoQuavaLioptions()
        {
            // Unknown marks that no target format is chosen. Output then keeps the source form.
            this.Format = FileType.Unknown;
        }

        /// <summary>
        /// Gets the equality components.
        /// </summary>
        /// <returns>Collection of equality component.</returns>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            // Only the format is compared, so two instances compare as equal whenever their
            // formats match.
            yield return this.Format;
        }
    }
}
