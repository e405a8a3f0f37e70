/*
 * Holds the bytes of one image that several image data nodes of a document may share, so one write
 * updates every attached node and a cached copy. Nodes join through AttachImageData, which pushes
 * the current bytes to them, and leave through DetachImageData. Once no node remains, reads and
 * writes throw DetachedImageException.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using ZenbeMex.Drawing;
using GalnoRas.Watermark.Contents.Image;
using GalnoRas.Watermark.Exceptions;

namespace GalnoRas.Watermark.Contents.WordProcessing
{
    /// <summary>
    /// Encapsulates word processing image.
    /// </summary>
    [ComVisible(false)]
    public class WordProcessingWatermarkableImage : WatermarkableImage
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IList<ImageData> imageDataList = new List<ImageData>();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] imageBytes;

        internal WordProcessingWatermarkableImage(Content content, ImageData imageData, byte[] bytes) : base(content)
        {
            imageDataList.Add(imageData);
            imageBytes = bytes;
        }

        internal override void WriteBytes(byte[] bytes)
        {
            EnsureAttached();
            foreach (ImageData imageData in imageDataList)
            {
                SetImageBytes(imageData, bytes);
            }
            imageBytes = bytes;
        }

        internal override byte[] ReadBytes()
        {
            EnsureAttached();
            return imageBytes;
        }

        internal void AttachImageData(ImageData imageData)
        {
            // Attaching a node that is already in the list does nothing: no second entry is added
            // and its bytes are not rewritten.
            if (!imageDataList.Contains(imageData))
            {
                imageDataList.Add(imageData);
                SetImageBytes(imageData, imageBytes);
            }
        }

        internal void DetachImageData(ImageData imageData)
        {
            if (imageDataList.Contains(imageData))
            {
                imageDataList.Remove(imageData);
            }
        }

        private static void SetImageBytes(ImageData imageData, byte[] bytes)
        {
            imageData.ImageBytes = bytes;
        }

        private void EnsureAttached()
        {
            // The error is logged only when settings exist, and the exception is thrown either
            // way. For example, once the only node is detached, ReadBytes throws instead of
            // returning the cached bytes.
            if (imageDataList.Count == 0)
            {
                DetachedImageException exception = new DetachedImageException();
                WatermarkerSettings settings = (WatermarkerSettings)GetSettings();
                if (settings != null)
                {
                    settings.LogError(exception, "No word processing images reference this image.");
                }
                throw exception;
            }
        }
    }
}
