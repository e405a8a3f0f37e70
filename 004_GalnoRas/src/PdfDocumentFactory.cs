/*
 * Creates a blank Document or opens one from a path or stream, with or without a password. Each of
 * the five factory methods runs the result through the same license step before returning it,
 * checking license validity again on every call.
 */
using DraneZo;

internal static class PdfDocumentFactory
{
    public static Document CreateDocument()
    {
        var result = new Document();
        ApplyLicense(result, LicenseManager.IsLicenseValid());
        return result;
    }

    public static Document OpenDocument(string path)
    {
        var result = new Document(path);
        ApplyLicense(result, LicenseManager.IsLicenseValid());
        return result;
    }

    public static Document OpenDocumentFromStream(System.IO.Stream stream)
    {
        var result = new Document(stream);
        ApplyLicense(result, LicenseManager.IsLicenseValid());
        return result;
    }

    public static Document OpenDocumentFromStreamWithPassword(System.IO.Stream stream, string password)
    {
        var result = new Document(stream, password);
        ApplyLicense(result, LicenseManager.IsLicenseValid());
        return result;
    }

    public static Document OpenDocumentWithPassword(string path, string password)
    {
        var result = new Document(path, password);
        ApplyLicense(result, LicenseManager.IsLicenseValid());
        return result;
    }

    private static void ApplyLicense(Document instance, bool isLicensed)
    {
        // A shared EncoderText from LazySingleton receives the document, the license result and
        // the evaluation notice text, so every factory path treats the document the same way.
        var encoder = LazySingleton<EncoderText>.GetInstance();
        encoder.ProcessString<Document>(instance, isLicensed, RedactionProductInfo.GetInstance2().GetEvaluationNotice());
    }
}
