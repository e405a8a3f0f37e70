using GalnoRas.Signature.Domain;

namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// Defines the document settings are used during document processing.
    /// It is one of the base signing methods.
    /// </summary>
    public class SlidesStampSignOptions : StampSignOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SlidesStampSignOptions" /> class.
        /// </summary>
        public SlidesStampSignOptions() : base() { }
    }
}
