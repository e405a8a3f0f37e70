/*
 * Exposes the metadata of a CAD file as a CadPackage stored under the key "Cad" and writes edits
 * to that package back into the file. The constructor wraps the stream in a loader and registers
 * LoadCadPackage as the factory for "Cad"; each member then reaches the loaded image through the
 * loader's GetValue. Saving first copies the package fields into the image header, but only if
 * "Cad" was loaded, and then saves the image either in place or to another stream. Subclasses
 * supply the access level, and the loader is disposed together with the package.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Options;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.Cad
{
    /// <summary>
    /// Represents a base class that manages a root CAD file metadata and allows parsing of that metadata.
    /// </summary>
    [ComVisible(false)]
    public abstract class CadRootPackage : RootMetadataPackage
    {
        /// <summary>
        /// One loader over the input stream is shared by loading, preview, page listing and saving,
        /// and it is handed out for disposal by EnumerateDisposables.
        /// </summary>
        private readonly EldeTixLoader image;

        internal CadRootPackage(Stream stream)
            : base(stream)
        {
            this.image = new EldeTixLoader(stream);
            // LoadCadPackage becomes the value source for "Cad"; the CadPackage property and the
            // IsLoaded check in SaveTagsCore both use this key.
            this.AddPropertyFactory("Cad", this.LoadCadPackage, true);
        }

        /// <summary>
        /// Gets the concrete CAD-specific metadata package.
        /// </summary>
        public CadPackage CadPackage
        {
            // The value is produced by the factory registered under "Cad" in the constructor.
            get { return this.GetValue("Cad").ToClass<CadPackage>(); }
        }

        /// <summary>
        /// Creates a preview generator for the CAD image instance.
        /// </summary>
        /// <param name="previewOptions">CAD-specific preview options.</param>
        /// <returns>Preview generator for the CAD image.</returns>
        internal override PreviewGenerator4 GeneratePreview(PreviewOptions previewOptions)
        {
            return new CadPreviewGenerator(previewOptions, this.image.GetValue());
        }

        /// <summary>
        /// Gets the page size in pixels found in the document.
        /// </summary>
        /// <returns>A collection holding the size of the drawing.</returns>
        internal override ReadOnlyList<PageInfo> GetPages()
        {
            var pages = new ReadOnlyList<PageInfo>();
            // A drawing is reported as one page with page number 1; for example, an image 800 wide
            // and 600 high yields one PageInfo(800, 600, 1).
            pages.AddItem(new PageInfo(this.image.GetValue().Width, this.image.GetValue().Height, 1));

            return pages;
        }

        /// <summary>
        /// Gets list of disposable objects to be disposed while disposing the package.
        /// </summary>
        internal override IEnumerable<IDisposable> EnumerateDisposables()
        {
            yield return this.image;
        }

        /// <summary>
        /// Saves all modified metadata into the specified file.
        /// </summary>
        /// <param name="stream">A target file stream.</param>
        internal override void SaveTagsCore(Stream stream)
        {
            // If "Cad" was never loaded, the header is left as read, because no package values
            // could have been changed.
            if (this.GetPropertyMap().IsLoaded("Cad"))
            {
                this.SaveCadPackage(this.CadPackage);
            }

            // When the target is the package's own content stream, the image saves in place;
            // otherwise it writes to the given stream.
            if (stream == this.GetContentStream())
            {
                this.image.GetValue().Save();
            }
            else
            {
                this.image.GetValue().Save(stream);
            }
        }

        private void SaveCadPackage(CadPackage package)
        {
            // A missing header is created so the property assignments below have an object to
            // write into.
            if (this.image.GetValue().Header == null)
            {
                this.image.GetValue().Header = new CadHeader();
            }

            var header = this.image.GetValue().Header;
            header.PropertiesSummaryInfoWrapper.Author = package.Author;
            header.PropertiesSummaryInfoWrapper.Comments = package.Comments;
            header.PropertiesSummaryInfoWrapper.HyperlinkBase = package.HyperlinkBase;
            header.PropertiesSummaryInfoWrapper.Keywords = package.Keywords;
            header.PropertiesSummaryInfoWrapper.LastSavedBy = package.LastSavedBy;
            header.PropertiesSummaryInfoWrapper.RevisionNumber = package.RevisionNumber;
            header.PropertiesSummaryInfoWrapper.Subject = package.Subject;
            header.PropertiesSummaryInfoWrapper.Title = package.Title;
            // A null date is written as DateTime.MinValue, because the header is assigned a plain
            // DateTime taken from the nullable value.
            header.PropertiesSummaryInfoWrapper.CreateDateTime = 
                package.CreatedDateTime != null ? package.CreatedDateTime.Value : CreateDateTimeMinValue;
            header.PropertiesSummaryInfoWrapper.ModifiedDateTime = 
                package.ModifiedDateTime != null ? package.ModifiedDateTime.Value : CreateDateTimeMinValue;

            // The header collection is cleared and rebuilt, so removed custom properties disappear
            // from the file. Only string values are copied: for example, entries "Client" = "X"
            // and an integer "Count" = 5 leave just "Client" in the header.
            header.CustomProperties.Clear();
            foreach (MetadataProperty x in package.CustomProperties)
            {
                if (x.Value.Type == MetadataPropertyType.String)
                {
                    header.CustomProperties.Add(x.Name, (string)x.Value.RawValue);
                }
            }
        }

        /// <summary>
        /// Builds a fresh package, with width and height always set. The other fields are filled
        /// only as far as the header and its summary wrapper exist, so any field left unset keeps
        /// the package default.
        /// </summary>
        private CadPackage LoadCadPackage()
        {
            var package = new CadPackage(this.GetAccessLevels());
            package.SetWidth(this.image.GetValue().Width);
            package.SetHeight(this.image.GetValue().Height);

            // Without a header the package carries only width and height.
            if (this.image.GetValue().Header != null)
            {
                var header = this.image.GetValue().Header;
                package.SetAcadVersion(header.AcadVersion);

                if (header.PropertiesSummaryInfoWrapper != null)
                {
                    package.SetAuthor(header.PropertiesSummaryInfoWrapper.Author);
                    package.SetComments(header.PropertiesSummaryInfoWrapper.Comments);
                    package.SetHyperlinkBase(header.PropertiesSummaryInfoWrapper.HyperlinkBase);
                    package.SetKeywords(header.PropertiesSummaryInfoWrapper.Keywords);
                    package.SetLastSavedBy(header.PropertiesSummaryInfoWrapper.LastSavedBy);
                    package.SetRevisionNumber(header.PropertiesSummaryInfoWrapper.RevisionNumber);
                    package.SetSubject(header.PropertiesSummaryInfoWrapper.Subject);
                    package.SetTitle(header.PropertiesSummaryInfoWrapper.Title);

                    if (header.CustomProperties != null)
                    {
                        // Keys the package already holds are skipped, so an existing entry is not
                        // overwritten by the header's value.
                        foreach (string key in header.CustomProperties.Keys.Where(key => !package.CustomProperties.Contains(key)))
                        {
                            package.CustomProperties.SetValue(key, header.CustomProperties[key]);
                        }
                    }

                    // Reading the dates can throw, so the exception is caught, logged as a
                    // warning, and loading continues. If the creation date is read but the
                    // modified date fails, the creation date stays set.
                    try
                    {
                        package.SetCreatedDateTime(new DateTime?(header.PropertiesSummaryInfoWrapper.CreateDateTime));
                        package.SetModifiedDateTime(new DateTime?(header.PropertiesSummaryInfoWrapper.ModifiedDateTime));
                    }
                    catch
                    {
                        Logging.Logging.LogWarning("LoadCadPackage error: In some cases ZenviNor throws an exception on getting dates because of an incorrect date format");
                    }
                }
            }

            return package;
        }

        /// <summary>
        /// Subclasses choose the access level: Read for DWG and Full for DXF.
        /// </summary>
        internal abstract PropertyAccessLevels GetAccessLevels();

        /// <summary>
        /// Stands in for a null created or modified date when the package is written back to the
        /// header.
        /// </summary>
        private static readonly DateTime CreateDateTimeMinValue = DateTime.MinValue;
    }
}
