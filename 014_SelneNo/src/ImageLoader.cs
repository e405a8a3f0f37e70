/*
 * Parses one image resource block from a stream. The block is a 4-byte big-endian signature, a
 * 2-byte type id, a name-length byte and the name, padded so that the length byte plus name is
 * even. Then come a 4-byte big-endian data length and the data, padded to an even count. The
 * static constructor registers parser objects in a Hashtable keyed by the value each one reports.
 * LoadImage picks a parser by type id, falls back to ByteReaderFactory for unknown ids, and stamps
 * the result with name, id and signature.
 */
using SelneNo;

[Tag]
internal sealed class ImageLoader
{
    /// <summary>
    /// Values are cast to ChannelInfoBase on lookup, so each registered object must be one. If two
    /// parsers report an equal key, the later registration wins.
    /// </summary>
    private static readonly System.Collections.Hashtable parsers;
    private static readonly ByteReaderFactory fallbackFactory;

    static ImageLoader()
    {
        parsers = new System.Collections.Hashtable();
        fallbackFactory = new ByteReaderFactory();

        ResourceBlockParserA resourceParserA = new ResourceBlockParserA();
        EmbeddedImageReader embeddedImageReader = new EmbeddedImageReader();
        PlanarColorDecoder planarColorDecoder = new PlanarColorDecoder();
        PayloadReader2 payloadReader = new PayloadReader2();
        ImageBytesLoader imageBytesLoader = new ImageBytesLoader();
        ResolutionInfoReader resolutionInfoReader = new ResolutionInfoReader();
        DigestFactory digestFactory
            = new DigestFactory();
        PlaceableRecordParser placeableRecordParser = new PlaceableRecordParser();
        GlobalAngleParser globalAngleParser = new GlobalAngleParser();
        AltitudeReader altitudeReader = new AltitudeReader();
        BleedInfoParser bleedInfoParser = new BleedInfoParser();
        ResourceBlockParserB resourceParserB
            = new ResourceBlockParserB();
        ColorTransferBlockFactory colorTransferBlockFactory =
            new ColorTransferBlockFactory();
        LayerHeaderReader layerHeaderReader = new LayerHeaderReader();
        ShortGroupRecord shortGroupRecord = new ShortGroupRecord();
        IdRecordReader idRecordReader = new IdRecordReader();
        LayerTableReader layerTableReader
            = new LayerTableReader();
        StringTableReader stringTableReader = new StringTableReader();
        HeaderReader2 headerReader = new HeaderReader2();
        ProfileInfoParser profileInfoParser = new ProfileInfoParser();
        RecordFactory3 recordFactory = new RecordFactory3();
        PsdVersionInfoReader versionInfoReader = new PsdVersionInfoReader();
        ChannelInfoFactory channelInfoFactory = new ChannelInfoFactory();
        WatermarkRecord watermarkRecord
            = new WatermarkRecord();
        AlphaNamesBlockFactory alphaNamesBlockFactory
            = new AlphaNamesBlockFactory();
        XmpPacketLoader xmpPacketLoader
            = new XmpPacketLoader();
        ColorSpaceCodec colorSpaceCodec
            = new ColorSpaceCodec();
        UnitDecoder unitDecoder
            = new UnitDecoder();
        ResourceBlockParserC resourceParserC
            = new ResourceBlockParserC();

        // Keys are looked up with a boxed int, and Hashtable compares boxed values with Equals. A
        // key therefore matches only when it is an int of the same value.
        parsers[resourceParserA.GetResourceId()] = resourceParserA;
        parsers[embeddedImageReader.FormatCode()] = embeddedImageReader;
        parsers[planarColorDecoder.FormatCode()] = planarColorDecoder;
        parsers[payloadReader.RecordType()] = payloadReader;
        parsers[imageBytesLoader.TypeCode()] = imageBytesLoader;
        parsers[resolutionInfoReader.GetTypeId()] = resolutionInfoReader;
        parsers[digestFactory.ProtocolId()] = digestFactory;
        parsers[placeableRecordParser.GetRecordType()] = placeableRecordParser;
        parsers[globalAngleParser.TypeId()] = globalAngleParser;
        parsers[altitudeReader.GetTypeId()] = altitudeReader;
        parsers[bleedInfoParser.GetMaxSize()] = bleedInfoParser;
        parsers[resourceParserB.GetResourceId()] = resourceParserB;
        parsers[colorTransferBlockFactory.BlockTypeId()] = colorTransferBlockFactory;
        parsers[layerHeaderReader.MaxBufferSize()] = layerHeaderReader;
        parsers[shortGroupRecord.RecordType()] = shortGroupRecord;
        parsers[idRecordReader.GetRecordType()] = idRecordReader;
        parsers[layerTableReader.RecordType()] = layerTableReader;
        parsers[stringTableReader.GetTypeId()] = stringTableReader;
        parsers[headerReader.TypeCode()] = headerReader;
        parsers[profileInfoParser.GetRecordType()] = profileInfoParser;
        parsers[recordFactory.TypeCode()] = recordFactory;
        parsers[versionInfoReader.GetResourceId()] = versionInfoReader;
        parsers[channelInfoFactory.GetFormatCode()] = channelInfoFactory;
        parsers[watermarkRecord.Code()] = watermarkRecord;
        parsers[alphaNamesBlockFactory.TypeCode()] = alphaNamesBlockFactory;
        parsers[xmpPacketLoader.GetFormatCode()] = xmpPacketLoader;
        parsers[colorSpaceCodec.GetFormatCode()] = colorSpaceCodec;
        parsers[unitDecoder.TypeCode()] = unitDecoder;
        parsers[resourceParserC.GetResourceId()] = resourceParserC;
    }

    public static PsdResource LoadImage(
        SelneNo.StreamContainer stream)
    {
        if (stream == null)
        {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312871147));
        }

        // Bytes 0 to 3 hold the signature, 4 to 5 the type id, and 6 the name length.
        byte[] header = new byte[7];
        ReadBlock(stream, header, null);

        int id = ByteOrderConverter.ReadInt32BigEndian(header, 0);

        PsdResource block;
        switch (id)
        {
            case (0x3842494D): // "8BIM"
            case (0x4D655361): // "MeSa"
                {
                    int typeId = ByteOrderConverter.ReadInt16BigEndian(header, 4);
                    byte seedLen = header[6];
                    byte allocLen = seedLen;
                    // A 4-byte name reads 5 bytes, one of them padding, while a 3-byte name reads
                    // 3. Only the first seedLen bytes are decoded.
                    if ((allocLen + 1) % 2 != 0) allocLen++;
                    byte[] seed = new byte[allocLen];
                    ReadBlock(stream, seed, null);
                    string seedStr = EncodingHelper.GetEncodingByName(StringDecoder.DecodeString(312959887)).GetString(seed, 0, seedLen);
                    byte[] lengthBuf = new byte[4];
                    ReadBlock(stream, lengthBuf, null);
                    int blockbiLength = ByteOrderConverter.ReadInt32BigEndian(lengthBuf, 0);
                    // Negative lengths are rejected before any array is allocated.
                    if (blockbiLength < 0)
                    {
                        throw new PsdContextException(StringDecoder.DecodeString(312871101), null);
                    }

                    byte[] bytes = new byte[blockbiLength];
                    ReadBlock(stream, bytes, null);
                    // An odd data length is followed by one pad byte. Skipping it leaves the
                    // stream at the next block.
                    if (blockbiLength % 2 != 0)
                        stream.Seek(1, SeekOrigin.Current);

                    if (parsers.ContainsKey(typeId))
                        block = ((ChannelInfoBase)parsers[typeId]).Parse(bytes);
                    else
                        block = fallbackFactory.CreateReader(bytes);

                    // Name, id and signature are set here after parsing, whichever parser built
                    // the block.
                    block.SetName(seedStr);
                    block.SetId((short)typeId);
                    block.SetSignature(id);
                    return block;
                }

            default:
                // Any other signature is rejected after only the 7-byte header has been read.
                throw new PsdContextException(StringDecoder.DecodeString(312871166), null);
        }
    }

    /// <summary>
    /// Wraps any exception from Read in PsdContextException, keeping the original as the inner
    /// exception. Every call here passes null for resource.
    /// </summary>
    private static void ReadBlock(SelneNo.StreamContainer stream, byte[] buffer,
        PsdResource resource)
    {
        try
        {
            stream.Read(buffer);
        }
        catch (System.Exception ex)
        {
            throw new PsdContextException(StringDecoder.DecodeString(312871030), resource, ex);
        }
    }
}
