namespace GalnoRas.Metadata.Standards.Xmp.Schemes
{
    using System.Runtime.InteropServices;
    
    /// <summary>
    /// Represents audio channel types, like "Stereo" or "5.1".
    /// </summary>
    [ComVisible(false)]
    public sealed class XmpAudioChannelType : XmpClosedChoice<string>
    {
        
        /// <summary>
        /// Gets the mono audio channel type.
        /// </summary>
        /// <value>The mono.</value>
        public static XmpAudioChannelType Mono
        {
            get
            {
                // Every read creates a new instance, so ReferenceEquals between two reads never
                // holds.
                return new XmpAudioChannelType(@"Mono");
            }
        }
        
        /// <summary>
        /// Gets the stereo audio channel type.
        /// </summary>
        /// <value>The stereo.</value>
        public static XmpAudioChannelType Stereo
        {
            get
            {
                return new XmpAudioChannelType(@"Stereo");
            }
        }
        
        /// <summary>
        /// Gets the 5.1-audio channel type.
        /// </summary>
        /// <value>The 5.1-audio.</value>
        public static XmpAudioChannelType Audio51
        {
            get
            {
                // The string literal "5.1" is the stored choice value, not a number.
                return new XmpAudioChannelType(@"5.1");
            }
        }
        
        /// <summary>
        /// Gets the 7.1-audio channel type.
        /// </summary>
        /// <value>The 7.1-audio.</value>
        public static XmpAudioChannelType Audio71
        {
            get
            {
                return new XmpAudioChannelType(@"7.1");
            }
        }
        
        /// <summary>
        /// Gets the 16-channel audio channel type.
        /// </summary>
        /// <value>The 16-channel audio.</value>
        public static XmpAudioChannelType Audio16Channel
        {
            get
            {
                // The literal keeps its inner space, "16 Channel", and must stay exactly as
                // written.
                return new XmpAudioChannelType(@"16 Channel");
            }
        }
        
        /// <summary>
        /// Gets the other audio channel type.
        /// </summary>
        /// <value>The other.</value>
        public static XmpAudioChannelType OtherChannel
        {
            get
            {
                // Use this for channel layouts not covered by the other choices.
                return new XmpAudioChannelType(@"Other");
            }
        }
    }
}
