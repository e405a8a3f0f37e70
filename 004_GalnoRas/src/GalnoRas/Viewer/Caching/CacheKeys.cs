using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Viewer.Interfaces;
using GalnoRas.Viewer.Results;

namespace GalnoRas.Viewer.Caching
{
    /// <summary>
    /// Cache keys generator
    /// </summary>
    [ComVisible(false)]
    public static class CacheKeys
    {
        /// <summary>
        /// Gets the key to get attachments.
        /// </summary>
        /// <returns>The key to get attachments.</returns>
        public static string GetAttachmentsKey()
        {
            // All keys share one flat namespace in the cache, so each kind gets its own short
            // prefix: a, i, fi, f and p.
            return "a";
        }

        /// <summary>
        /// Gets the key to get attachment.
        /// </summary>
        /// <param name="attachmentId">The attachment identifier.</param>
        /// <returns>The key to get attachment.</returns>
        public static string GetAttachmentKey(string attachmentId)
        {
            if (string.IsNullOrEmpty(attachmentId))
            {
                throw new ArgumentException(ErrorMessages.NullOrEmptyStringExpected(), "attachmentId");
            }
            // Example: attachment "x1" gives "a_x1".
            return string.Format("{0}_{1}", GetAttachmentsKey(), attachmentId);
        }

        /// <summary>
        /// Gets the view information key.
        /// </summary>
        /// <returns>The view information key.</returns>
        public static string GetViewInfoKey()
        {
            return "i";
        }

        /// <summary>
        /// Gets the file information key.
        /// </summary>
        /// <returns>The file information key.</returns>
        public static string GetFileInfoKey()
        {
            return "fi";
        }

        /// <summary>
        /// Gets the file key.
        /// </summary>
        /// <param name="extension">The extension.</param>
        /// <returns>The file key.</returns>
        public static string GetFileKey(string extension)
        {
            if (string.IsNullOrEmpty(extension))
            {
                throw new ArgumentException(ErrorMessages.NullOrEmptyStringExpected(), "extension");
            }
            // The extension is appended as given, with no dot added: ".pdf" gives "f.pdf".
            return string.Format("f{0}", extension);
        }

        /// <summary>
        /// Gets the page key.
        /// </summary>
        /// <param name="pageNumber">The page number.</param>
        /// <param name="extension">The extension.</param>
        /// <returns>
        /// The page key.
        /// </returns>
        public static string GetPageKey(int pageNumber, string extension)
        {
            if (pageNumber <= 0)
            {
                throw new ArgumentException(ErrorMessages.PositiveNumberExpected(), "pageNumber");
            }
            if (string.IsNullOrEmpty(extension))
            {
                throw new ArgumentException(ErrorMessages.NullOrEmptyStringExpected(), "extension");
            }
            // Example: page 3 with ".png" gives "p3.png".
            return string.Format("p{0}{1}", pageNumber, extension);
        }

        /// <summary>
        /// Gets the resource key.
        /// </summary>
        /// <param name="pageNumber">The page number.</param>
        /// <param name="resource">The resource.</param>
        /// <returns>Resource key.</returns>
        public static string GetResourceKey(int pageNumber, Resource resource)
        {
            if (pageNumber <= 0)
            {
                throw new ArgumentException(ErrorMessages.PositiveNumberExpected(), "pageNumber");
            }
            if (resource == null)
            {
                throw new ArgumentException("resource");
            }
            // The n marker sits right after r, which ParseResource relies on to recover the flag
            // and the name.
            var nested = resource.Nested ? "n" : string.Empty;
            // Example: page 2 with nested "img.png" gives "p2_rn_img.png"; not nested gives
            // "p2_r_img.png".
            return string.Format("p{0}_r{1}_{2}", pageNumber, nested, resource.FileName);
        }

        /// <summary>
        /// Gets the resource filter.
        /// </summary>
        /// <param name="pageNumber">The page number.</param>
        /// <returns>The resource filter.</returns>
        public static string GetResourceFilter(int pageNumber)
        {
            if (pageNumber <= 0)
            {
                throw new ArgumentException(ErrorMessages.PositiveNumberExpected(), "pageNumber");
            }
            // The underscore after the number keeps the filter for page 1 from matching keys of
            // page 10 and up.
            return string.Format("p{0}_r", pageNumber);
        }

        /// <summary>
        /// Gets the resource.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="filter">The filter.</param>
        /// <returns>Resource.</returns>
        internal static Resource ParseResource(string key, string filter)
        {
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentException(ErrorMessages.NullOrEmptyStringExpected(), "key");
            }
            if (string.IsNullOrEmpty(filter))
            {
                throw new ArgumentException(ErrorMessages.NullOrEmptyStringExpected(), "filter");
            }
            var nested = key.Contains("_rn_");
            // Strips the filter, then the leading "_" or "n_": with filter "p2_r", "p2_rn_img.png"
            // becomes "img.png" with nested set.
            return new Resource(key.Replace(filter, string.Empty).Remove(0, nested ? 2 : 1), nested);
        }
    }
}
