/*
 * Wraps the array of image frames found by a search and gives them out by index. It writes or
 * reads them as a VarInt count followed by each frame's own encoding from FoundImageFrame.
 */
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace GalnoRas.Search.Results
{
    /// <summary>
    /// Image search result class.
    /// </summary>
    [ComVisible(false)]
    public class ImageSearchResult
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly FoundImageFrame[] _foundImages;

        internal ImageSearchResult(FoundImageFrame[] foundImages)
		{
            _foundImages = foundImages;
		}

        /// <summary>
        /// Reads the count first and then exactly that many frames, matching Serialize. A count of
        /// 0 gives an empty result.
        /// </summary>
        internal ImageSearchResult(Stream stream)
        {
            int foundCount = BinarySerializer.ReadVarInt(stream);
            _foundImages = new FoundImageFrame[foundCount];
            for (int i = 0; i < _foundImages.Length; i++)
            {
                _foundImages[i] = new FoundImageFrame(stream);
            }
        }

        /// <summary>
        /// Number of images found.
        /// </summary>
        public int ImageCount
        {
            get { return _foundImages.Length; }
        }

        /// <summary>
        /// Get information about found image.
        /// </summary>
        /// <param name="index">Found image index.</param>
        /// <returns>Found image information.</returns>
        public FoundImageFrame GetFoundImage(int index)
        {
            // An index outside 0 to ImageCount - 1 throws IndexOutOfRangeException from the array
            // access.
            return _foundImages[index];
        }

        /// <summary>
        /// Writes to the given stream instead of returning bytes. Its output is what the Stream
        /// constructor reads.
        /// </summary>
        internal void Serialize(Stream stream)
        {
            BinarySerializer.WriteVarInt(_foundImages.Length, stream);
            for (int i = 0; i < _foundImages.Length; i++)
			{
                _foundImages[i].WriteTo(stream);
			}
        }
    }
}
