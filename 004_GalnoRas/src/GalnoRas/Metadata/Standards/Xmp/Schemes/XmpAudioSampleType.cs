namespace GalnoRas.Metadata.Standards.Xmp.Schemes
{
    using System.Runtime.InteropServices;
    
    /// <summary>
    /// Represents audio sample types, like "8Int" or "16Int".
    /// </summary>
    [ComVisible(false)]
    public sealed class XmpAudioSampleType : XmpClosedChoice<string>
    {
        
        /// <summary>
        /// Gets the 8-bit integer sample type.
        /// </summary>
        /// <value>The 8-bit integer sample.</value>
        public static XmpAudioSampleType Sample8Int
        {
            get
            {
                // Every read creates a new instance, so ReferenceEquals between two reads never
                // holds.
                return new XmpAudioSampleType(@"8Int");
            }
        }
        
        /// <summary>
        /// Gets the 16-bit integer sample type.
        /// </summary>
        /// <value>The 16-bit integer sample.</value>
        public static XmpAudioSampleType Sample16Int
        {
            get
            {
                // The literal is the exact closed-choice value, "16Int".
                return new XmpAudioSampleType(@"16Int");
            }
        }
        
        /// <summary>
        /// Gets the 24-bit integer sample type.
        /// </summary>
        /// <value>The 24-bit integer sample.</value>
        public static XmpAudioSampleType Sample24Int
        {
            get
            {
                return new XmpAudioSampleType(@"24Int");
            }
        }
        
        /// <summary>
        /// Gets the 32-bit integer sample type.
        /// </summary>
        /// <value>The 32-bit integer sample.</value>
        public static XmpAudioSampleType Sample32Int
        {
            get
            {
                // Shares its bit width with Sample32Float; the two differ only in their literal.
                return new XmpAudioSampleType(@"32Int");
            }
        }
        
        /// <summary>
        /// Gets the 32-bit floating-point sample type.
        /// </summary>
        /// <value>The 32-bit floating-point sample.</value>
        public static XmpAudioSampleType Sample32Float
        {
            get
            {
                return new XmpAudioSampleType(@"32Float");
            }
        }
        
        /// <summary>
        /// Gets the compressed sample type.
        /// </summary>
        /// <value>The compressed.</value>
        public static XmpAudioSampleType Compressed
        {
            get
            {
                // The literal is the exact closed-choice value, "Compressed".
                return new XmpAudioSampleType(@"Compressed");
            }
        }
        
        /// <summary>
        /// Gets the packed sample type.
        /// </summary>
        /// <value>The packed.</value>
        public static XmpAudioSampleType Packed
        {
            get
            {
                return new XmpAudioSampleType(@"Packed");
            }
        }
        
        /// <summary>
        /// Gets the other sample type.
        /// </summary>
        /// <value>The other.</value>
        public static XmpAudioSampleType Other
        {
            get
            {
                // Use this for sample formats not covered by the other choices.
                return new XmpAudioSampleType(@"Other");
            }
        }
    }
}
