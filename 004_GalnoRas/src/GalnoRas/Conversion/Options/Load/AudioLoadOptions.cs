#if !COREFX
using System.Runtime.InteropServices;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Integration.Audio;

namespace GalnoRas.Conversion.Options.Load
{
    /// <summary>
    /// Represents Audio load options the document.
    /// </summary>
    [System.Serializable]
    [ComVisible(false)]
    public sealed class AudioLoadOptions : LoadOptions
    {
        private IAudioConnector audioConnector;

        /// <summary>
        /// Specifies Source document format.
        /// </summary>
        public AudioFileType Format
        {
            get { return (AudioFileType)base.Format; }
            set { base.Format = value; }
        }

        /// <summary>
        /// Defines audio connector used for conversion.
        /// </summary>
        /// <remarks>Allows to use IAudioConnector connector implementations instead of default ones.</remarks>
        internal IAudioConnector GetAudioConnector()
        {
            return audioConnector;
        }

        private void AssignAudioConnector(IAudioConnector connector)
        {
            audioConnector = connector;
        }

        /// <summary>
        /// Defines audio connector used for conversion.
        /// </summary>
        /// <remarks>Allows to use IAudioConnector connector implementations instead of default ones.</remarks>
        public void SetAudioConnector(IAudioConnector audioConnector)
        {
            if(audioConnector == null)
            {
                return;
            }
            AssignAudioConnector(audioConnector);
        }

        protected override System.Collections.Generic.IEnumerable<object> GetEqualityComponents()
        {
            yield return Format;
        }
    }
}
#endif
