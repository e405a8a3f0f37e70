/*
 * Ties a project document stream to a CachedDocumentReader, which supplies the protection check,
 * the properties package and the write-back of changed properties. Saving refuses protected
 * documents, runs the base save, makes sure the reader is loaded, empties the target stream and
 * writes the reader's content into it.
 */
using System;
using System.IO;

using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Options;

namespace GalnoRas.Metadata.Formats.Document
{
    /// <remarks>
    /// https://fileformats.fandom.com/wiki/Microsoft_Project
    /// </remarks>
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public class ProjectManagementRootPackage : DocumentRootPackage<ProjectManagementPackage>
    {
        private readonly CachedDocumentReader _reader;

        internal ProjectManagementRootPackage(Stream stream, LoadOptions loadOptions) : base(stream)
        {
            _reader = new CachedDocumentReader(stream, loadOptions);
        }

        internal override bool _IsEncrypted => _reader.IsProtected();

        internal override FileTypePackage GetFileTypePackage() => new FileTypePackage(
            FileFormat.ProjectManagement, "application/vnd.ms-project", GetFileExtension());

        internal override ProjectManagementPackage CreateProperties() => _reader.Read();

        internal override void ApplyProperties(ProjectManagementPackage package) => _reader.Write(package);

        internal override void _Save(Stream stream)
        {
            // Saving password-protected files is not supported yet
            if (_IsEncrypted)
                throw new NotSupportedException("Saving password-protected project files is not supported yet");

            base._Save(stream);

            // The reader is loaded before the target is truncated, so its content survives if the
            // target is the stream it reads from. Emptying the target first keeps shorter output
            // from leaving old trailing bytes behind.
            _reader.EnsureLoaded();

            // Clear the stream before writing
            stream.SetLength(0);

            _reader.SaveTo(stream);
        }
    }
}
