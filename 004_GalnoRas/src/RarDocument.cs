using GalnoRas.Conversion.Contracts;
using GalnoRas.Conversion.Exceptions;
using GalnoRas.Conversion.Options.Load;
using System;
using System.Collections.Generic;
using System.IO;
using Aspose.Zip.Rar;

internal sealed class RarDocument : ArchiveDocumentBase<RarArchive>, IStreamSet, IWritableConversion, IConvertibleDocument, IDisposable, IConvertTask
{
    /// <summary>
    /// Loads the archive from the content, passing the password from the load options.
    /// </summary>
    public override void Dispose3()
    {
        archive = LoaderFactory2.LoadRarArchiveWithOptions((Stream)Content(), GetRarLoadOptions());
    }

    /// <summary>
    /// Provides DocumentInfo instance containing various information about the document
    /// </summary>
    /// <returns>DocumentInfo</returns>
    public override IDocumentInfo DocumentInfo()
    {
        var type = FileType();
        return new RarDocumentInfo(type, Length());
    }

    /// <summary>
    /// An archive is reported as one page.
    /// </summary>
    public override int PageCount()
    {
        return 1;
    }

    /// <summary>
    /// Gets all archived files
    /// </summary>
    public IEnumerable<INamedStream> GetFiles()
    {
        foreach (var entry in GetArchive().Entries)
        {
            // Only file entries are yielded.
            if (entry.IsDirectory) continue;//skip RAR directories

            // Each entry is extracted fully into memory, and the caller owns the returned stream.
            var memoryStream = new MemoryStream();

            // The check runs per entry, so earlier unencrypted files may already have been yielded
            // before this throws.
            if (entry is RarArchiveEntryEncrypted && string.IsNullOrEmpty(((CompressionLoadOptions)LoadOptions())?.Password))
                throw new PasswordRequiredException();

            entry.Extract(memoryStream, null);
            memoryStream.Seek(0, SeekOrigin.Begin);
            yield return new NamedStreamEntry(entry.Name, memoryStream);
        }
    }

    /// <summary>
    /// Adds the file to container
    /// </summary>
    /// <param name="fileName">Added file name</param>
    /// <param name="fileContents">Added file stream</param>
    public void AddFile(string fileName, Stream fileContents)
    {
        throw new NotImplementedException("Adding files to RAR is not supported at the moment.");
    }

    private RarArchiveLoadOptions GetRarLoadOptions()
    {
        var options = new RarArchiveLoadOptions();

        var loadOptions = (CompressionLoadOptions)LoadOptions();
        if (loadOptions != null)
        {
            //set password from the load options if not null
            if (!string.IsNullOrEmpty(loadOptions.Password))
                options.DecryptionPassword = loadOptions.Password;
        }

        return options;
    }
}
