/*
 * Reads an ASCII, big-endian stream as OpenType font data. LoadFontData parses the fonts through a
 * collection reader and a table builder, then stores the fonts together with the signature flags
 * and CMS containers that the builder gathered. Until LoadFontData completes, the getters return
 * null for fonts, flags and signatures, and false for the signature flag.
 */
using System.IO;
using System.Text;

internal sealed class FontReader : ByteOrderedReader
{
    private bool hasDigitalSignature;

    private System.Nullable<GalnoRas.Metadata.Formats.Font.OpenTypeDigitalSignatureFlags> digitalSignatureFlags;

    private GalnoRas.Metadata.Standards.Pkcs.Cms[] digitalSignatureContainers;

    private GalnoRas.Metadata.Formats.Font.OpenTypeFont[] openTypeFonts;

    public FontReader(Stream stream)
        : base(stream, Encoding.ASCII, GalnoRas.Metadata.Common.ByteOrder.BigEndian)
    {
        // The flag starts false and is set true only as the last step of LoadFontData.
        SetHasDigitalSignature(false);
    }

    public bool GetHasDigitalSignature()
    {
        FontReader t = this;
        return t.hasDigitalSignature;
    }

    private void SetHasDigitalSignature(bool value)
    {
        hasDigitalSignature = value;
    }

    public System.Nullable<GalnoRas.Metadata.Formats.Font.OpenTypeDigitalSignatureFlags> GetDigitalSignatureFlags()
    {
        FontReader t = this;
        return t.digitalSignatureFlags;
    }

    private void SetDigitalSignatureFlags(System.Nullable<GalnoRas.Metadata.Formats.Font.OpenTypeDigitalSignatureFlags> value)
    {
        digitalSignatureFlags = value;
    }

    public GalnoRas.Metadata.Standards.Pkcs.Cms[] GetSignatures()
    {
        FontReader t = this;
        return t.digitalSignatureContainers;
    }

    private void SetSignatures(GalnoRas.Metadata.Standards.Pkcs.Cms[] value)
    {
        digitalSignatureContainers = value;
    }

    public GalnoRas.Metadata.Formats.Font.OpenTypeFont[] GetFonts()
    {
        FontReader t = this;
        return t.openTypeFonts;
    }

    private void SetFonts(GalnoRas.Metadata.Formats.Font.OpenTypeFont[] value)
    {
        openTypeFonts = value;
    }

    public void LoadFontData()
    {
        OpenTypeCollectionReader collectionReader = new OpenTypeCollectionReader(ActiveStream());
        FontTableBuilder tableBuilder = new FontTableBuilder();
        // ReadFonts fills tableBuilder as a side effect, so the builder's signature getters are
        // read only after this call.
        GalnoRas.Metadata.Formats.Font.OpenTypeFont[] fonts = collectionReader.ReadFonts(tableBuilder);
        SetDigitalSignatureFlags(tableBuilder.GetDigitalSignatureFlags());
        SetSignatures(tableBuilder.GetSignatures());
        SetFonts(fonts);
        // The flag is set true regardless of what the builder returned. If ReadFonts throws, none
        // of the fields above change and the flag stays false.
        SetHasDigitalSignature(true);
    }
}
