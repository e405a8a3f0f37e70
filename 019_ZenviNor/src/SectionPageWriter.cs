/*
 * Writes every stored section page to the stream, starting at offset 256, as a masked header
 * followed by the raw payload. The header holds five HeaderValues fields, a zero, a header
 * checksum and a data checksum, each XORed with a mask that depends on the page address. Each
 * page's key, fourth header value and address go into the list returned by biao().
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenviNor.FileFormats.Cad.Dwg.R2004;

internal sealed class SectionPageWriter : CadDwgStreamReader
{
    private readonly Stream stream;
    private readonly DwgDocumentState documentState;

    public SectionPageWriter(Stream stream, DwgDocumentState documentState)
    {
        this.documentState = documentState;
        this.stream = stream;
    }

    public override void Close()
    {
        // Bytes before offset 256 are not written here.
        int num = 256;
        this.stream.Position = 256L;
        foreach (KeyValuePair<int, PayloadHolder6> keyValuePair in this.documentState.GetEntityMap())
        {
            byte[] array = this.CreateEncryptedSectionPageHeader(keyValuePair.Value.GetContext(), keyValuePair.Value.GetPayload(), num);
            this.stream.Write(array, 0, array.Length);
            this.stream.Write(keyValuePair.Value.GetPayload(), 0, keyValuePair.Value.GetPayload().Length);
            IndexTriple2 sectionInfo = new IndexTriple2();
            sectionInfo.SetFirst(keyValuePair.Key);
            sectionInfo.SetSecond(keyValuePair.Value.GetContext().GetFourthValue());
            sectionInfo.SetThird(num);
            // The next address is the current one plus the page's fourth header value, not the
            // number of bytes just written: a page at 256 with a fourth value of 1024 is followed
            // by one at 1280.
            this.stream.Position = (long)(num += keyValuePair.Value.GetContext().GetFourthValue());
            this.documentState.GetLayerTable().biao().Add(sectionInfo);
        }
    }

    private byte[] CreateEncryptedSectionPageHeader(HeaderValues dataSection, byte[] sectionData, int assumedSectionPageAddress)
    {
        byte[] array;
        // The data checksum covers only the first third-value bytes of the payload; a payload
        // shorter than the third value makes Array.Copy throw ArgumentException.
        if (sectionData.Length != dataSection.GetThirdValue())
        {
            array = new byte[dataSection.GetThirdValue()];
            Array.Copy(sectionData, array, array.Length);
            sectionData = array;
        }
        // The mask changes with the page address, so identical headers at different offsets
        // produce different bytes.
        int num4 = 1097093995 ^ assumedSectionPageAddress;
        MemoryStream memoryStream = new MemoryStream();
        int dataChecksum = this.CalculateDataChecksum(sectionData);
        // The data checksum is computed first because it seeds the header checksum.
        int headerChecksum = this.CalculateHeaderChecksum(dataSection, dataChecksum);
        ByteConverter.WriteInteger(memoryStream, dataSection.GetFirstValue() ^ num4, 4);
        ByteConverter.WriteInteger(memoryStream, dataSection.GetSecondValue() ^ num4, 4);
        ByteConverter.WriteInteger(memoryStream, dataSection.GetThirdValue() ^ num4, 4);
        ByteConverter.WriteInteger(memoryStream, dataSection.GetFourthValue() ^ num4, 4);
        ByteConverter.WriteInteger(memoryStream, dataSection.GetFifthValue() ^ num4, 4);
        ByteConverter.WriteInteger(memoryStream, 0 ^ num4, 4);
        ByteConverter.WriteInteger(memoryStream, headerChecksum ^ num4, 4);
        ByteConverter.WriteInteger(memoryStream, dataChecksum ^ num4, 4);
        return memoryStream.ToArray();
    }

    private int CalculateDataChecksum(byte[] sectionData)
    {
        uint checksum = SectionPageDataChecksum.Calculate(0U, sectionData, (uint)sectionData.Length);
        return (int)checksum;
    }

    /// <summary>
    /// Runs over the five plain values and three zero fields, which stand in for the reserved zero
    /// and both checksum slots, seeded with the data checksum.
    /// </summary>
    private int CalculateHeaderChecksum(HeaderValues dataSection, int dataChecksum)
    {
        MemoryStream memoryStream = new MemoryStream();
        ByteConverter.WriteInteger(memoryStream, dataSection.GetFirstValue(), 4);
        ByteConverter.WriteInteger(memoryStream, dataSection.GetSecondValue(), 4);
        ByteConverter.WriteInteger(memoryStream, dataSection.GetThirdValue(), 4);
        ByteConverter.WriteInteger(memoryStream, dataSection.GetFourthValue(), 4);
        ByteConverter.WriteInteger(memoryStream, dataSection.GetFifthValue(), 4);
        ByteConverter.WriteInteger(memoryStream, 0, 4);
        ByteConverter.WriteInteger(memoryStream, 0, 4);
        ByteConverter.WriteInteger(memoryStream, 0, 4);
        byte[] output = memoryStream.ToArray();
        uint checksum = SectionPageDataChecksum.Calculate((uint)dataChecksum, output, (uint)output.Length);
        return (int)checksum;
    }
}
