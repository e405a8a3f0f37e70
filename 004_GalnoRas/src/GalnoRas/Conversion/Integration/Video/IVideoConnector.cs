using GalnoRas.Conversion.Options.Convert;
using System.IO;

namespace GalnoRas.Conversion.Integration.Video
{
    /// <summary>
    /// Declared in the Integration.Video namespace; mirrors IAudioConnector, using
    /// VideoQuavaLioptions.
    /// </summary>
    public interface IVideoConnector
    {
        /// <summary>
        /// Convert video.
        /// </summary>
        /// <param name="sourceStream">The document stream.</param>
        /// <param name="quavaLioptions">Convert Configuration options.</param>
        /// <returns>The document that represents video.</returns>
        Stream ConvertVideo(Stream sourceStream, VideoQuavaLioptions quavaLioptions);
    }
}
