/*
 * Builds the string keys under which cached items are stored, each from a StringTable format
 * template filled with page numbers, extensions, ids or file names. Page-based keys reject page
 * numbers of zero or below, and empty extensions, with ArgumentException. ParseResourceKey works
 * backwards from a key found through GetResourceFilter to the Resource it names.
 */
namespace GalnoRas.Viewer.Caching
{
    using System;
    using GalnoRas.Viewer.Results;

    public static class CacheKeys
    {
        /// <summary>
        /// Gets attachments key.
        /// </summary>
        /// <returns>Attachments key.</returns>
        public static string GetAttachmentsKey()
        {
            return StringTable.Lookup(678594322);
        }

        public static string GetAttachmentKey(string attachmentId)
        {
            // Rejects null or empty ids before they are formatted into the key.
            if (string.IsNullOrEmpty(attachmentId))
            {
                throw new ArgumentException(ErrorMessages.GetLabel(), StringTable.Lookup(678671077));
            }

            return string.Format(StringTable.Lookup(678671090), attachmentId);
        }

        /// <summary>
        /// Gets view info key.
        /// </summary>
        /// <returns>View info key.</returns>
        public static string GetViewInfoKey()
        {
            return StringTable.Lookup(678596849);
        }

        /// <summary>
        /// Gets file info key.
        /// </summary>
        /// <returns>File info key.</returns>
        public static string GetFileInfoKey()
        {
            return StringTable.Lookup(678671054);
        }

        /// <summary>
        /// Gets file key.
        /// </summary>
        /// <param name="extension">Format extension.</param>
        /// <returns>File key.</returns>
        public static string GetFileKey(string extension)
        {
            if (string.IsNullOrEmpty(extension))
            {
                throw new ArgumentException(ErrorMessages.GetLabel(), StringTable.Lookup(678671045));
            }

            return string.Format(StringTable.Lookup(678671058), extension);
        }

        public static string GetPageKey(int pageNumber, string extension)
        {
            // Page numbers start at 1. Zero or a negative number throws before the extension is
            // checked.
            if (pageNumber <= 0)
            {
                throw new ArgumentException(ErrorMessages.GetTitle(), StringTable.Lookup(678670895));
            }

            if (string.IsNullOrEmpty(extension))
            {
                throw new ArgumentException(ErrorMessages.GetLabel(), StringTable.Lookup(678670884));
            }

            return string.Format(StringTable.Lookup(678670897), pageNumber, extension);
        }

        public static string GetResourceKey(int pageNumber, Resource resource)
        {
            if (pageNumber <= 0)
            {
                throw new ArgumentException(ErrorMessages.GetTitle(), StringTable.Lookup(678670851));
            }

            if (resource == null)
            {
                throw new ArgumentException(StringTable.Lookup(678670872));
            }

            // Nested resources get an extra separator between the page part and the file name, and
            // non-nested ones get an empty string. The two kinds therefore yield different keys
            // for the same file name.
            string separator = resource.Nested ? StringTable.Lookup(678564213) : string.Empty;
            return string.Format(StringTable.Lookup(678670953), pageNumber, separator, resource.FileName);
        }
        
        /// <summary>
        /// Built from the page number alone. CachedPageRenderer passes it to ICache.GetKeys to list
        /// a page's resources, and then to ParseResourceKey for each key found.
        /// </summary>
        public static string GetResourceFilter(int pageNumber)
        {
            if (pageNumber <= 0)
            {
                throw new ArgumentException(ErrorMessages.GetTitle(), StringTable.Lookup(678670973));
            }

            return string.Format(StringTable.Lookup(678670922), pageNumber);
        }

        internal static Resource ParseResourceKey(string key, string filter)
        {
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentException(ErrorMessages.GetLabel(), StringTable.Lookup(678670917));
            }

            if (string.IsNullOrEmpty(filter))
            {
                throw new ArgumentException(ErrorMessages.GetLabel(), StringTable.Lookup(678670930));
            }

            // A key counts as nested if it contains the marker text anywhere in it.
            bool nested = key.Contains(StringTable.Lookup(678670767));
            // Every occurrence of the filter is removed. Then two leading characters are dropped
            // for a nested key and one otherwise, leaving the file name. A remainder shorter than
            // that count makes Remove throw.
            return new Resource(key.Replace(filter, string.Empty).Remove(0, nested ? 2 : 1), nested);
        }
    }
}
