using System;
using SelneNo.AsyncTask;
using SelneNo.ImageMasking.Exceptions;
using SelneNo.ImageMasking.Options;
using SelneNo.ImageMasking.Result;

namespace SelneNo.ImageMasking
{
    public class ImageMasking
    {
        /// <summary>
        /// Checked for null in the constructor, so every method below can rely on it being set.
        /// </summary>
        private readonly RasterImage _sourceImage;

        /// <summary>
        /// ImageMasking class constructor
        /// </summary>
        /// <param name="sourceImage"></param>
        public ImageMasking(RasterImage sourceImage)
        {
            if (sourceImage == null)
            {
                throw new ArgumentNullException(nameof(sourceImage), "Passed image cannot be null.");
            }

            _sourceImage = sourceImage;
        }

        /// <summary>
        /// Decomposes the base image to objects according to passed options
        /// </summary>
        /// <param name="options"></param>
        /// <returns></returns>
        public MaskingResult[] Decompose(MaskingOptions options)
        {
            // The session is disposed when this block ends, even if a step below throws.
            using (var decomposer = MaskingSessionFactory.Create(_sourceImage, options))
            {
                // These calls run in this order on the session before the result is read; changing
                // the order changes what the session has done when the result is taken.
                decomposer.DisposeOnProgress();
                decomposer.SaveToBackground(true);
                return decomposer.GetResult();
            }
        }

        /// <summary>
        /// Returns an <see cref="T:SelneNo.AsyncTask.IAsyncTask" /> object to track the
        /// progress of the decomposing process.
        /// </summary>
        /// <param name="options">Method options</param>
        /// <returns><see cref="T:SelneNo.AsyncTask.IAsyncTask" />; decomposes the current
        /// image into objects on a separate thread.</returns>
        public IAsyncTask DecomposeAsync(MaskingOptions options)
        {
            // The session is not disposed here; it is handed to the task, which owns it from this
            // point on.
            return new AsyncMaskingTask(MaskingSessionFactory.Create(_sourceImage, options));
        }

        public IMaskingSession CreateSession(MaskingOptions options)
        {
            // The session is wrapped rather than returned directly, so callers see only the
            // interface and dispose it themselves.
            MaskingSession session = MaskingSessionFactory.Create(_sourceImage, options);
            return new MaskingSessionWrapper(session);
        }
    }
}
