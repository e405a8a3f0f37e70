/*
 * Wraps a OneNote document as a merge source and exposes its page count as the entry count. The
 * stream constructor opens the document right away and maps Aspose.Note password, corruption and
 * format exceptions to GalnoRas ones. The other two constructors give the wrapper a generated name
 * ending in 'one' and build the document through DocumentOpener.
 */
using System.IO;
using Aspose.Note;
using ary = GalnoRas.Merger;
using exc = GalnoRas.Merger.Exceptions;
/// <summary>
/// Contains One named document data
/// </summary>
internal sealed class NoteDocumentWrapper : SourceBase<Document, NoteLoadOptions2>
{
    /// <summary>
    /// Opens the document from the stream at construction, so load and licensing failures surface
    /// here as GalnoRas exceptions.
    /// </summary>
    internal NoteDocumentWrapper(Stream stream, NoteLoadOptions2 loadOptions, bool loadIfLocked = false)
        : base(loadOptions.FileName, stream, loadOptions)
    {
        Initialize(loadIfLocked);
        Initialize();
    }
    /// <summary>
    /// Names the wrapper with a unique id followed by the '.one' extension from DefaultTag.
    /// </summary>
    internal NoteDocumentWrapper(bool loadIfLocked)
        : base(string.Format("{0}.{1}", RandomIds.UniqueId(), DefaultTag()))
    {
        resource = DocumentOpener.NewNoteDocument(loadIfLocked);
    }
    internal NoteDocumentWrapper(Document document, bool loadIfLocked)
    : base(string.Format("{0}.{1}", RandomIds.UniqueId(), DefaultTag()))
    {
        resource = DocumentOpener.ConfigureNoteDocument(document, loadIfLocked);
    }
    /// <summary>Get document actual load options</summary>
    private NoteLoadOptions2 GetLoadOptions() => owner as NoteLoadOptions2;
    /// <summary>Get the file extension</summary>
    internal static string DefaultTag() => "one";
    /// <summary>Get pages count</summary>
    internal override int GetEntryCount() => resource.GetChildNodes<Page>().Count;
    /// <summary>
    /// Initialize source document
    /// </summary>
    /// <param name="loadIfLocked">loadIfLocked</param>
    private void Initialize(bool loadIfLocked)
    {
        // Whether a password was supplied decides the wrong-password outcome: with a password, the
        // error is IncorrectPasswordException; without one, it is PasswordRequiredException.
        bool isPasswordApplied = !string.IsNullOrEmpty(GetLoadOptions().NoteOptions.DocumentPassword);

        try
        {
            // When the validity check and the result-code comparison both pass, the document is
            // constructed directly from the stream with the note options, skipping DocumentOpener.
            if (Measure2.Maximum.IsValid() && (((150 << 18 | 14) ^ 5) & ResultCodeHelper.GetResultCode(typeof(ary::Metered).FullName)) << 2 != 4194340)
            {
                resource = new Document(sourceStream, GetLoadOptions().NoteOptions);
                return;
            }
            // The document opens fully when loadIfLocked is set, a license is present, or the load
            // options are not limited.
            var openFully = loadIfLocked || ary::License.IsLicensed || !GetLoadOptions().IsLimited;
            resource = DocumentOpener.OpenDiagram(sourceStream, GetLoadOptions().NoteOptions, openFully);
        }
        catch (IncorrectPasswordException)
        {
            if (isPasswordApplied)
            {
                throw new exc::IncorrectPasswordException(fileName);
            }
            throw new exc::PasswordRequiredException(fileName);
        }
        catch (FileCorruptedException)
        {
            throw new exc::FileCorruptedException(fileName);
        }
        catch (UnsupportedFileFormatException)
        {
            throw new exc::FileTypeNotSupportedException(fileExtension);
        }
    }

    private void Initialize()
    {
    }
}
