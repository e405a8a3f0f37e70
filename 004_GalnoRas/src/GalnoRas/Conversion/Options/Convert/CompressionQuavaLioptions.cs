namespace GalnoRas.Conversion.Options.Convert
{
	using GalnoRas.Conversion.FileTypes;
    using System;
    using System.Collections.Generic;
    /// <summary>
    /// Represents the compression convert options.
    /// </summary>
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public class CompressionQuavaLioptions : QuavaLioptions<CompressionFileType>
    {
        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Gets the equality components.
        /// </summary>
        /// <returns>The equality components.</returns>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            // No constructor here assigns Format, so it stays null until the caller sets it.
            yield return this.Format;
            // The password takes part in equality, so options that differ only by password are
            // unequal.
            yield return this.Password;
        }
    }
}
