using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Conversion.FileTypes;

namespace GalnoRas.Conversion.Options.Load
{
    /// <summary>
    /// Encapsulates Publisher file (Pub) read specific options.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class PublisherLoadOptions : LoadOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PublisherLoadOptions" /> class.
        /// </summary>
        public PublisherLoadOptions()
        {
            // The setter is private, so this constructor is the only place Format gets its value
            // here.
            Format = PublisherFileType.Pub;
        }

        /// <summary>
        /// Gets Publisher file format.
        /// </summary>
        public new PublisherFileType Format
        {
            get => (PublisherFileType)base.Format;
            // Private so that callers cannot change the format away from Pub.
            private set => base.Format = value;
        }

        /// <summary>
        /// Every instance gets Pub, so instances compare equal on Format.
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Format;
        }
    }
}
