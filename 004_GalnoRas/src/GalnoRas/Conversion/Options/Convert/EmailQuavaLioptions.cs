using GalnoRas.Conversion.FileTypes;

namespace GalnoRas.Conversion.Options.Convert
{
    using System;
    using System.Collections.Generic;
    /// <summary>
    /// Represents the email convert options.
    /// </summary>
    [global::System.Serializable]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public class EmailQuavaLioptions : QuavaLioptions<EmailFileType>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EmailQuavaLioptions" /> class.
        /// </summary>
        public EmailQuavaLioptions()
            : base()
        {
            // Eml is the default email target format.
            this.Format = EmailFileType.Eml;
        }

        /// <summary>
        /// Gets the equality components.
        /// </summary>
        /// <returns>The equality components.</returns>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            // Format is the only equality component.
            yield return Format;
        }
    }
}
