/*
 * Decompresses a token-based LZ stream into caller buffers, resuming across ReadBlock calls
 * through state and the pending literal, match and offset values. Each token byte gives a literal
 * count in its low nibble and a match count in its high nibble. Literals are copied straight from
 * the stream; matches are copied from history, a window of the last 65536 output bytes. Start must
 * run first, because it creates history.
 */
using System.IO;
using ZenviNor.FileFormats.Dwf.Whip;

internal sealed class WhipDecompressor : DwfHandlerBase
{
    private readonly DecompressionOwner owner;
    /// <summary>
    /// States: 1 token, 0 literals, 3 literal extension, 2 match setup, 5 and 6 offset bytes, 7
    /// match copy, 4 match extension.
    /// </summary>
    private int state = 1;
    private int matchLength;
    private int literalLength;
    private int matchOffset;
    private CircularByteBuffer history;

    public WhipDecompressor(Stream a, DecompressionOwner b)
        : base(a)
    {
        owner = b;
    }

    public override DwfResult Start()
    {
        return Initialize();
    }

    /// <summary>
    /// Fills c from index 0 with at most a bytes and returns the count written in b.
    /// </summary>
    public override DwfResult ReadBlock(int a, out int b, byte[] c)
    {
        var num = 0;
        b = 0;
        while (true)
        {
            switch (state)
            {
                case 1:
                {
                    var num2 = (byte) BaseStream.ReadByte();
                    num++;
                    // A zero token ends the stream: the owner is cleared and one more byte is
                    // consumed.
                    if (num2 == 0)
                    {
                        owner.Clear();
                        BaseStream.ReadByte();
                        return DwfResult.DecompressionTerminated;
                    }

                    literalLength = num2 & 0xF;
                    matchLength = num2 >> 4;
                    if (literalLength == 0)
                    {
                        state = 2;
                        continue;
                    }

                    // A literal count of 15 is extended by the next byte, giving 15 to 270.
                    if (literalLength == 15)
                    {
                        state = 3;
                        continue;
                    }

                    state = 0;
                    continue;
                }
                case 0:
                {
                    // Literals are limited to the space left; if the stream returns fewer bytes,
                    // the partial block is returned and the state is kept.
                    var num3 = literalLength < a ? literalLength : a;
                    num = BaseStream.Read(c, b, num3);
                    // History drops its oldest bytes first so it never exceeds 65536; 65530 held
                    // plus 10 new drops 4.
                    if (history.GetCount() + num > 65536)
                    {
                        var num4 = num + history.GetCount() - 65536;
                        history.Consume(num4);
                    }

                    history.Append(num, c, b);
                    literalLength -= num;
                    a -= num;
                    b += num;
                    if (literalLength == 0) state = 2;
                    if (a == 0)
                        return DwfResult.Success;
                    if (num < num3)
                        return DwfResult.Success;
                    break;
                }
                case 3:
                {
                    var num5 = (byte) BaseStream.ReadByte();
                    literalLength += num5;
                    state = 0;
                    continue;
                }
                case 2:
                {
                    // Stored match counts are length minus 3. A count of 0 means no match and
                    // returns to the next token, 15 takes an extension byte for 18 to 273, and 1
                    // to 14 give 4 to 17.
                    if (matchLength == 0)
                    {
                        state = 1;
                        matchLength += 3;
                        break;
                    }

                    if (matchLength == 15)
                    {
                        state = 4;
                        matchLength += 3;
                        break;
                    }

                    state = 5;
                    matchLength += 3;
                    break;
                }
                case 5:
                {
                    var num6 = (byte) BaseStream.ReadByte();
                    matchOffset = num6;
                    state = 6;
                    break;
                }
                case 6:
                {
                    // The offset is little-endian and counts back from the newest history byte.
                    // With 100 bytes held, 0 selects index 99 and 99 selects index 0; 100 would
                    // point before the start and throws.
                    var num7 = (byte) BaseStream.ReadByte();
                    matchOffset |= num7 << 8;
                    matchOffset = history.GetCount() - 1 - matchOffset;
                    if (matchOffset < 0)
                        throw new InvalidDataException();
                    state = 7;
                    break;
                }
                case 7:
                {
                    var num8 = matchLength < a ? matchLength : a;
                    history.Peek(num8, matchOffset, c, b);
                    // Dropping old bytes shifts indexes down, so matchOffset moves by the same
                    // amount and keeps pointing at the same byte.
                    if (history.GetCount() + num8 > 65536)
                    {
                        var num9 = num8 + history.GetCount() - 65536;
                        matchOffset -= num9;
                        history.Consume(num9);
                    }

                    history.Append(num8, c, b);
                    matchLength -= num8;
                    a -= num8;
                    b += num8;
                    // Advancing the offset lets a match split across calls continue where it
                    // stopped.
                    matchOffset += num8;
                    if (matchLength == 0) state = 1;
                    if (a != 0)
                        break;
                    return DwfResult.Success;
                }
                case 4:
                {
                    var num10 = (byte) BaseStream.ReadByte();
                    matchLength += num10;
                    state = 5;
                    break;
                }
            }
        }
    }

    private DwfResult Initialize()
    {
        history = new CircularByteBuffer();
        return DwfResult.Success;
    }
}
