/*
 * Loads a stream into a given document: Open first resets the document's fields with a fresh
 * LoadContext and then runs DocumentParser3 over the stream with the user's load options.
 * GetStream decrypts using the file's encryption info and the password from those same options.
 */
using System.IO;

using ZenbeMex;
using ZenbeMex.Loading;

internal sealed class DocumentLoader4 : IStreamHandle
{
    private readonly LoadOptions userOptions;
    private readonly Stream SynthesizedStream;
    private readonly FileFormatInfo m_info;
    [XAttr.Ignore]
    private readonly ZenbeMex.Document doc;

    internal DocumentLoader4(Stream stream, LoadOptions o, FileFormatInfo info, ZenbeMex.Document d)
    {
        userOptions = o;
        SynthesizedStream = stream;
        m_info = info;
        doc = d;
    }

    public void Open()
    {
        doc.InitFields(new LoadContext());
        DocumentParser3 t = new DocumentParser3(SynthesizedStream, doc, userOptions);
        t.Read();
    }

    public bool IsOpen()
    {
        // True only when format info is present and marks the file as encrypted.
        return m_info != null && m_info.IsEncrypted;
    }

    public Stream GetStream()
    {
        return ZenbeMex.DigitalSignatures.DigitalSignatureUtil.Decrypt(m_info.GetEncryptionInfo(), userOptions.Password);
    }
}
