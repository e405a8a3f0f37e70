using GalnoRas.Conversion.Options.Convert;
using System.IO;

namespace GalnoRas.Conversion.Integration.Audio
{
    /// <summary>
    /// Audio connector contract: it takes the source stream and AudioQuavaLioptions and returns the
    /// converted stream.
    /// </summary>
    public interface IAudioConnector
    {
        /// <summary>
        /// Covert audio.
        /// </summary>
        /// <param name="sourceStream">The document stream.</param>
        /// <param name="quavaLioptions">Convert Configuration options.</param>
        /// <returns>The document that represents audio.</returns>
        Stream ConvertAudio(Stream sourceStream, AudioQuavaLioptions quavaLioptions);
    }
}
