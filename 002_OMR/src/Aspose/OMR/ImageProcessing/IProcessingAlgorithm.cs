using System.Drawing;

namespace Aspose.OMR.ImageProcessing
{
    /// <summary>
    /// Defines the basic operation of the algorithm that operates on an omr image.
    /// </summary>
    public interface IProcessingAlgorithm
    {
        /// <summary>
        /// Performs the actual processing and modifies the pixel data of <paramref name="image"/>.
        /// </summary>
        /// <param name="image">The image to operate on.</param>
        /// <param name="area">The area of the image to operate on.</param>
        void Process(OmrImage image, Rectangle area);
    }
}
