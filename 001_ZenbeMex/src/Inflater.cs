/// <summary>
/// Decodes a zlib-wrapped deflate stream as a resumable state machine held in Mode. Decompress
/// reads the two header bytes and an optional four-byte dictionary checksum, hands the body to
/// InflateBlocks, then checks the four-byte trailer. When input runs out it returns, and the next
/// call resumes at the saved Mode. Initialize must run first to build Blocks; SetDictionary answers
/// a dictionary request, and SyncFlush skips forward to a flush marker after an error.
/// </summary>
sealed class Inflater
{
    internal int Mode;
internal int Header;internal long Checksum;internal int SyncIndex;internal int NoWrap;internal int WindowBits;internal InflateBlocks Blocks;

    /// <summary>
    /// Passed to Blocks.edle once the body ends; element 0 is then compared with the trailer.
    /// </summary>
    internal long[] ExpectedChecksum=new long[1];

    public Inflater()
{}

    private static readonly byte[] SyncMarker={0,0,255,255};

    internal int Reset(CompressionStream stream)
{
// Restarts at header parsing, or goes straight to block decoding (Mode 7) when NoWrap indicates
// that no zlib wrapper is present.
if(stream==null||stream.cbeg==null)return -2;stream.totalIn=stream.cbed=0;stream.cbee=null;stream.cbeg.Mode=(stream.cbeg.NoWrap!=0)?7:0;stream.cbeg.Blocks.edle(stream,null);return 0;}

    internal int Free(CompressionStream stream)
{
if(Blocks!=null) Blocks.edle(stream);Blocks=null;return 0;}

    internal int Initialize(CompressionStream stream,int windowBits)
{
// A negative windowBits selects raw deflate with no header or trailer. The magnitude must be 8–15,
// giving a 1<<windowBits window (15 gives 32768 bytes). NoWrap is set on this instance but read
// through stream.cbeg, so stream.cbeg must be this instance.
stream.cbee=null;Blocks=null;NoWrap=0;if(windowBits<0){windowBits=0-windowBits;NoWrap=1;}if(windowBits<8||windowBits>15){Free(stream);return -2;}WindowBits=windowBits;stream.cbeg.Blocks=new InflateBlocks(stream,(stream.cbeg.NoWrap!=0)?null:this,1<<windowBits);Reset(stream);return 0;}

    internal int Decompress(CompressionStream stream, int flush)
{
    if (stream == null || stream.cbeg == null || stream.inputBuffer == null) return -2;
    // Each consumed byte sets result to the mapped flush value; running out before any byte is
    // read returns the initial -5.
    flush = flush == 4 ? -5 : 0; int result = -5;
    while (true)
        switch (stream.cbeg.Mode)
        {
            case 12: return 1;
            case 13: return -3;
            case 0:
                if (stream.inputAvailable == 0) return result;
                result = flush; stream.inputAvailable--; stream.totalIn++;
                var header = (stream.cbeg.Header = stream.inputBuffer[stream.inputOffset++]);
                // The low nibble must be 8, the deflate method; the high nibble plus 8 is the
                // window log, which may not exceed WindowBits. For example, 0x78 passes with
                // method 8 and log 7+8=15.
                if ((header & 15) != 8)
                {
                    // SyncIndex 5 makes SyncFlush return -3 without consuming input, whereas
                    // errors that set it to 0 allow a resync search.
                    stream.cbeg.Mode = 13; stream.cbee = StringTable2.Lookup(-2076538426); stream.cbeg.SyncIndex = 5;
                    continue;
                }
                if ((stream.cbeg.Header >> 4) + 8 > stream.cbeg.WindowBits)
                {
                    stream.cbeg.Mode = 13; stream.cbee = StringTable2.Lookup(-2076538395); stream.cbeg.SyncIndex = 5;
                    continue;
                }
                stream.cbeg.Mode = 1; continue;
            case 1:
                if (stream.inputAvailable == 0) return result;
                result = flush; stream.inputAvailable--; stream.totalIn++;
                var flags = stream.inputBuffer[stream.inputOffset++] & 255;
                // Both header bytes, read big-endian, must form a multiple of 31: 0x78 0x9C gives
                // 30876 = 31·996. Bit 32 of the flag byte requests a preset dictionary.
                if (((stream.cbeg.Header << 8) + flags) % 31 != 0)
                {
                    stream.cbeg.Mode = 13; stream.cbee = StringTable2.Lookup(-2076453419); stream.cbeg.SyncIndex = 5;
                    continue;
                }
                if ((flags & 32) == 0)
                {
                    stream.cbeg.Mode = 7;
                    continue;
                }
                stream.cbeg.Mode = 2; continue;
            case 2:
                if (stream.inputAvailable == 0) return result;
                result = flush; stream.inputAvailable--; stream.totalIn++;
                // Modes 2–5 build the dictionary checksum big-endian, one byte per state, so input
                // may end between any two bytes.
                stream.cbeg.Checksum = ((stream.inputBuffer[stream.inputOffset++]) & 255) << 24 & 4278190080L;
                stream.cbeg.Mode = 3; continue;
            case 3:
                if (stream.inputAvailable == 0) return result;
                result = flush; stream.inputAvailable--; stream.totalIn++;
                stream.cbeg.Checksum += ((stream.inputBuffer[stream.inputOffset++]) & 255) << 16 & 16711680L;
                stream.cbeg.Mode = 4; continue;
            case 4:
                if (stream.inputAvailable == 0) return result;
                result = flush; stream.inputAvailable--; stream.totalIn++;
                stream.cbeg.Checksum += ((stream.inputBuffer[stream.inputOffset++]) & 255) << 8 & 65280L;
                stream.cbeg.Mode = 5; continue;
            case 5:
                if (stream.inputAvailable == 0) return result;
                result = flush; stream.inputAvailable--; stream.totalIn++;
                stream.cbeg.Checksum += (stream.inputBuffer[stream.inputOffset++]) & 255L;
                // Return 2 asks the caller for SetDictionary, which moves on to Mode 7; calling
                // Decompress again instead lands in Mode 6, which fails.
                stream.adler = stream.cbeg.Checksum; stream.cbeg.Mode = 6; return 2;
            case 6:
                stream.cbeg.Mode = 13; stream.cbee = StringTable2.Lookup(-2076454618); stream.cbeg.SyncIndex = 0;
                return -2;
            case 7:
                // -3 switches to the error mode and 0 becomes the flush value; anything other than
                // 1, which marks the end of the body, goes back to the caller.
                result = stream.cbeg.Blocks.edle(stream, result);
                if (result == -3)
                {
                    stream.cbeg.Mode = 13; stream.cbeg.SyncIndex = 0;
                    continue;
                }
                if (result == 0) result = flush;
                if (result != 1) return result;
                result = flush;
                stream.cbeg.Blocks.edle(stream, stream.cbeg.ExpectedChecksum);
                if (stream.cbeg.NoWrap != 0)
                {
                    stream.cbeg.Mode = 12;
                    continue;
                }
                stream.cbeg.Mode = 8; continue;
            case 8:
                if (stream.inputAvailable == 0) return result;
                result = flush; stream.inputAvailable--; stream.totalIn++;
                stream.cbeg.Checksum = ((stream.inputBuffer[stream.inputOffset++]) & 255) << 24 & 4278190080L;
                stream.cbeg.Mode = 9; continue;
            case 9:
                if (stream.inputAvailable == 0) return result;
                result = flush; stream.inputAvailable--; stream.totalIn++;
                stream.cbeg.Checksum += ((stream.inputBuffer[stream.inputOffset++]) & 255) << 16 & 16711680L;
                stream.cbeg.Mode = 10; continue;
            case 10:
                if (stream.inputAvailable == 0) return result;
                result = flush; stream.inputAvailable--; stream.totalIn++;
                stream.cbeg.Checksum += ((stream.inputBuffer[stream.inputOffset++]) & 255) << 8 & 65280L;
                stream.cbeg.Mode = 11; continue;
            case 11:
                if (stream.inputAvailable == 0) return result;
                result = flush; stream.inputAvailable--; stream.totalIn++;
                stream.cbeg.Checksum += (stream.inputBuffer[stream.inputOffset++]) & 255;
                // Cast to int, so only the low 32 bits of each long are compared.
                if ((int)stream.cbeg.ExpectedChecksum[0] != (int)stream.cbeg.Checksum)
                {
                    stream.cbeg.Mode = 13; stream.cbee = StringTable2.Lookup(-2076453392); stream.cbeg.SyncIndex = 5;
                    continue;
                }
                stream.cbeg.Mode = 12; return 1;
            default: return -2;
        }
}

    internal int SetDictionary(CompressionStream stream,byte[] dictionary,int length)
{
// Valid only in Mode 6 and only when the dictionary's checksum equals the header value. A
// dictionary at least as long as the window keeps only its last (1<<WindowBits)−1 bytes: with
// WindowBits 8 and length 300, size is 255 starting at index 45.
int index=0;int size=length;if(stream==null||stream.cbeg==null||stream.cbeg.Mode!=6)return -2;if(stream.checksum.ctqn(1,dictionary,0,length)!=stream.adler)return -3;stream.adler=stream.checksum.ctqn(0,null,0,0);if(size>=1<<stream.cbeg.WindowBits){size=(1<<stream.cbeg.WindowBits)-1;index=length-size;}stream.cbeg.Blocks.edle(dictionary,index,size);stream.cbeg.Mode=7;return 0;}

    internal int SyncFlush(CompressionStream stream)
{
    if (stream == null || stream.cbeg == null) return -2;
    if (stream.cbeg.Mode != 13) { stream.cbeg.Mode = 13; stream.cbeg.SyncIndex = 0; }
    int available;
    if ((available = stream.inputAvailable) == 0) return -5;
    int position = stream.inputOffset, index = stream.cbeg.SyncIndex;
    // SyncIndex counts matched marker bytes and persists across calls. A mismatched zero restarts
    // the match partway: after 00 00 FF, a 00 gives 4−3=1 because it may start a new marker; after
    // 00 00, another 00 keeps the index at 2.
    while (available != 0 && index < 4)
    {
        if (stream.inputBuffer[position] == SyncMarker[index])
            index++;
        else if (stream.inputBuffer[position] != 0)
            index = 0;
        else
            index = 4 - index;
        position++;
        available--;
    }
    stream.totalIn += position - stream.inputOffset; stream.inputOffset = position; stream.inputAvailable = available; stream.cbeg.SyncIndex = index;
    if (index != 4) return -3;
    // Reset zeroes the totals, so they are saved and then restored; setting Mode 7 resumes block
    // decoding even for wrapped streams.
    long savedIn = stream.totalIn, savedOut = stream.cbed;
    Reset(stream);
    stream.totalIn = savedIn; stream.cbed = savedOut; stream.cbeg.Mode = 7;
    return 0;
}

    internal int Flush(CompressionStream stream)
{
if(stream==null||stream.cbeg==null||stream.cbeg.Blocks==null)return -2;return stream.cbeg.Blocks.edle();}}
