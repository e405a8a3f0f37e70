/*
 * Creates DraneZo Document instances from a stream, from a stream with a password or load options,
 * or from scratch, each through a newly built DocumentFactory. Before any factory is used,
 * LicensePdfDocumentFactory packs the factory, the license flag and the encoded license path into
 * an object array and passes it to licenseHandler.Equals. RegisterDocument does the same for a
 * document it is given. CreateDefaultDocument uses a license flag of true and an empty path.
 */
using DraneZo;
using System.IO;
using System.Text;

/// <summary>Provides methods to create PDF documents.</summary>
internal static class PdfDocumentLoader2
{
  private static readonly object licenseHandler;

  public static Document OpenDocument(Stream input, bool license, string licensePath)
  {
    return PdfDocumentLoader2.GetFactory(license, licensePath).CreateDocument(input);
  }

  public static Document OpenDocumentWithOptions(Stream input, LoadOptions options, bool license, string licensePath)
  {
    DocumentFactory factory = PdfDocumentLoader2.GetFactory(license, licensePath);
    // When options is null, the plain stream overload is used.
    return options != null ? factory.CreateDocument(input, options) : factory.CreateDocument(input);
  }

  public static Document OpenDocumentWithPassword(
    Stream input,
    string password,
    bool license,
    string licensePath)
  {
    DocumentFactory factory = PdfDocumentLoader2.GetFactory(license, licensePath);
    // When the password is null or empty, the stream is opened without a password.
    return !string.IsNullOrEmpty(password) ? factory.CreateDocument(input, password) : factory.CreateDocument(input);
  }

  public static Document CreateDocument2(bool license, string licensePath)
  {
    return PdfDocumentLoader2.GetFactory(license, licensePath).CreateDocument();
  }

  public static Document CreateDefaultDocument() => PdfDocumentLoader2.GetFactory(true, string.Empty).CreateDocument();

  public static void RegisterDocument(Document notUsed, bool license, string licensePath)
  {
    byte[] numArray = PdfDocumentLoader2.EncodeLicensePath(licensePath);
    object[] objArray = new object[3]
    {
      (object) notUsed,
      (object) license,
      (object) numArray
    };
    PdfDocumentLoader2.licenseHandler.Equals((object) objArray);
  }

  private static DocumentFactory GetFactory(bool license, string licensePath)
  {
    // A new factory is built on each call, so no factory is shared between loads.
    DocumentFactory factory = new DocumentFactory();
    PdfDocumentLoader2.LicensePdfDocumentFactory(factory, license, licensePath);
    return factory;
  }

  private static void LicensePdfDocumentFactory(
    DocumentFactory notUsed,
    bool license,
    string licensePath)
  {
    byte[] numArray = PdfDocumentLoader2.EncodeLicensePath(licensePath);
    object[] objArray = new object[3]
    {
      (object) notUsed,
      (object) license,
      (object) numArray
    };
    PdfDocumentLoader2.licenseHandler.Equals((object) objArray);
  }

  private static byte[] EncodeLicensePath(string x)
  {
    // A null path makes Encoding.UTF8.GetBytes throw ArgumentNullException.
    byte[] bytes = Encoding.UTF8.GetBytes(x);
    for (int index = 0; index < bytes.Length; ++index)
      bytes[index] = (byte) (bytes[index] ^ 417);
    return bytes;
  }
}
