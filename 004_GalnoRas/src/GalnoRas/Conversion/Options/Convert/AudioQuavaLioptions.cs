namespace GalnoRas.Conversion.Options.Convert
{
	using GalnoRas.Conversion.FileTypes;
    using System;
    using System.Collections.Generic;
    /// <summary>
    /// Represents the audio convert options.
    /// </summary>
    [global::System.Serializable]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public class AudioQuavaLioptions : QuavaLioptions<AudioFileType>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AudioQuavaLioptions" /> class.
        /// </summary>
        public AudioQuavaLioptions()
            : base()
        {
            // Mp3 is the default target until the caller assigns another AudioFileType.
            this.Format = AudioFileType.Mp3;
        }

#pragma warning disable 1591
        protected override IEnumerable<object> GetEqualityComponents()
        {
            // Format is the only equality component, so two audio options with the same format
            // compare equal.
            yield return Format;
        }
#pragma warning disable 1591
    }
}
