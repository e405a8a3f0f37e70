/*
 * Opens PDF documents through a DocumentFactory whose state is packed with a flag that is true
 * when either a metered or a regular license is present. The static constructor fixes the message
 * culture once. It uses the current thread's culture if SupportedLocales accepts it, otherwise it
 * logs a warning and uses en-US. LoadDocument turns failures into localized file exceptions.
 * LoadDocumentFromStream rewinds the stream and lets any exception from the factory propagate
 * unchanged.
 */
using DraneZo;
using GalnoRas.Annotation.Exceptions;
using GalnoRas.Annotation.Localization;
using System.Globalization;
using System.IO;
using System.Threading;

internal static class PdfDocumentLoader4
{
    private static readonly CultureInfo Culture;
    private static readonly ICultureFormatter Messages;

    static PdfDocumentLoader4()
    {
        Messages = new MessageSource();
        // Read from whichever thread first uses the class. Culture changes made afterwards do not
        // affect the messages.
        Culture = Thread.CurrentThread.CurrentCulture;
        if (!SupportedLocales.IsLocaleSupported(Culture))
        {
            Logger2.LogWarning("current culture is not supported, set default culture");
            Culture = new CultureInfo("en-US");
        }
    }

    private static DocumentFactory CreateFactory()
    {
        var factory = new DocumentFactory();
        bool isLicensed = GalnoRas.Annotation.License.HasMeteredLicense || GalnoRas.Annotation.License.HasLicense;
        // Each call builds a new factory, so the license state is re-read for every load.
        StateHelper.PackState(factory, isLicensed);

        return factory;
    }

    internal static Document LoadDocument(GalnoRas.Annotation.Document documentInfo)
    {
        Document document = null;
        try
        {
            document = CreateFactory().CreateDocument(documentInfo.Stream, documentInfo.Password);
        }
        catch (InvalidPasswordException)
        {
            // A wrong or missing password becomes a PasswordProtectedFileException.
            throw new PasswordProtectedFileException(Messages.LocalizeWithCulture("PASSWORDED.DOCUMENT", Culture));
        }
        catch
        {
            // Every other exception becomes a CorruptedOrDamagedFileException with the
            // CANNOT.OPEN.PDF message.
            throw new CorruptedOrDamagedFileException(Messages.LocalizeWithCulture("CANNOT.OPEN.PDF", Culture));
        }

        return document;
    }

    internal static Document LoadDocumentFromStream(Stream stream, string password)
    {
        // Rewinding to the start lets a stream that has already been read be loaded from its
        // beginning. Seek needs a seekable stream.
        stream.Seek(0, SeekOrigin.Begin);
        return CreateFactory().CreateDocument(stream, password);
    }
}
