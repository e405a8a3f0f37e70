/*
 * Writes fixed header fields into a seekable stream, starting at offset 11, taking values from a
 * drawing object, a preview object and its section tables, then hands the same stream to
 * ImageWriter3 and closes that writer. Two section addresses come from entries 2 and 3 of a
 * section list, each moved by 32. The header end is derived from the classes section size.
 */
using System.IO;
using ZenviNor.FileFormats.Cad;

internal sealed partial class DwgPreviewWriter : ICloseable
{
    private EldeTix eldeTix;
    private Stream stream;
    private ObjectHeader preview;

    public DwgPreviewWriter(Stream s, EldeTix cad, ObjectHeader thumbnail)
    {
        stream = s;
        preview = thumbnail;
        SetEldeTix(cad);
    }

    protected EldeTix GetEldeTix()
    {
        return eldeTix;
    }

    private void SetEldeTix(EldeTix cadImg)
    {
        this.eldeTix = cadImg;
    }

    public void Close()
    {
        // The drawing's code page is mapped to a value and written as two bytes after the two
        // owner bytes.
        byte[] versionHeader = ByteConverter.ConvertInt16ToBytes(CodePageMapper2.ToCodePageValue(GetEldeTix().fnlw().ddsi()));
        int headerEndAndNamedObjectsDictStart = 0x120; //288
        // Example: a classes section of height 100 gives 288 + 32 + 100 = 420; with no matching
        // section, the default of 128 gives 448.
        int headerEndAndNamedObjectsDictEnd = headerEndAndNamedObjectsDictStart + 32 + this.GetClassesSectionSize();
        int classesSectionStart = this.GetClassesSectionStart();
        int previewSectionAddress = preview.GetContext().fbvt().biao()[2].GetThird() + 32;
        int addrOfAppInfoLocation = preview.GetContext().fbvt().biao()[3].GetThird() + 32;
        var payload = new byte[3];

        // The stream must support seeking; bytes from offset 11 onward are overwritten in exactly
        // this order, so adding or reordering a write shifts every later field.
        stream.Seek(11, SeekOrigin.Begin);
        stream.WriteByte((byte)preview.GetOwner().GetWidth());
        stream.WriteByte((byte)3);
        ByteConverter.WriteInteger(stream, headerEndAndNamedObjectsDictEnd, 4);
        stream.WriteByte((byte)preview.GetOwner().GetLevel());
        stream.WriteByte((byte)preview.GetOwner().GetWidth());
        stream.Write(versionHeader, 0, versionHeader.Length);
        // Three zero bytes, then two zero four-byte integers, come before the address fields.
        stream.Write(payload, 0, payload.Length);
        ByteConverter.WriteInteger(stream, 0, 4);
        ByteConverter.WriteInteger(stream, 0, 4);
        ByteConverter.WriteInteger(stream, headerEndAndNamedObjectsDictStart, 4);
        ByteConverter.WriteInteger(stream, classesSectionStart, 4);
        ByteConverter.WriteInteger(stream, 128, 4);
        ByteConverter.WriteInteger(stream, previewSectionAddress, 4);
        ByteConverter.WriteInteger(stream, addrOfAppInfoLocation, 4);
        new ImageWriter3(stream, this.GetEldeTix(), this.preview).Close();
    }

    private int GetClassesSectionSize()
    {
        // Falls back to 128 when no section has the text "AcDb:Classes"; the first matching
        // section wins.
        int size = 128;
        foreach (var section in this.preview.GetContext().fbvu().axok())
        {
            if (section.GetText() == "AcDb:Classes")
            {
                size = section.GetHeight();
                break;
            }
        }
        return size;
    }

    private int GetSummaryInfoSectionSize()
    {
        int size = 128;
        foreach (var section in this.preview.GetContext().fbvu().axok())
        {
            if (section.GetText() == "AcDb:SummaryInfo")
            {
                size = section.GetHeight();
                break;
            }
        }

        return size;
    }
}
