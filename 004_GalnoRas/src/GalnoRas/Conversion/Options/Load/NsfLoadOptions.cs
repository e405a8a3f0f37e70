using GalnoRas.Conversion.Contracts;
using GalnoRas.Conversion.FileTypes;
using System.Collections.Generic;
using System.Runtime.InteropServices;
namespace GalnoRas.Conversion.Options.Load
{
    /// <summary>
    /// NsfLoadOptions.
    /// </summary>
    [System.Serializable]
    [ComVisible(false)]
    public sealed class NsfLoadOptions : LoadOptions, IDocumentsContainerLoadOptions
    {
        /// <summary>
        /// These values have no setter. For every instance the owner is never converted and owned
        /// documents always are.
        /// </summary>
        private readonly bool quavaLiowner = false;
        private readonly bool quavaLiowned = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="NsfLoadOptions" /> class.
        /// </summary>
        public NsfLoadOptions() : base()
        {
            // Default nesting depth for documents inside the container. Callers may change it.
            Depth = 3;
            Format = DatabaseFileType.Nsf;
        }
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
            // Shallow copy: field values are copied as they are, and any references are shared
            // with this object.
            return MemberwiseClone();
        }

        /// <summary>
        ///GetEqualityComponents
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
           // The first two values are constants, so only Depth can make two instances differ here.
           yield return QuavaLiowner;
           yield return QuavaLiowned;
           yield return Depth;
        }
    }
}
