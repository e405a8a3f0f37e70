/*
 * Opens a note document through Aspose.Note from a stream, copying the password from the parser's
 * load options. Aspose.Note's password, format and corruption exceptions are rethrown as the
 * parser's own types, and both corruption kinds become CorruptedDocumentException.
 */
using Aspose.Note;
using GalnoRas.Parser.Exceptions;
using System.IO;

/// <summary>
/// One note document form
/// </summary>
internal static class NoteDocumentLoader
{
    public static Document LoadDocument(Stream a, GalnoRas.Parser.Options.LoadOptions s)
    {
        Aspose.Note.LoadOptions x = default(Aspose.Note.LoadOptions);
        Document y;
        try
        {
            // The stream must be seekable; it is rewound so parsing starts from the first byte
            // even if it was read before.
            a.Position = 0L;
            Aspose.Note.LoadOptions asLoadOptions = ConvertLoadOptions(s);
            x = asLoadOptions;
            Singleton<KeyedSerializer>.GetInstance().CompareEncoded<Aspose.Note.LoadOptions>(x, true, string.Empty);
            Document document = new Document(StreamHelpers.NormalizeStream(a), x);
            y = document;
        }
        catch (IncorrectPasswordException)
        {
            throw new InvalidPasswordException();
        }
        catch (UnsupportedFileFormatException)
        {
            throw new UnsupportedDocumentFormatException();
        }
        catch (FileCorruptedException)
        {
            throw new CorruptedDocumentException();
        }
        catch (IncorrectDocumentStructureException)
        {
            throw new CorruptedDocumentException();
        }

        return y;
    }

    public static Aspose.Note.LoadOptions ConvertLoadOptions(GalnoRas.Parser.Options.LoadOptions a)
    {
        Aspose.Note.LoadOptions loadOptions = new Aspose.Note.LoadOptions();
        Aspose.Note.LoadOptions asLoadOptions = loadOptions;
        // A null options object gives a null password, so callers can pass no options for
        // unprotected documents.
        string documentPassword = a == null ? null : a.Password;
        asLoadOptions.DocumentPassword = documentPassword;
        return loadOptions;
    }
}
