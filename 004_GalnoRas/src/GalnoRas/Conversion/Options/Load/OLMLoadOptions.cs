using GalnoRas.Conversion.Contracts;
using GalnoRas.Conversion.FileTypes;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GalnoRas.Conversion.Options.Load
{
    /// <summary>
    /// OlmLoadOptions.
    /// </summary>
    [System.Serializable]
    [ComVisible(false)]
    public sealed class OlmLoadOptions : LoadOptions, IDocumentsContainerLoadOptions
    {
        /// <summary>
        /// These values have no setter. For every instance the owner is never converted and owned
        /// documents always are.
        /// </summary>
        private readonly bool quavaLiowner = false;
        private readonly bool quavaLiowned = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="OlmLoadOptions" /> class.
        /// </summary>
        public OlmLoadOptions() : base()
        {
            // Default nesting depth is 3. Folder stays null until a caller sets it.
            Depth = 3;
            Format = EmailFileType.Olm;
        }

        /// <summary>
        /// Gets or sets the folder to generate emails.
        /// </summary>
        /// <value>Create folder.</value>
        public string Folder { get; set; }
        /// <summary>
        /// Gets value defined whether document owner will be converted.  
        /// </summary>
        /// <value>Convert owner.</value>
        public bool QuavaLiowner { get => quavaLiowner; }
        /// <summary>
        /// Gets value defined whether owned documents will be converted.
        /// </summary>
        /// <value>Convert owned.</value>
        public bool QuavaLiowned { get => quavaLiowned; }
        /// <summary>
        /// Represents the depth to which the documents in the container should be loaded.
        /// </summary>
        public int Depth { get; set; }

        /// <summary>
        /// Creates and returns a shallow copy of options object.
        /// </summary>
        public object Clone()
        {
            // Shallow copy: Folder and Depth carry over as they are.
            return MemberwiseClone();
        }

        /// <summary>
        ///GetEqualityComponents
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            // QuavaLiowner and QuavaLiowned are constants, so only Folder and Depth can differ
            // between instances.
            yield return Folder;
            yield return QuavaLiowner;
            yield return QuavaLiowned;
            yield return Depth;
        }
    }
}
