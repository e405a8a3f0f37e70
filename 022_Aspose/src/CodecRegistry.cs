/*
 * Parses marker segments of a JPEG 2000 codestream header and writes the decoded fields into
 * coding parameters and component layout. ReadStartOfCodestream checks for the 0xFF4F marker, sets
 * the state value read through context.Document().GetChecksum() to 2 and records the header
 * offset. ReadMarkerSegments then scans two-byte words for the next marker. It uses
 * CreateMarkerHandler to test whether that marker's allowed-state flags overlap the current state.
 * The reader callbacks in those bundles take the segment body as an array, offset and length, and
 * return false when a length or field does not fit.
 */
using System;
using System.Linq;
using Aspose.PSD.FileFormats.Jpeg2000;
using Aspose.PSD.FileFormats.Jpeg2000.OpenJpeg;

/// <summary>
/// Class implements import of JPEG2000 stream into JPEG2000 object. Provides methods for decode segments.
/// </summary>
internal sealed partial class CodecRegistry
{
    /// <summary>
    /// Shared instance returned by GetInstance; it stays null until the first call.
    /// </summary>
    static CodecRegistry instance;

    /// <summary>
    /// Initializes a new instance of the <see cref="CodecRegistry"/> class.
    /// </summary>
    public CodecRegistry()
    {
        
    }

    /// <summary>
    /// Gets the shared <see cref="CodecRegistry"/> instance.
    /// </summary>
    /// <returns>The shared instance.</returns>
    public static CodecRegistry GetInstance()
    {
        // The instance is created on the first request, and the same object is returned on every
        // later call.
        if (instance == null)
        {
            instance = new CodecRegistry();
        }
        return instance;
    }

    /// <summary>
    /// Creates the handler description for the given marker.
    /// </summary>
    /// <param name="marker">The marker.</param>
    /// <returns>The reader callback, the allowed decoder states and the marker.</returns>
    public OptionsBundle CreateMarkerHandler(ChannelOptions marker)
    {
        var selected = marker;
        // Every case fills the same three slots: the reader callback (fallback), the allowed-state
        // flags that ReadMarkerSegments masks with the current state (secondary), and the marker
        // id itself (primary).
        switch (selected)
        {
            case ChannelOptions.Siz:
                var sizOptions = new OptionsBundle();
                sizOptions.SetFallbackOptions(new ReadBlockCallback(this.ReadSiz));
                sizOptions.SetSecondaryOptions(DitherOptions.SizExpected);
                sizOptions.SetPrimaryOptions(ChannelOptions.Siz);
                return sizOptions;
            case ChannelOptions.Cod:
                var codOptions = new OptionsBundle();
                codOptions.SetFallbackOptions(new ReadBlockCallback(this.ReadCod));
                codOptions.SetSecondaryOptions(DitherOptions.MainHeader | DitherOptions.TilePartHeader);
                codOptions.SetPrimaryOptions(ChannelOptions.Cod);
                return codOptions;
            case ChannelOptions.Coc:
                var cocOptions = new OptionsBundle();
                cocOptions.SetFallbackOptions(new ReadBlockCallback(this.ReadCoc));
                cocOptions.SetSecondaryOptions(DitherOptions.MainHeader | DitherOptions.TilePartHeader);
                cocOptions.SetPrimaryOptions(ChannelOptions.Coc);
                return cocOptions;
            case ChannelOptions.Tlm:
                var tlmOptions = new OptionsBundle();
                tlmOptions.SetFallbackOptions(new ReadBlockCallback(this.ReadTlm));
                tlmOptions.SetSecondaryOptions(DitherOptions.MainHeader);
                tlmOptions.SetPrimaryOptions(ChannelOptions.Tlm);
                return tlmOptions;
            case ChannelOptions.Plm:
                var plmOptions = new OptionsBundle();
                plmOptions.SetFallbackOptions(new ReadBlockCallback(this.ReadPlm));
                plmOptions.SetSecondaryOptions(DitherOptions.MainHeader);
                plmOptions.SetPrimaryOptions(ChannelOptions.Plm);
                return plmOptions;
            case ChannelOptions.Plt:
                var pltOptions = new OptionsBundle();
                pltOptions.SetFallbackOptions(new ReadBlockCallback(this.ReadPlt));
                pltOptions.SetSecondaryOptions(DitherOptions.TilePartHeader);
                pltOptions.SetPrimaryOptions(ChannelOptions.Plt);
                return pltOptions;
            case ChannelOptions.Qcd:
                var qcdOptions = new OptionsBundle();
                qcdOptions.SetFallbackOptions(new ReadBlockCallback(this.ReadQcd));
                qcdOptions.SetSecondaryOptions(DitherOptions.MainHeader | DitherOptions.TilePartHeader);
                qcdOptions.SetPrimaryOptions(ChannelOptions.Qcd);
                return qcdOptions;
            case ChannelOptions.Qcc:
                var qccOptions = new OptionsBundle();
                qccOptions.SetFallbackOptions(new ReadBlockCallback(this.ReadQcc));
                qccOptions.SetSecondaryOptions(DitherOptions.MainHeader | DitherOptions.TilePartHeader);
                qccOptions.SetPrimaryOptions(ChannelOptions.Qcc);
                return qccOptions;
            case ChannelOptions.Rgn:
                var rgnOptions = new OptionsBundle();
                rgnOptions.SetFallbackOptions(new ReadBlockCallback(this.ReadRgn));
                rgnOptions.SetSecondaryOptions(DitherOptions.MainHeader | DitherOptions.TilePartHeader);
                rgnOptions.SetPrimaryOptions(ChannelOptions.Rgn);
                return rgnOptions;
            case ChannelOptions.Poc:
                var pocOptions = new OptionsBundle();
                pocOptions.SetFallbackOptions(new ReadBlockCallback(this.ReadPoc));
                pocOptions.SetSecondaryOptions(DitherOptions.MainHeader | DitherOptions.TilePartHeader);
                pocOptions.SetPrimaryOptions(ChannelOptions.Poc);
                return pocOptions;
            case ChannelOptions.Ppm:
                var ppmOptions = new OptionsBundle();
                ppmOptions.SetFallbackOptions(new ReadBlockCallback(this.ReadPpm));
                ppmOptions.SetSecondaryOptions(DitherOptions.MainHeader);
                ppmOptions.SetPrimaryOptions(ChannelOptions.Ppm);
                return ppmOptions;
            case ChannelOptions.Ppt:
                var pptOptions = new OptionsBundle();
                pptOptions.SetFallbackOptions(new ReadBlockCallback(this.ReadPpt));
                pptOptions.SetSecondaryOptions(DitherOptions.TilePartHeader);
                pptOptions.SetPrimaryOptions(ChannelOptions.Ppt);
                return pptOptions;
            case ChannelOptions.Crg:
                var crgOptions = new OptionsBundle();
                crgOptions.SetFallbackOptions(new ReadBlockCallback(this.ReadCrg));
                crgOptions.SetSecondaryOptions(DitherOptions.MainHeader);
                crgOptions.SetPrimaryOptions(ChannelOptions.Crg);
                return crgOptions;
            case ChannelOptions.Com:
                var comOptions = new OptionsBundle();
                comOptions.SetFallbackOptions(new ReadBlockCallback(this.ReadCom));
                comOptions.SetSecondaryOptions(DitherOptions.MainHeader | DitherOptions.TilePartHeader);
                comOptions.SetPrimaryOptions(ChannelOptions.Com);
                return comOptions;
            case ChannelOptions.Sot:
                var sotOptions = new OptionsBundle();
                sotOptions.SetFallbackOptions(new ReadBlockCallback(this.ReadSot));
                sotOptions.SetSecondaryOptions(DitherOptions.MainHeader | DitherOptions.TilePartStart);
                sotOptions.SetPrimaryOptions(ChannelOptions.Sot);
                return sotOptions;
            // Sop gets no reader callback and DitherOptions.None as its allowed states.
            case ChannelOptions.Sop:
                var sopOptions = new OptionsBundle();
                sopOptions.SetFallbackOptions(null);
                sopOptions.SetSecondaryOptions(DitherOptions.None);
                sopOptions.SetPrimaryOptions(ChannelOptions.Sop);
                return sopOptions;
            case ChannelOptions.Mct:
                var mctOptions = new OptionsBundle();
                mctOptions.SetFallbackOptions(new ReadBlockCallback(this.ReadMct));
                mctOptions.SetSecondaryOptions(DitherOptions.MainHeader | DitherOptions.TilePartHeader);
                mctOptions.SetPrimaryOptions(ChannelOptions.Mct);
                return mctOptions;
            case ChannelOptions.Cbd:
                var cbdOptions = new OptionsBundle();
                cbdOptions.SetFallbackOptions(new ReadBlockCallback(this.ReadCbd));
                cbdOptions.SetSecondaryOptions(DitherOptions.MainHeader);
                cbdOptions.SetPrimaryOptions(ChannelOptions.Cbd);
                return cbdOptions;
            case ChannelOptions.Mcc:
                var mccOptions = new OptionsBundle();
                mccOptions.SetFallbackOptions(new ReadBlockCallback(this.ReadMcc));
                mccOptions.SetSecondaryOptions(DitherOptions.MainHeader | DitherOptions.TilePartHeader);
                mccOptions.SetPrimaryOptions(ChannelOptions.Mcc);
                return mccOptions;
            case ChannelOptions.Mco:
                var mcoOptions = new OptionsBundle();
                mcoOptions.SetFallbackOptions(new ReadBlockCallback(this.ReadMco));
                mcoOptions.SetSecondaryOptions(DitherOptions.MainHeader | DitherOptions.TilePartHeader);
                mcoOptions.SetPrimaryOptions(ChannelOptions.Mco);
                return mcoOptions;
            // Any other value gets no callback and a primary of None. ReadMarkerSegments treats
            // None as an unrecognized marker, counts its two bytes and keeps scanning, provided
            // the main-header or tile-part-header flag is in the current state.
            default:
                var unknownOptions = new OptionsBundle();
                unknownOptions.SetFallbackOptions(null);
                unknownOptions.SetSecondaryOptions(DitherOptions.MainHeader | DitherOptions.TilePartHeader);
                unknownOptions.SetPrimaryOptions(ChannelOptions.None);
                return unknownOptions;
        }
    }


    /// <summary>
    /// Resynchronizes stream reader to next segment.
    /// </summary>
    /// <param name="context">The context which stores information from stream.</param>
    /// <param name="reader">The input stream.</param>
    /// <param name="marker">The marker that was found.</param>
    /// <returns><b>True</b> if the position of data stream was shifted to next segment.</returns>
    public bool ReadMarkerSegments(RenderContext2 context, CodestreamReader reader, ref uint marker)
    {
        uint segmentLength = 2u;
        uint value = 0u;
        OptionsBundle handler;
        ByteReader.ValidateArguments(context, reader);
        while (true)
        {
            // Each pass consumes two bytes; a short read means the stream ended before a known
            // marker, so false is returned.
            byte[] buffer = new byte[2];
            uint bytesRead = 0u;
            if (ByteReader.ReadBytes(reader, buffer, ref bytesRead, 2u) != 2u)
            {
                return false;
            }
            ByteReader.ReadUInt32(buffer, 0u, ref value, 2u);
            // Only words of 0xFF00 or above are treated as markers; smaller words are passed over
            // without changing segmentLength.
            if (value >= 65280u)
            {
                handler = this.CreateMarkerHandler((ChannelOptions)value);
                // The marker's allowed-state flags must overlap the current state value; otherwise
                // scanning stops with false.
                if ((context.Document().GetChecksum() & ((uint)(handler.GetSecondaryOptions()))) == 0u)
                {
                    return false;
                }
                if (handler.GetPrimaryOptions() != ChannelOptions.None)
                {
                    // Sot ends the scan without calling RecordMarker.
                    if (handler.GetPrimaryOptions() == ChannelOptions.Sot)
                    {
                        break;  
                    }
                    // The recorded start is position minus segmentLength, which reaches back two
                    // bytes for each unknown marker seen. Example: an unknown marker at offset 100
                    // followed directly by Cod leaves the reader at 104 with segmentLength 4, so
                    // 100 is recorded.
                    if (this.RecordMarker(context.Settings(), 0u, reader.GetPosition() - segmentLength, segmentLength))
                    {
                        break;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    segmentLength += 2u;
                }
            }  
        }
        // This is reached only through a break, so handler holds the known marker that ended the
        // scan, and its id is returned through marker.
        marker = (uint)(handler.GetPrimaryOptions());
        return true;
    }


    /// <summary>
    /// Reads the start of codestream marker from current position.
    /// </summary>
    /// <param name="context">The context which stores information from stream.</param>
    /// <param name="reader">The input stream.</param>
    /// <returns><b>True</b> if the stream starts with the SOC marker.</returns>
    public bool ReadStartOfCodestream(RenderContext2 context, CodestreamReader reader)
    {
        byte[] buffer = new byte[2];
        uint marker = 0u;
        uint bytesRead = 0u;
        if (ByteReader.ReadBytes(reader, buffer, ref bytesRead, 2u) != 2u)
        {
            return false;
        }
        ByteReader.ReadUInt32(buffer, 0u, ref marker, 2u);
        // The stream must open with the 0xFF4F marker; any other value returns false before the
        // context is changed.
        if (marker != 0xff4f)
        {
            return false;
        }
        // The state value is set to 2 here, and ReadMarkerSegments later masks each marker's
        // allowed-state flags against it.
        context.Document().SetChecksum(2u);
        // The reader has already moved past the two marker bytes, so position minus 2 is where the
        // marker starts; 65359 below equals 0xFF4F.
        context.Settings().SetHeaderOffset(reader.GetPosition() - 2L);
        if (!this.RecordMarker(context.Settings(), 65359u, context.Settings().GetHeaderOffset(), 2u))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Reads count step entries starting at position and lowers remaining by the bytes they take.
    /// With Base2 0 each entry is one byte whose top five bits go to the width field. Otherwise
    /// each entry is two bytes, split into the top five bits (width) and the low eleven bits
    /// (height). Entries past PaddedGridSize are read but not stored.
    /// </summary>
    private static void ReadStepSizes(byte[] data, ref int remaining, FileInfoBlock band, uint count, uint position, uint value)
    {
        uint index = 0u;
        Dimensions[] steps;

        steps = band.Entries();
        if (band.Base2() == 0u)
        {
            for(index = 0u; index < count; index++){
                ByteReader.ReadUInt32(data, position, ref value, 1u);
                position++;
                if (((long)(index)) < ImageLimits.PaddedGridSize)
                {
                    // Example: byte 0x48 gives width 9 (0x48 >> 3) and height 0.
                    steps[index].SetWidth(((int)(value >> 3)));
                    steps[index].SetHeight(0);
                }
            }
            remaining -= ((int)(count));
        }
        else
        {
            for(index = 0u; index < count; index++){
                ByteReader.ReadUInt32(data, position, ref value, 2u);
                position += 2u;
                if (((long)(index)) < ImageLimits.PaddedGridSize)
                {
                    // Example: 0x4A10 gives width 0x4A10 >> 11 = 9 and height 0x210 = 528.
                    steps[index].SetWidth(((int)(value >> 11)));
                    steps[index].SetHeight(((int)(value & 0x7ff)));
                }
            }
            remaining -= 2 * ((int)(count));
        }

        // With Base2 1 only the first entry comes from the stream, and the rest are derived from
        // it. Width drops by one every three entries and stops at zero, while height is copied.
        // Example: a first width of 10 gives 10 for entries 1 to 3, 9 for entries 4 to 6, and so
        // on. Null slots are created here because ReadQuantization allocated only the first.
        if (band.Base2() == 1u)
        {
            for(index = 1u; ((long)(index)) < ImageLimits.PaddedGridSize; index++){
                if (steps[index] == null)
                {
                    steps[index] = new Dimensions();
                }
                steps[index].SetWidth(steps[0].GetWidth() - ((int)((index - 1u) / 3u)) > 0 ? steps[0].GetWidth() - ((int)((index - 1u) / 3u)): 0);
                steps[index].SetHeight(steps[0].GetHeight());
            }
        }          
    }

    /// <summary>
    /// Parses one record into the marker entry at index, with position, value and word updated by
    /// reference as cursor and scratch. It returns false when the whole record was read and every
    /// referenced component was found. It returns true to stop, with mismatch set when a field
    /// contradicts the expected value, and cleared when the data runs short or a referenced
    /// component is not found.
    /// </summary>
    private static bool ReadComponentCollection(byte[] data, ref int remaining, Jpeg2000CodingParameters parameters, uint index, ref uint position, ref uint value, ref uint word, out bool mismatch)
    {
        mismatch = false;
        if (remaining < 3)
        {
            mismatch = false;
            return true;
        }
        ByteReader.ReadUInt32(data, position, ref value, 1u);
        position += 1u;
        // The leading byte must be 1.
        if (value != 1u)
        {
            mismatch = true;
            return true;
        }

        ByteReader.ReadUInt32(data, position, ref word, 2u);
        position += 2u;
        remaining -= 3;
        // The top bit of the word selects one- or two-byte component indices, and the low 15 bits
        // give the component count. Example: 0x8003 means three indices of two bytes each.
        uint size = 1u + ((uint)(word >> 15));
        parameters.GetMarkers()[index].ComponentCount(((int)(word & 32767)));

        // This check covers the index list plus the two-byte word that follows it.
        if (remaining < ((long)(size)) * parameters.GetMarkers()[index].ComponentCount() + 2L)
        {
            mismatch = false;
            return true;
        }
        remaining -= ((int)(((long)(size)) * parameters.GetMarkers()[index].ComponentCount())) + 2;
        // The indices must be exactly 0, 1, 2 and so on, in order; any other value is a mismatch.
        for (ushort i = 0; i < parameters.GetMarkers()[index].ComponentCount(); i++)
        {
            ByteReader.ReadUInt32(data, position, ref value, size);
            position += size;
            if (value != i)
            {
                mismatch = true;
                return true;
            }
        }

        // The second list repeats the same layout and must declare the same count as the first.
        ByteReader.ReadUInt32(data, position, ref word, 2u);
        position += 2u;
        size = 1u + ((uint)(word >> 15));
        word &= 32767;
        if (((long)(word)) != parameters.GetMarkers()[index].ComponentCount())
        {
            mismatch = true;
            return true;
        }
        
        // The extra 3 bytes are the trailing value read after the second list.
        if (remaining < ((long)(size)) * parameters.GetMarkers()[index].ComponentCount() + 3)
        {
            mismatch = false;
            return true;
        }
        remaining -= ((int)(((long)(size)) * parameters.GetMarkers()[index].ComponentCount()) + 3);

        for (ushort i = 0; i < parameters.GetMarkers()[index].ComponentCount(); i++)
        {
            ByteReader.ReadUInt32(data, position, ref value, size);
            position += size;
            if (value != i)
            {
                mismatch = true;
                return true;
            }
        }


        ByteReader.ReadUInt32(data, position, ref value, 3u);
        position += 3u;
                    
        // A set bit 16 of the three-byte value makes Irreversible false. The low byte and the
        // middle byte are ids to look up among the components. Example: 0x010203 gives
        // Irreversible false, decorrelation id 3 and offset id 2.
        parameters.GetMarkers()[index].Irreversible(((value >> 16) & 1) == 0);

        // Both references are reset first, so a null afterwards shows that the id was not found.
        parameters.GetMarkers()[index].DecorrelationComponents(null);
        parameters.GetMarkers()[index].OffsetComponents(null);
        uint opcode = (value) & 0xFF;

        // An id of 0 means no reference. Otherwise only the first GetOffset() components are
        // searched for a matching Offset(), and the first match is kept.
        if (opcode != 0)
        {
            var colorSpaces = parameters.GetComponents();
            for (ushort i = 0; i < parameters.GetOffset(); i++)
            {
                if (colorSpaces[i].Offset() == opcode)
                {
                    parameters.GetMarkers()[index].DecorrelationComponents(new[] { colorSpaces[i] });
                    break;
                }
            }

            if (parameters.GetMarkers()[index].DecorrelationComponents() == null)
            {
                mismatch = false;
                return true;
            }
        }

        opcode = (value >> 8) & 0xFF;

        if (opcode != 0)
        {

            var colorSpaces = parameters.GetComponents();
            for (ushort i = 0; i < parameters.GetOffset(); i++)
            {
                if (colorSpaces[i].Offset() == opcode)
                {
                    parameters.GetMarkers()[index].OffsetComponents(new[] { colorSpaces[i] });
                    break;
                }
            }

            if (parameters.GetMarkers()[index].OffsetComponents() == null)
            {
                mismatch = false;
                return true;
            }
        }

        return false;
    }
    
    /// <summary>
    /// Reads a stage-count byte followed by that many stage bytes. A count above 1 is accepted
    /// without reading the stages. Otherwise the length must be exactly count + 1. Tag2 of every
    /// component's band is zeroed and the ratios cleared before each stage byte goes to
    /// TileOperations.AddStage, and any failure there returns false.
    /// </summary>
    private bool ReadMco(RenderContext2 context, byte[] data, int offset, int length)
    {
        uint index,position,stageCount;
        Jpeg2000CodingParameters parameters;
        uint stage = 0;
    
        stageCount = 0u;

        this.CheckArguments(context,data);

        ChunkState state = context.Layout();
        // A state value of exactly 16 selects the parameter entry for the current page; any other
        // value selects the reader's parameters. The handlers below pick their target the same
        // way.
        parameters = context.Document().GetChecksum() == 16u ? context.DrawOptions().Entries()[context.PageNumber()] : context.Document().GetReader();
        if (length < 1)
        {
            return false;
        }
        position=(uint)offset;
        ByteReader.ReadUInt32(data, position, ref stageCount, 1u);
        position += 1u;
        if (stageCount > 1u)
        {
            return true;
        }
        // Example: one stage means a length of 2, the count byte plus one stage byte.
        if(length != ((long)(stageCount+1u))){
            return false;
        }
        FileInfoBlock[] bands = parameters.GetBands();
        for(index=0u;index < state.GetComponentCount(); index++){
            bands[index].Tag2(0u);                
        }
        parameters.SetRatios(null);
        for(index=0u;index < stageCount; index++){
            ByteReader.ReadUInt32(data, position, ref stage, 1u);
            position++; 
            if(!TileOperations.AddStage(parameters,context.Layout(),stage)){
                return false;
            }          
        }
        return true;
    }
  

    /// <summary>
    /// Expects a two-byte component count that must match the layout's count, then one byte per
    /// component, so the length must be count + 2. Bit 7 of each byte is stored as the signed flag,
    /// and the low seven bits plus one as the bit depth. For example, 0x87 gives signed 1 and depth
    /// 8.
    /// </summary>
    private bool ReadCbd(RenderContext2 context, byte[] data, int offset, int length)
    {
        uint position;
        int index = 0;
        uint componentCount,value = 0;
        uint declaredCount = 0u;
        value = 0u;
        this.CheckArguments(context, data);
        componentCount = context.Layout().GetComponentCount();
        if (length != ((long)((context.Layout().GetComponentCount() + 2u))))
        {
            return false;
        }
        position = (uint)offset;
        ByteReader.ReadUInt32(data, position, ref declaredCount, 2u);
        position += 2u;
        if (declaredCount != componentCount)
        {
            return false;
        }
        ComponentInfo[] components = context.Layout().GetComponentInfos();
        for (index = 0; index < ((long)((componentCount))); index++)
        {
            ComponentInfo component = components[index];
            ByteReader.ReadUInt32(data, position, ref value, 1u);
            position++;
            component.SetSigned(((uint)((value >> 7) & 1)));
            component.SetBitDepth(((uint)(((value & 0x7f) + 1))));
        }
        return true;
    }
    
    /// <summary>
    /// Only checks that the body holds four bytes per component; nothing is read or stored.
    /// </summary>
    private bool ReadCrg(RenderContext2 context, byte[] data, int offset, int length)
    {
        this.CheckArguments(context, data);
        uint componentCount = context.Layout().GetComponentCount();
        if (length != ((long)((componentCount * 4))))
        {
            return false;
        }

        return true;
        
    }

    /// <summary>
    /// Skips the first byte, then decodes the rest as lengths built from seven-bit groups. Each
    /// byte adds its low seven bits; a set top bit shifts the total left by seven for the next
    /// group, and a clear top bit ends the length and resets the total. The lengths are not kept,
    /// and the body is accepted only when its last byte ends a length.
    /// </summary>
    private bool ReadPlt(RenderContext2 context, byte[] data, int offset, int length)
    {
        uint packetLength,position,index,value;
        uint index0 = 0u;
        value = 0u;
        packetLength = 0u;
        this.CheckArguments(context, data);
        if (length < 1)
        {
            return false;
        }
        position = (uint)offset;
        ByteReader.ReadUInt32(data, position, ref index0, 1u);
        position++;
        // From here on, length counts only the bytes after the skipped one.
        length--;
        for (index = 0u; ((long)((index))) < length; index++)
        {
            ByteReader.ReadUInt32(data, position, ref value, 1u);
            position++;
            // Example: 0x81 then 0x05 gives 1, shifted to 128, then 133, after which the clear top
            // bit of 0x05 resets the total to 0.
            packetLength |= ((uint)(value & 0x7f));
            if ((value & 0x80) > 0u)
            {                  
                packetLength <<= 7;
            }
            else     
            {
                packetLength = 0u;
            }           
        }
        if(packetLength!=0u){
            return false;
        }
        return true;
    }
   
            
    /// <summary>
    /// Accepts any body of at least one byte without reading it.
    /// </summary>
    private bool ReadPlm(RenderContext2 context, byte[] data, int offset, int length)
    {
        this.CheckArguments(context, data);
        if (length < 1)
        {
            return false;
        }
        return true;
    }

          
    /// <summary>
    /// Checks the body layout without storing anything. After two leading bytes, the rest must be a
    /// whole number of entries whose size comes from the second byte.
    /// </summary>
    private bool ReadTlm(RenderContext2 context, byte[] data, int offset, int length)
    {
        uint position,style,tileIndexSize,pointerFlag,pointerSize,entrySize,rest;
        uint index0 = 0u;
        style = 0u;
        this.CheckArguments(context, data);
        if (length < 2)
        {
            return false;
        }
        length -=  2;
        position= ((uint)(offset));
        ByteReader.ReadUInt32(data, position, ref index0, 1u);
        position++;
        ByteReader.ReadUInt32(data, position, ref style, 1u);
        position++;
        // Bits 4-5 give the tile index size (0 to 3 bytes) and bit 6 picks a 2- or 4-byte pointer,
        // so an entry is 2 to 7 bytes and the modulo never divides by zero. Example: style 0x60
        // gives 2 + 4 = 6, so 12 remaining bytes pass and 10 fail.
        tileIndexSize = ((uint)(((style >> 4) & 3)));
        pointerFlag = ((uint)(((style >> 6) & 1)));
        pointerSize = (pointerFlag + 1u) * 2u;
        entrySize = pointerSize + tileIndexSize;
        rest = (uint)length % entrySize;
        if (rest != 0u)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Appends progression-change records to the step list of the selected parameters. Each record
    /// holds resolution start (1 byte), component start, layer end (2 bytes), resolution end (1
    /// byte), component end and progression order (1 byte). The component fields take one byte when
    /// there are at most 256 components and two otherwise.
    /// </summary>
    private bool ReadPoc(RenderContext2 context, byte[] data, int offset, int length)
    {
        this.CheckArguments(context, data);
        uint position;
        StepSize step;
        uint count;
        Jpeg2000CodingParameters parameters;
        uint value,indexSize,index,componentCount;
        StepSize[] steps;
        uint recordSize,firstIndex;
        ChunkState state =context.Layout();
        componentCount = state.GetComponentCount();
        if (componentCount <= 256u)
        {
            indexSize = 1u;
        }
        else
        {
            indexSize = 2u;
        }
        // Example: 3 components give 7-byte records, so a 14-byte body holds two records and a
        // 15-byte body is rejected.
        recordSize = 5u + 2u * indexSize;
        count = (uint)length / recordSize;
        uint rest = ((uint)length % recordSize);
        if (count <= 0u || rest != 0u)
        {
            return false;
        }
        TiffDirectory2 directory = context.DrawOptions();
        parameters = context.Document().GetChecksum() == 16u ? directory.Entries()[context.PageNumber()] : context.Document().GetReader();
        // When GetUseMct is already set, earlier records fill indices 0 to GetPrecinctSize(), so
        // new records start after them; otherwise they start at 0. Example: after a first body of
        // two records PrecinctSize is 1, and a second body of one record fills index 2 and stores
        // 2.
        firstIndex = ((uint)((parameters.GetUseMct() ? (int)parameters.GetPrecinctSize() + 1 : 0)));
        count += firstIndex;
        // The combined list may hold at most 31 entries.
        if (count >= 32u)
        {
            return false;
        }
        parameters.SetUseMct(true);
        position = ((uint)(offset));
        steps = parameters.GetSteps();
        for (index = firstIndex; index < count; index++)
        {
            step = steps[index];
            if (step == null)
            {
                steps[((long)(index))] = new StepSize();
                step = steps[((long)(index))];
            }
            value = step.ResolutionStart();
            step.ResolutionStart(ByteReader.ReadUInt32(data, position, ref value, 1u));
            position++;
            value = step.ComponentStart();
            step.ComponentStart(ByteReader.ReadUInt32(data, position, ref value, indexSize));
            position += indexSize;
            value = step.LayerEnd();
            step.LayerEnd(ByteReader.ReadUInt32(data, position, ref value, 2u));
            position += 2u;
            // Layer end is capped at GetDecompositionLevels(), and component end below at the
            // component count, rather than rejecting larger values.
            if (step.LayerEnd() > parameters.GetDecompositionLevels())
            {
                step.LayerEnd(parameters.GetDecompositionLevels());
            }
            value = step.ResolutionEnd();
            step.ResolutionEnd(ByteReader.ReadUInt32(data, position, ref value, 1u));
            position++;
            value = step.ComponentEnd();
            step.ComponentEnd(ByteReader.ReadUInt32(data, position, ref value, indexSize));
            position += indexSize;
            value = (uint)step.Progression();
            ByteReader.ReadUInt32(data, position, ref value, 1u);
            position++;
            // An undefined progression order throws instead of returning false.
            if (!Enum.IsDefined(typeof(ProgressionOrder), (int)value))
            {
                throw new Jpeg2000CustomException(StringTable.DecodeString(2109613254));
            }
            step.Progression(((ProgressionOrder)(((int)value))));
            if (step.ComponentEnd() > componentCount)
            {
                step.ComponentEnd(componentCount);
            }
        }
        // The stored value is the index of the last filled entry, not the count.
        parameters.SetPrecinctSize(count - 1u);
        return true;
    }

    /// <summary>
    /// Reads the component index (one byte for up to 256 components, two otherwise) and rejects
    /// out-of-range indices. It then reads that component's quantization from the rest of the body,
    /// which must be consumed exactly.
    /// </summary>
    private bool ReadQcc(RenderContext2 context, byte[] data, int offset, int length)
    {
        uint component = default;
        this.CheckArguments(context, data);
        uint componentCount = context.Layout().GetComponentCount();
        uint position = (uint)offset;
        if (componentCount <= 256u)
        {
            if (length < 1)
            {
                return false;
            }
            ByteReader.ReadUInt32(data,position,ref component,1u);
            position++;
            length--;
        }
        else
        {
            if (length < 2)
            {
                return false;
            }
            ByteReader.ReadUInt32(data,position,ref component,2u);
            position += 2u;
            length-=2;
        }
        if (component >= context.Layout().GetComponentCount())
        {
            return false;
        }
        if(!this.ReadQuantization(context,component,data,((int)(position)),ref length)){
            return false;
        }
        if (length != 0)
        {
            return false;
        }
        return true;
    }
 
    /// <summary>
    /// Reads quantization for component 0 from the whole body, which must be consumed exactly.
    /// </summary>
    private bool ReadQcd(RenderContext2 context, byte[] data, int offset, int length)
    {
        this.CheckArguments(context, data);
        if(!this.ReadQuantization(context,0u,data,offset,ref length)){
            return false;
        }
        if (length != 0)
        {
            return false;
        }
        // This is reached only after the body was consumed exactly.
        TileOperations.CopyTileMetadata(context);
        return true;
    }     

    /// <summary>
    /// Expects exactly a component index, a style byte and a shift byte. The style byte is read but
    /// not checked or stored; the shift byte goes to Capacity2 of that component's band.
    /// </summary>
    private bool ReadRgn(RenderContext2 context, byte[] data, int offset, int length)
    {
        uint position,indexSize;
        uint component = 0u;
        uint componentCount;
        Jpeg2000CodingParameters parameters;
        ChunkState state;
        TiffDirectory2 directory;
        uint regionStyle = 0u;
        this.CheckArguments(context, data);
        state = context.Layout();
        componentCount = state.GetComponentCount();
        if (componentCount <= 256u)
        {
            indexSize = 1u;
        }
        else
        {
            indexSize = 2u;
        }
        if (length != ((long)((2u + indexSize))))
        {
            return false;
        }
        directory = context.DrawOptions();
        parameters = context.Document().GetChecksum() == 16u ? directory.Entries()[context.PageNumber()] : context.Document().GetReader();
        position = (uint)offset;
        ByteReader.ReadUInt32(data, position, ref component, indexSize);
        position += indexSize;
        ByteReader.ReadUInt32(data, position, ref regionStyle, 1u);
        position++;
        // The length check above already guaranteed both bytes exist, so the index is checked only
        // after reading.
        if (component >= componentCount)
        {
            return false;
        }
        uint shift = parameters.GetBands()[component].Capacity2();
        parameters.GetBands()[component].Capacity2(ByteReader.ReadUInt32(data, position, ref shift, 1u));
        return true;
    }
   
    /// <summary>
    /// Throws ArgumentNullException for a null context or data and otherwise returns true; callers
    /// ignore the result and rely on the throw.
    /// </summary>
    private bool CheckArguments (RenderContext2 context, byte[] data)
    {
        if (context == null) {
            throw new ArgumentNullException (StringTable.DecodeString (2109613292));
        }
        if (data == null) {
            throw new ArgumentNullException (StringTable.DecodeString (2109613083));
        }
        return true;
    }

  
    /// <summary>
    /// Reads a fixed five-byte part and then the coding-style fields for component 0. The first
    /// byte goes to SetLayers, and the second must be a defined ProgressionOrder or an exception is
    /// thrown. The next two bytes give the decomposition levels and the fifth gives the code block
    /// height.
    /// </summary>
    private bool ReadCod(RenderContext2 context, byte[] data, int offset, int length)
    {
        uint position, index;
        Jpeg2000CodingParameters parameters;
        uint codingStyle;
        TiffDirectory2 directory;
        uint progression = 0u;
        this.CheckArguments(context, data);
        ChunkState state = context.Layout();
        directory = context.DrawOptions();
        parameters = context.Document().GetChecksum() == 16u ? directory.Entries()[context.PageNumber()] : context.Document().GetReader();
        if (length < 5)
        {
            return false;
        }
        position = (uint)offset;
        uint layers = parameters.GetLayers();
        parameters.SetLayers(ByteReader.ReadUInt32(data, position, ref layers, 1u));
        position++;
        ByteReader.ReadUInt32(data, position, ref progression, 1u);
        position++;
        if (!Enum.IsDefined(typeof(ProgressionOrder), (int)progression))
        {
            throw new Jpeg2000CustomException(StringTable.DecodeString(2109613254));
        }
        parameters.SetProgression(((ProgressionOrder)(((int)progression))));  //prg_order
        uint levels = parameters.GetDecompositionLevels();
        parameters.SetDecompositionLevels(ByteReader.ReadUInt32(data, position, ref levels, 2u));
        position += 2u;
        // A positive layer limit in the header sets the code block width; otherwise the width
        // takes the decomposition levels just read.
        if (directory.Header().GetLayerLimit() > 0)
        {
            parameters.SetCodeBlockWidth(((uint)(directory.Header().GetLayerLimit())));
        }
        else
        {
            parameters.SetCodeBlockWidth(parameters.GetDecompositionLevels());
        }
        uint height = parameters.GetCodeBlockHeight();
        parameters.SetCodeBlockHeight(ByteReader.ReadUInt32(data, position, ref height, 1u));
        position++;
        length -=  5;
        // The MinLevel bits of the first byte are copied into Length2 of every component's band
        // before ReadCodingStyle runs. ReadCodingStyle tests those bits to decide whether
        // per-level bytes follow.
        codingStyle=parameters.GetLayers() & ImageLimits.MinLevel;
        FileInfoBlock[] bands = parameters.GetBands();
        for (index = 0u; index < state.GetComponentCount(); index++)
        {
            bands[((long)(index))].Length2(((codingStyle)));
        }
        if(!ReadCodingStyle(context,0u,data,((int)(position)),ref length)){
            return false;
        }
        if (length != 0)
        {
            return false;
        }
        // This is reached only after the body was consumed exactly.
        TileOperations.CopyFirstTile(context);
        return true;
    }

    /// <summary>
    /// Reads a component index and a style byte and stores the byte in that component's band
    /// Length2. It then reads the component's coding-style fields, which see the new Length2 value.
    /// The body must be consumed exactly.
    /// </summary>
    private bool ReadCoc(RenderContext2 context, byte[] data, int offset, int length)
    {
        uint position;
        int indexSize = 0;
        uint component = 0u;
        this.CheckArguments(context, data);
        Jpeg2000CodingParameters parameters;
        ChunkState state;
        TiffDirectory2 directory;
        directory = context.DrawOptions();
        parameters = context.Document().GetChecksum() == 16u ? directory.Entries()[context.PageNumber()] : context.Document().GetReader();
        state = context.Layout();
        indexSize = state.GetComponentCount() <= 256u ? 1 : 2;
        if (length < indexSize + 1)
        {
            return false;
        }
        // Example: with at most 256 components the fixed part is 2 bytes, the index and the style
        // byte.
        length -= indexSize + 1;
        position = ((uint)(offset));
        ByteReader.ReadUInt32(data, position, ref component, ((uint)(indexSize)));
        position += ((uint)(indexSize));
        if (component >= state.GetComponentCount())
        {
            return false;
        }
        uint style = parameters.GetBands()[component].Length2();
        parameters.GetBands()[component].Length2(ByteReader.ReadUInt32(data, position, ref style, 1u));
        position++;
        if(! ReadCodingStyle(context,component,data,((int)(position)),ref length)){
            return false;
        }
        if (length != 0)
        {
            return false;
        }
        return true;
    }

 
    /// <summary>
    /// Reads one style byte into the given component's band and then the step sizes. It lowers
    /// remaining by every byte used, so callers can require it to reach zero.
    /// </summary>
    private bool ReadQuantization(RenderContext2 context, uint component, byte[] data, int offset, ref int remaining)
    {
        FileInfoBlock band;
        uint index, position;
        uint style = 0u;
        this.CheckArguments(context, data);
        uint count;
        Dimensions[] steps;
		TiffDirectory2 directory = context.DrawOptions();
        Jpeg2000CodingParameters parameters = context.Document().GetChecksum() == 16u ? directory.Entries()[context.PageNumber()] : context.Document().GetReader();
        position= ((uint)(offset));
        // An out-of-range component throws, while a short body returns false.
        if (component >= context.Layout().GetComponentCount())
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109613088));
        }
        band = parameters.GetBands()[component];
        if (remaining < 1)
        {
            return false;
        }
        remaining -= 1;
        ByteReader.ReadUInt32(data, position, ref style, 1u);
        position++;
        // The low five bits give Base2 and the upper three bits give Limit2.
        band.Base2(style & 0x1f);
        band.Limit2(style >> 5);
        // Base2 1 carries a single two-byte entry, Base2 0 one byte per entry, and any other value
        // two bytes per entry. Example: 19 bytes left with Base2 2 give 9 entries and leave 1
        // byte, which makes ReadQcd and ReadQcc return false.
        if (band.Base2() == 1u)
        {
            count = 1u;
        }
        else
            if (band.Base2() == 0u)
            {
                count = ((uint)(remaining));
            }
            else
            {
                count = ((uint)(remaining)) / 2;
            }
        steps = band.Entries();

        // Slots are allocated only up to PaddedGridSize; ReadStepSizes reads any extra entries
        // without storing them.
        for (index = 0u; index < count && ((long)(index)) < ImageLimits.PaddedGridSize; index++)
        {
            if (steps[index] == null)
            {
                steps[index] = new Dimensions();
            }
        }
        ReadStepSizes(data, ref remaining, band,  count, position, style);
        return true;
    }
               
    /// <summary>
    /// Reads five bytes into the component's band and, when Length2 has MinLevel bits set, one byte
    /// per level after them; otherwise every level gets 15 for both value and weight. It returns
    /// false when the body is too short, the level count exceeds GridSize, or the header reduction
    /// is not below the level count.
    /// </summary>
    private bool ReadCodingStyle(RenderContext2 context, uint component, byte[] data, int offset, ref int remaining)
    {
        FileInfoBlock band;	
        uint position;
        position = ((uint)(offset));
		
        this.CheckArguments(context, data);
        uint index, value;
        TiffDirectory2 directory;
        uint[] values, weights;
        directory = context.DrawOptions();
        Jpeg2000CodingParameters parameters = context.Document().GetChecksum() == 16u ? directory.Entries()[context.PageNumber()] : context.Document().GetReader();
        if (component >= context.Layout().GetComponentCount())
        {
            throw new Jpeg2000CustomException(StringTable.DecodeString(2109613131));
        }
        band = parameters.GetBands()[component];
        if (remaining < 5)
        {
            return false;
        }
        value = band.Offset2();
        // The stored byte is one less than the level count. Example: byte 5 gives Offset2 6, so
        // six per-level bytes are read below.
        band.Offset2(ByteReader.ReadUInt32(data, position, ref value, 1u));
        band.Offset2(((uint)(band.Offset2() + 1)));
        if(((long)((band.Offset2()))) > ImageLimits.GridSize){
            return false;
        }
        position++;
        // When the requested reduction is at least the level count, bit 32768 is added to the
        // state value before returning false.
        if( directory.Header().GetReduction() >= ((long)((band.Offset2())))){
            DecoderFlags flags = context.Document();
            flags.SetChecksum(((uint)((flags.GetChecksum() | 32768u))));
            return false;
        }
        value = band.Size2();
        band.Size2(ByteReader.ReadUInt32(data, position, ref value, 1u));
        position++;
        // Both this field and the next are stored as the read byte plus 2.
        band.Size2(band.Size2() + 2u);
        value = band.Flags2();
        band.Flags2(ByteReader.ReadUInt32(data, position, ref value, 1u));
        position++;
        band.Flags2(band.Flags2() + 2u);
        value = band.Mask2();
        band.Mask2(ByteReader.ReadUInt32(data, position, ref value, 1u));
        position++;
        value = band.Index();
        band.Index(ByteReader.ReadUInt32(data, position, ref value, 1u));
        position++;
        remaining -= 5; 
        values = band.Values();
        weights = band.Weights();
        if ((band.Length2() & ImageLimits.MinLevel) >0u)
        {
            if (remaining < ((long)((band.Offset2()))))
            {
                return false;
            }
            for (index = 0u; index < band.Offset2(); ++index)
            {
                ByteReader.ReadUInt32(data, position, ref value, 1u);
                position++;
                // The low nibble goes to values and the high nibble to weights; for example 0x54
                // gives value 4 and weight 5.
                values[((long)(index))] = value & 0xf;
                weights[((long)(index))] = value >> 4;
            }
            remaining -= ((int)(band.Offset2()));
        }
        else        
        {
            for (index = 0u; index < band.Offset2(); ++index)
            {
                values[((long)(index))] = 15u;
                weights[((long)(index))] = 15u;
            }
        }
        return true;
    }
}
