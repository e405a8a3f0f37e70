/*
 * Opens named entries from an ArchiveReader and decrypts those that have a matching, enabled
 * TextRecordInfo setup. OpenEntryStream looks up the setup and reads the raw stream with afiu. It
 * then passes that stream to EncryptedStreams.DecryptStream, together with the password field and
 * the setup's language, style and size. The provider owns the reader and disposes it on release.
 */
using System.Collections.Generic;

using SelneNo.CoreExceptions;

internal sealed class ArchiveEntryProvider : SelneNo.DisposableObject
{
    private ArchiveReader archive;
    private List<TextRecordInfo> encryptionSetups;
    private string password;

    public ArchiveEntryProvider(ArchiveReader um_info, List<TextRecordInfo> encryption_setups, string name)
    {
        archive = um_info;
        encryptionSetups = encryption_setups;
        password = name;
    }

    public System.IO.Stream OpenEntryStream(string encrypted_stream_name)
    {
        TextRecordInfo setup = FindEncryptionSetup(encrypted_stream_name);
        // With no setup, or a disabled one, the raw stream is returned still open, and the caller
        // must dispose it.
        if (setup == null || !setup.GetIsEnabled())
        {
            return archive.afiu(encrypted_stream_name);
        }

        // The raw stream is disposed when this block exits, both after a successful decrypt and
        // after a failure.
        using (System.IO.Stream s = archive.afiu(encrypted_stream_name))
        {
            try
            {
                return EncryptedStreams.DecryptStream(s, password, setup.GetLanguage(), setup.GetStyle(), setup.GetSize());
            }
            catch (System.Exception ex)
            {
                // Any exception from decryption is logged at Error level with its message, then
                // replaced by IncorrectPasswordException, which does not carry the original as an
                // inner exception.
                TraceHub.TraceInfo(string.Format(StringDecoder.DecodeString(312999640), ex.Message), LogLevel.Error);
                throw new IncorrectPasswordException(StringDecoder.DecodeString(312999667));
            }
        }
    }

    private TextRecordInfo FindEncryptionSetup(string encrypted_stream_name)
    {
        TextRecordInfo result = null;
        // This is a linear scan. The first setup whose GetFontName equals the entry name wins, and
        // the result stays null if none matches.
        foreach (TextRecordInfo setup in encryptionSetups)
        {
            if (setup.GetFontName() == encrypted_stream_name)
            {
                result = setup;
                break;
            }
        }

        return result;
    }

    public List<string> GetEntryNames(string list_name, bool load_stream)
    {
        return archive.ListChildNames(list_name, load_stream);
    }

    public bool ContainsEntry(string name)
    {
        return archive.ContainsPath(name);
    }

    protected override void ReleaseManagedResources()
    {
        if (archive != null)
        {
            archive.Dispose();
        }
    }
}
