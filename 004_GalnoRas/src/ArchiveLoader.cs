/*
 * Opens a compressed archive from the loader's stream, passing the load options' password as the
 * decryption password only when the document is password protected, and disposes the archive when
 * its lazily held value is released.
 */
using System;
using Aspose.Zip;
using GalnoRas.Metadata.Exceptions;
using GalnoRas.Metadata.Logging;

/// <summary>
/// Compression file format handler.
/// </summary>
internal sealed class ArchiveLoader : LazyLoader<Archive>
{
    #region Protected methods

    /// <inheritdoc/>
    protected override Archive NewArchive()
    {
        try
        {
            ArchiveLoadOptions Options;
            Options = new ArchiveLoadOptions();
            if (IsPasswordProtected())
                Options.DecryptionPassword = GetLoadOptions().Password;

            var archiveX = new Archive(GetStream(), Options);

            return archiveX;
        }
        catch(Exception)
        {
            // Any failure while opening, not just a wrong password, is logged and reported as a
            // DocumentProtectedException.
            DocumentProtectedException fileException = new DocumentProtectedException();
            Logging.LogError("Error: ", fileException);
            throw fileException;
        }
    }

    /// <inheritdoc/>
    protected override void OnValueReleased(Archive archive)
    {
        // dispose archive instance
        archive.Dispose();
    }

    #endregion
}
