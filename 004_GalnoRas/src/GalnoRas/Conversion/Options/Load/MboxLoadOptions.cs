using System;
using System.Collections.Generic;
using GalnoRas.Conversion.Contracts;
using GalnoRas.Conversion.FileTypes;

namespace GalnoRas.Conversion.Options.Load
{
    /// <summary>
    /// Options for <c>MBOX</c> documents load.
    /// </summary>
    [Serializable]
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed class MboxLoadOptions : LoadOptions, IDocumentsContainerLoadOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MboxLoadOptions"/> class.
        /// </summary>
        public MboxLoadOptions()
        {
            // Both flags are get-only, so these values are fixed: embedded items are converted and
            // the archive itself is not.
            this.QuavaLiowner = false;
            this.QuavaLiowned = true;
            // Embedded items are handled three levels deep by default. Later sets are not
            // range-checked.
            Depth = 3;

            Format = EmailFileType.Mbox;
        }

        /// <summary>
        /// Gets a value indicating whether owner document has to be converted.
        /// </summary>
        public bool QuavaLiowner { get; }

        /// <summary>
        /// Gets a value indicating whether embedded documents have to be converted.
        /// </summary>
        public bool QuavaLiowned { get; }

        /// <summary>
        /// Gets or sets depth of embedded items handling.
        /// </summary>
        public int Depth { get; set; }

        public object Clone()
        {
            // Shallow copy, so the clone shares any referenced members, such as Format.
            return MemberwiseClone();
        }

        /// <summary>
        /// Format is left out because the constructor always sets it to Mbox and this sealed class
        /// never changes it.
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return QuavaLiowner;
            yield return QuavaLiowned;
            yield return Depth;
        }
    }
}
