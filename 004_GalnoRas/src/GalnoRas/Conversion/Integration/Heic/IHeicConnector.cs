using GalnoRas.Conversion.Contracts;
using System.IO;

namespace GalnoRas.Conversion.Integration.Heic
{
    /// <summary>
    /// Describes functionality for processing Heic data from Heic document.
    /// </summary>
    public interface IHeicConnector
    {
        /// <summary>
        /// Performs bitmap information processing.
        /// </summary>
        /// <param name="heicStream">The stream to data.</param>
        /// <returns>The bitmap document info.</returns>
        BitmapInfo GetBitmapInfo (Stream heicStream);
    }
}
