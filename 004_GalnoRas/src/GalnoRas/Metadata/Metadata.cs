using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Options;
using GalnoRas.Metadata.Tagging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Xmp = GalnoRas.Metadata.Standards.Xmp;

namespace GalnoRas.Metadata
{
    /// <summary>
    /// Represents metadata.
    /// </summary>
    [ComVisible(false)]
    public sealed partial class Metadata : IDisposable
    {
        private RootMetadataPackage rootPackage; // the package that represents the root.
        private Stream documentStream;
        /// <summary>
        /// Decides whether Dispose closes documentStream, so only a stream opened here from a path
        /// is closed by this class.
        /// </summary>
        private bool isLoadedFromFile;

		static Metadata()
		{
			// Runs once before the first instance or static member is used, so type registration
			// is complete before any Load.
			TypeRegistrar.EnsureInitialized();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Metadata"/> class.
		/// </summary>
		/// <param name="filePath">Path to an original file, must not be <c>null</c>.</param>
		/// <param name="loadOptions">Load options to use. <c>null</c> by default.</param>
		public Metadata(string filePath, LoadOptions loadOptions)
        {
            Guard.ThrowIfNullOrEmpty(filePath, "filePath");
			// Read-write access is requested, so a read-only or locked file throws here before
			// anything is loaded.
			FileStream fileStream = File.Open(filePath, FileMode.Open, FileAccess.ReadWrite);
			try
			{
				// true here versus false in the stream overload distinguishes a stream this class
				// opened from one the caller owns.
				Load(fileStream, loadOptions, true);
			}
			catch (Exception ex)
			{
				// No instance reaches the caller on failure, so the file stream is closed here.
				// The error is logged, then rethrown with its original stack trace.
				Logging.Logging.LogError("Metadata load error: ", ex);
				fileStream.Close();
				throw;
			}
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Metadata"/> class.
        /// </summary>
        /// <param name="document">Stream with an original file, must not be <c>null</c>.</param>
        /// <param name="loadOptions">Load options to use. <c>null</c> by default.</param>
        public Metadata(Stream document, LoadOptions loadOptions)
        {
            Guard.ThrowIfNull(document, "document");
            // Nothing here closes the stream on failure. It stays with the caller.
            Load(document, loadOptions, false);
        }

        /// <summary>
        /// Gets the file format.
        /// </summary>
        /// <value>
        /// The file format.
        /// </value>
        public FileFormat FileFormat
        {
            get
            {
                // Returns Unknown instead of throwing when no root package exists, unlike the
                // members that call CheckMetadataInternal.
                return rootPackage != null ? rootPackage.FileType.FileFormat : FileFormat.Unknown;
            }
        }

        /// <summary>
        /// Gets the metadata.
        /// </summary>
        /// <returns>The root metadata package.</returns>
        public RootMetadataPackage GetRootPackage()
        {
            return rootPackage;
        }

        /// <summary>
        /// Gets the metadata typed according to it.
        /// </summary>
        /// <typeparam name="TRoot">The desired type of root metadata package.</typeparam>
        /// <returns>The root metadata package.</returns>
        public TRoot GetRootPackage<TRoot>() where TRoot : RootMetadataPackage
        {
            // A plain cast: asking for the wrong root type throws InvalidCastException, and a null
            // root comes back as null.
            return (TRoot)GetRootPackage();
        }

        /// <summary>
        /// Finds all properties from all metadata packages according specified predicate.
        /// </summary>
        /// <param name="predicate">A function to test each property for a condition.</param>
        /// <returns>List of properties.</returns>
        public IEnumerable<MetadataProperty> FindProperties(Common.Func<MetadataProperty, bool> predicate)
        {
            CheckMetadataInternal();
            return rootPackage.FindProperties(predicate);
        }

        /// <summary>
        /// Updates all properties from all metadata packages according specified predicate.
        /// </summary>
        /// <param name="predicate">A function to test each property for a condition.</param>
        /// <param name="value">Value to update. Null value will type casted to empty string value.</param>
        /// <returns>Count of updated properties.</returns>
        public int UpdateProperties(Common.Func<MetadataProperty, bool> predicate, PropertyValue value)
        {
            CheckMetadataInternal();
            return rootPackage.UpdateProperties(predicate, value);
        }

        /// <summary>
        /// Removes all properties from all metadata packages according specified predicate.
        /// </summary>
        /// <param name="predicate">A function to test each property for a condition.</param>
        /// <returns>Count of removed properties.</returns>
        public int RemoveProperties(Common.Func<MetadataProperty, bool> predicate)
        {
            CheckMetadataInternal();
            return rootPackage.RemoveProperties(predicate);
        }

        /// <summary>
        /// Adds properties to all metadata package parts if all parts contain properties that match
        /// specified predicate.
        /// </summary>
        /// <param name="predicate">A function to test each property for a condition.</param>
        /// <param name="value">Value to add. Null value will type casted to empty string value.</param>
        /// <returns>Count of added properties.</returns>
        public int AddProperties(Common.Func<MetadataProperty, bool> predicate, PropertyValue value)
        {
            CheckMetadataInternal();
            return rootPackage.AddProperties(predicate, value);
        }

        /// <summary>
        /// Sets all properties from all metadata packages according specified predicate.
        /// </summary>
        /// <param name="predicate">A function to test each property for a condition.</param>
        /// <param name="value">Value to set. Null value will type casted to empty string value.</param>
        /// <returns>Count of updated and added properties.</returns>
        public int SetProperties(Common.Func<MetadataProperty, bool> predicate, PropertyValue value)
        {
            CheckMetadataInternal();
            return rootPackage.SetProperties(predicate, value);
        }

        /// <summary>
        /// Sanitizes metadata packages.
        /// </summary>
        /// <returns>Total count of metadata packages that were sanitized.</returns>
        public int Sanitize()
        {
            CheckMetadataInternal();
            return rootPackage.Sanitize();
        }

        /// <summary>
        /// Updates file with modified metadata in the same stream or file that was used to load.
        /// </summary>
        public void Save()
        {
            CheckMetadataInternal();
            rootPackage.InvokeRuntimeHelper();
        }

        /// <summary>
        /// Updates file with modified metadata in the specified stream.
        /// </summary>
        /// <param name="document">Stream to which to save changes, must not be <c>null</c>.</param>
        public void Save(Stream document)
        {
            CheckMetadataInternal();
            // The package check runs before the argument check, so an unrecognized format is
            // reported even when document is null.
            Guard.ThrowIfNull(document, "document");
            rootPackage.SaveToStream(document);
        }

        /// <summary>
        /// Updates file with modified metadata in the specified file.
        /// </summary>
        /// <param name="filePath">Path to file to which to save changes, must not be <c>null</c>.</param>
        public void Save(string filePath)
        {
            CheckMetadataInternal();
            Guard.ThrowIfNullOrEmpty(filePath, "filePath");
            rootPackage.SaveToFile(filePath);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (rootPackage != null)
                {
                    // Resources held by the packages are released before the source stream is
                    // closed.
                    foreach (IDisposable packadeDisposable in rootPackage.EnumerateDisposables())
                    {
                        packadeDisposable.Dispose();
                    }
                }

                // A stream passed in by the caller is left open. Only one opened from a file path
                // is disposed.
                if (documentStream != null && isLoadedFromFile)
                {
                    documentStream.Dispose();
                }
            }
        }

        /// <summary>
        /// Releases resources held by the loaded file.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Generates preview.
        /// </summary>
        /// <param name="previewOptions">Properties for preview generate.</param>
        public void GeneratePreview(PreviewOptions previewOptions)
        {
            CheckMetadataInternal();
            Guard.ThrowIfNull(previewOptions, "previewOptions");
            rootPackage.GeneratePreview(previewOptions).Generate();
        }

        /// <summary>
        /// Gets the document information.
        /// </summary>
        /// <returns>Document information.</returns>
        public IDocumentInfo GetDocumentInfo()
        {
            CheckMetadataInternal();
            return new DocumentInfo(rootPackage);
        }

        /// <summary>
        /// Copies content of the current root package to the specified target metadata
        /// package.
        /// </summary>
        /// <param name="metadata">Specific root package to where to copy data.</param>
        public void CopyTo(MetadataPackage metadata)
        {
            CheckMetadataInternal();
            rootPackage.CopyTo2(metadata);
        }

        /// <summary>
        /// Copies content of the specified properties from the current root package to the specified target metadata
        /// package.
        /// </summary>
        /// <param name="metadata">Specific root package to where to copy data.</param>
        /// <param name="tags">The list of property tags which description to copy.</param>
        /// <returns>The number of properties that were successfully copied.</returns>
        public int CopyTo(MetadataPackage metadata, List<PropertyTag> tags)
        {
            CheckMetadataInternal();
            return rootPackage.CopyPropertyTags(metadata, tags);
        }

        /// <summary>
        /// Shared guard for every operation. A null root package means the format was not
        /// recognized, so callers get the unsupported-format exception instead of a
        /// NullReferenceException.
        /// </summary>
        private void CheckMetadataInternal()
        {
			if (rootPackage == null)
				throw ExceptionFactory.CreateUnsupportedFormatException();

        }
    }
}
