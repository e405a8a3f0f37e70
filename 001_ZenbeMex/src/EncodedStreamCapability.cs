/*
 * Sorts theme font properties into groups, buffers a block codec with padding, implements a
 * SHA-512 compression core, and supplies small string, visitor, arithmetic, record-group and
 * save-option helpers. ThemeFontResolver reads every property once in its constructor and only
 * answers queries afterwards. BlockCipherStream keeps one block in its buffer between
 * TransformBlock calls so that TransformFinalBlock can add or strip padding. Sha512DigestBase
 * gathers bytes into 64-bit words, runs Compress every 16 words, and Finish pads the message and
 * appends its length. RecordGroup writes a 16-bit type code and a length-prefixed run of records,
 * and Read parses that layout back under the same checks as the constructor.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using ZenbeMex.Saving;
using ZenbeMex.Themes;

/// <summary>
/// Sorts font properties into groups and resolves the font to use for a script.
/// </summary>
internal sealed class ThemeFontResolver
{
    /// <summary>
    /// The fields below are written only by the constructor; ids that never occur leave fonts null,
    /// the script kind at its default and both tri-state flags at Null.
    /// </summary>
    private readonly FontInfo4 primaryFont;
    private readonly FontInfo4 secondaryFont;
    private readonly FontInfo4 asciiFont;
    private readonly FontInfo4 farEastFont;
    private readonly ScriptKind scriptKind;
    private readonly bool locked;
    private readonly TriState asciiThemeFlag = TriState.Null;
    private readonly TriState farEastThemeFlag = TriState.Null;
    /// <summary>
    /// List capacities are only initial sizes; each list grows if more ids arrive.
    /// </summary>
    private readonly List<TaggedValue3> mainItems = new List<TaggedValue3>(30);
    private readonly List<TaggedValue3> headerItems = new List<TaggedValue3>(6);
    private readonly List<TaggedValue3> footerItems = new List<TaggedValue3>(5);

    /// <summary>
    /// Creates an instance from the given font properties.
    /// </summary>
    /// <param name="properties">The font properties to sort.</param>
    /// <param name="theme">The document theme.</param>
    internal ThemeFontResolver(FontProperties properties, Theme theme)
    {
        // Two passes over each property: the first switch replaces certain wrapped booleans with
        // their resolved form, and the second routes the property to a list or a field. Ids absent
        // from the second switch are dropped.
        for (int i = 0; i < properties.GetPropertyCount(); i++)
        {
            int propId = properties.GetPropertyId(i);
            object propObj = properties.GetPropertyObject(i);

            switch (propId)
            {
                case 60:
                case 70:
                case 250:
                case 260:
                case 440:
                    // The resolved object is put back into propObj, so the group lists and the
                    // locked flag below see the resolved value. Id 440 casts it to
                    // BoolValueWrapper again, so Resolve must yield that type for id 440 or the
                    // cast throws.
                    propObj = ((BoolValueWrapper)propObj).Resolve((IPropertyStore)properties, propId);
                    break;
            }

            switch (propId)
            {
                case 10:
                case 12:
                case 13:
                case 14:
                case 15:
                case 20:
                case 30:
                case 40:
                case 45:
                case 50:
                case 80:
                case 90:
                case 100:
                case 110:
                case 120:
                case 130:
                case 132:
                case 140:
                case 150:
                case 160:
                case 170:
                case 180:
                case 200:
                case 210:
                case 220:
                case 290:
                case 300:
                case 310:
                case 330:
                case 360:
                case 370:
                case 450:
                case 770:
                case 780:
                case 880:
                    // Repeated ids are all appended, so a list can hold the same id more than
                    // once.
                    mainItems.Add(new TaggedValue3(propId, propObj));
                    break;
                case 265:
                    // Ids 265 and 268 are not in the first switch, so GetValue runs on the wrapper
                    // as given. A later duplicate overwrites an earlier one.
                    asciiThemeFlag = ((BoolValueWrapper)propObj).GetValue()
                        ? TriState.True
                        : TriState.False;
                    break;
                case 268:
                    farEastThemeFlag = ((BoolValueWrapper)propObj).GetValue()
                        ? TriState.True
                        : TriState.False;
                    break;
                case 440:
                    // Id 440 both joins the main group and sets the locked flag, which reads the
                    // wrapper returned by Resolve in the first switch.
                    mainItems.Add(new TaggedValue3(propId, propObj));
                    locked = ((BoolValueWrapper)propObj).GetValue();
                    break;
                case 240:
                    farEastFont = (FontInfo4)propObj;
                    break;
                case 235:
                    asciiFont = (FontInfo4)propObj;
                    break;
                case 400:
                    scriptKind = (ScriptKind)propObj;
                    break;
                case 230:
                    headerItems.Add(new TaggedValue3(propId, propObj));
                    // The primary font is also kept in the header group, and the secondary font in
                    // the footer group below, so a caller can reach them either way.
                    primaryFont = (FontInfo4)propObj;
                    break;
                case 60:
                case 70:
                case 190:
                case 380:
                case 390:
                    headerItems.Add(new TaggedValue3(propId, propObj));
                    break;
                case 270:
                    footerItems.Add(new TaggedValue3(propId, propObj));
                    secondaryFont = (FontInfo4)propObj;
                    break;
                case 250:
                case 260:
                case 340:
                case 350:
                    footerItems.Add(new TaggedValue3(propId, propObj));
                    break;
            }
        }
    }

    /// <summary>
    /// Returns the font to use for the given script.
    /// </summary>
    internal FontInfo4 ResolveFont(ScriptKind script)
    {
        // Passes all four fonts as they stand, nulls included, and leaves the choice by script to
        // the helper.
        return DocumentHelpers.PickForScript(script, primaryFont, secondaryFont, asciiFont, farEastFont);
    }

    internal FontInfo4 GetPrimaryFont()
    {
        return primaryFont;
    }

    internal FontInfo4 GetAsciiFont()
    {
        return asciiFont;
    }

    internal FontInfo4 GetFarEastFont()
    {
        return farEastFont;
    }

    /// <summary>
    /// Returns the script kind read from id 400, despite the method's name.
    /// </summary>
    internal ScriptKind GetThemeColors()
    {
        return scriptKind;
    }

    internal bool IsLocked()
    {
        return locked;
    }

    internal TriState GetAsciiThemeFlag()
    {
        return asciiThemeFlag;
    }

    internal TriState GetFarEastThemeFlag()
    {
        return farEastThemeFlag;
    }

    internal IList<TaggedValue3> GetMainItems()
    {
        // Returns the internal list itself, not a copy, so a caller that adds or removes items
        // changes what later callers see; the same holds for the header and footer getters.
        return mainItems;
    }

    internal IList<TaggedValue3> GetHeaderItems()
    {
        return headerItems;
    }

    internal IList<TaggedValue3> GetFooterItems()
    {
        return footerItems;
    }

    /// <summary>
    /// Whether either of the two theme flags is set.
    /// </summary>
    internal bool HasThemeFont()
    {
        // A flag left at Null, because its id was missing, counts the same as False.
        return asciiThemeFlag == TriState.True || farEastThemeFlag == TriState.True;
    }
}

/// <summary>
/// Runs a block codec over buffered input and applies padding to the final block.
/// </summary>
internal sealed class BlockCipherStream : BufferedBlockCipherBase
{
    /// <summary>
    /// Only the padding is stored here; codec, buffer, bufferOffset and forEncryption belong to the
    /// base class.
    /// </summary>
    private readonly ITextWriter padding;

    /// <summary>
    /// Creates a new instance with the given padding.
    /// </summary>
    /// <param name="codec">Block codec.</param>
    /// <param name="padding">Padding scheme.</param>
    public BlockCipherStream(IBlockCodec codec, ITextWriter padding)
    {
        this.codec = codec;
        this.padding = padding;
        // The buffer holds exactly one codec block, and bufferOffset counts how many of its bytes
        // are filled.
        buffer = new byte[codec.Size()];
        bufferOffset = 0;
    }

    /// <summary>
    /// Creates a new instance with the default padding.
    /// </summary>
    /// <param name="codec">Block codec.</param>
    public BlockCipherStream(IBlockCodec codec) : this(codec, new DefaultPadding()) { }

    public override void SetTransformMode(bool forEncryption, BlockOptions options)
    {
        this.forEncryption = forEncryption;
        // Reset runs before the codec is set up, so bytes buffered under the previous mode are
        // discarded.
        Reset();

        padding.Init();

        codec.Process(forEncryption, options);
    }

    public override int GetOutputSize(int length)
    {
        // Rounds the total buffered plus new bytes up to a block boundary. With a 16-byte block, 5
        // buffered and 11 new give 16, which leaves no remainder, so encryption returns 32 for a
        // whole padding block and decryption returns 16. With 20 new bytes the total is 25,
        // remainder 9, result 25 - 9 + 16 = 32.
        int resultVal = length + bufferOffset;
        int resultOverhead = resultVal % buffer.Length;

        if (resultOverhead == 0)
        {
            if (forEncryption)
                return resultVal + buffer.Length;

            return resultVal;
        }

        return resultVal - resultOverhead + buffer.Length;
    }

    public override int GetPreviousBoundary(int length)
    {
        // Gives how many bytes TransformBlock may emit now. A total that is an exact multiple
        // still holds one block back: 32 gives 16, and 25 gives 16. That held block is what
        // TransformFinalBlock pads or unpads.
        int resultVal = length + bufferOffset;
        int resultOverhead = resultVal % buffer.Length;

        if (resultOverhead == 0)
            return resultVal - buffer.Length;
        return resultVal - resultOverhead;
    }

    public override int TransformBlock(byte[] input, int offset, int count, byte[] output, int outOffset)
    {
        // A count of zero is allowed and just buffers nothing.
        if (count < 0)
            throw new ArgumentException(StringTable2.Lookup(-2076847602));

        int resultBlockSize = GetBlockSize();
        int processedBytes = GetPreviousBoundary(count);

        // The output size is checked before any bytes move, so a short output array throws without
        // changing the buffer.
        if ((processedBytes > 0) && (outOffset + processedBytes) > output.Length)
            throw new CryptoDataException(StringTable2.Lookup(-2076847580));

        int resultLength = 0;

        int restBufferSize = buffer.Length - bufferOffset;

        // When the new bytes fit the buffer exactly they are only buffered, which leaves a full
        // block waiting for the next call or the final block.
        if (count > restBufferSize)
        {
            // Tops up the partly filled buffer, processes it as one block, and then carries on
            // from the input directly.
            Array.Copy(input, offset, buffer, bufferOffset, restBufferSize);

            resultLength += codec.Process(buffer, 0, output, outOffset);
            bufferOffset = 0;

            count -= restBufferSize;
            offset += restBufferSize;

            // Uses strictly greater so that the last full block of input is copied into the buffer
            // instead of processed. For decryption this block must stay behind for padding
            // removal.
            while (count > buffer.Length)
            {
                resultLength += codec.Process(input, offset, output, outOffset + resultLength);

                count -= resultBlockSize;
                offset += resultBlockSize;
            }
        }

        // The remainder, always between 1 and one block when the loop ran, becomes the new
        // buffered content.
        Array.Copy(input, offset, buffer, bufferOffset, count);
        bufferOffset += count;

        return resultLength;
    }

    public override int TransformFinalBlock(byte[] arrayOut, int offset)
    {
        int inputBlockSize = codec.Size();
        int resultLength = 0;

        if (forEncryption)
        {
            // Encryption with a full buffer emits that block first, so padding goes into an empty
            // buffer and becomes a whole extra block. Two blocks of room are needed: with a
            // 16-byte block and offset 0, arrayOut must hold at least 32 bytes.
            if (bufferOffset == inputBlockSize)
            {
                if ((offset + 2 * inputBlockSize) > arrayOut.Length)
                {
                    Reset();
                    throw new CryptoDataException(StringTable2.Lookup(-2076847580));
                }

                resultLength = codec.Process(buffer, 0, arrayOut, offset);
                bufferOffset = 0;
            }

            // The padding fills the buffer from bufferOffset to its end, so the buffer always ends
            // up as one complete block.
            padding.AddPadding(buffer, bufferOffset);

            resultLength += codec.Process(buffer, 0, arrayOut, offset + resultLength);
            Reset();
        }
        else
        {
            // Decryption accepts only exactly one full buffered block; any other fill means the
            // ciphertext was not a whole number of blocks.
            if (bufferOffset == inputBlockSize)
            {
                // Decrypts in place, so the plaintext block can be measured for padding before
                // anything is copied out.
                resultLength = codec.Process(buffer, 0, buffer, 0);
                bufferOffset = 0;
            }
            else
            {
                Reset();
                throw new CryptoDataException(StringTable2.Lookup(-2076846221));
            }

            try
            {
                // PadCount inspects the decrypted block; subtracting its result leaves only the
                // message bytes, and for a 16-byte block with 4 padding bytes, 12 bytes are
                // copied.
                resultLength -= padding.PadCount(buffer);

                Array.Copy(buffer, 0, arrayOut, offset, resultLength);
            }
            finally
            {
                // The finally resets the state even if PadCount rejects the padding, so the stream
                // is reusable after an error.
                Reset();
            }
        }

        return resultLength;
    }
}

/// <summary>
/// Base for SHA-512 family digests.
/// </summary>
internal abstract class Sha512DigestBase : IByteStream, INodeCloner
{
    /// <summary>
    /// byteBuffer collects up to 8 bytes of a partial word. byteCount1 counts message bytes, and
    /// byteCount2 receives the high bits moved out of it so the pair forms a 128-bit bit-length.
    /// </summary>
    private byte[] byteBuffer;
    private int byteBufferOffset;
    private long byteCount1;
    private long byteCount2;
    internal ulong state0;
    internal ulong state1;
    internal ulong state2;
    internal ulong state3;
    internal ulong state4;
    internal ulong state5;
    internal ulong state6;
    internal ulong state7;
    /// <summary>
    /// Slots 0 to 15 hold the current block's words and slots 16 to 79 the expanded schedule;
    /// wordOffset counts the words loaded so far.
    /// </summary>
    private readonly ulong[] words = new ulong[80];
    private int wordOffset;

    public abstract string GetText();

    public abstract int GetPosition();

    public abstract int ReadInto(byte[] output, int outOff);

    public abstract INodeCloner Copy();

    public abstract void RestoreFrom(INodeCloner other);

    internal Sha512DigestBase()
    {
        byteBuffer = new byte[8];

        // Flush clears buffers and counters but not state0 to state7, so a derived class must set
        // the starting state words.
        Flush();
    }

    internal Sha512DigestBase(Sha512DigestBase t)
    {
        // The words array is already created by its field initializer, so only the byte buffer
        // needs sizing before the copy.
        byteBuffer = new byte[t.byteBuffer.Length];

        CopyStateFrom(t);
    }

    /// <summary>
    /// One constant per round, indexed by t in Compress; all 80 are used once per block.
    /// </summary>
    internal static readonly ulong[] roundConstants = {
        0x428a2f98d728ae22, 0x7137449123ef65cd, 0xb5c0fbcfec4d3b2f, 0xe9b5dba58189dbbc,
        0x3956c25bf348b538, 0x59f111f1b605d019, 0x923f82a4af194f9b, 0xab1c5ed5da6d8118,
        0xd807aa98a3030242, 0x12835b0145706fbe, 0x243185be4ee4b28c, 0x550c7dc3d5ffb4e2,
        0x72be5d74f27b896f, 0x80deb1fe3b1696b1, 0x9bdc06a725c71235, 0xc19bf174cf692694,
        0xe49b69c19ef14ad2, 0xefbe4786384f25e3, 0x0fc19dc68b8cd5b5, 0x240ca1cc77ac9c65,
        0x2de92c6f592b0275, 0x4a7484aa6ea6e483, 0x5cb0a9dcbd41fbd4, 0x76f988da831153b5,
        0x983e5152ee66dfab, 0xa831c66d2db43210, 0xb00327c898fb213f, 0xbf597fc7beef0ee4,
        0xc6e00bf33da88fc2, 0xd5a79147930aa725, 0x06ca6351e003826f, 0x142929670a0e6e70,
        0x27b70a8546d22ffc, 0x2e1b21385c26c926, 0x4d2c6dfc5ac42aed, 0x53380d139d95b3df,
        0x650a73548baf63de, 0x766a0abb3c77b2a8, 0x81c2c92e47edaee6, 0x92722c851482353b,
        0xa2bfe8a14cf10364, 0xa81a664bbc423001, 0xc24b8b70d0f89791, 0xc76c51a30654be30,
        0xd192e819d6ef5218, 0xd69906245565a910, 0xf40e35855771202a, 0x106aa07032bbd1b8,
        0x19a4c116b8d2d0c8, 0x1e376c085141ab53, 0x2748774cdf8eeb99, 0x34b0bcb5e19b48a8,
        0x391c0cb3c5c95a63, 0x4ed8aa4ae3418acb, 0x5b9cca4f7763e373, 0x682e6ff3d6b2b8a3,
        0x748f82ee5defb2fc, 0x78a5636f43172f60, 0x84c87814a1f0ab72, 0x8cc702081a6439ec,
        0x90befffa23631e28, 0xa4506cebde82bde9, 0xbef9a3f7b2c67915, 0xc67178f2e372532b,
        0xca273eceea26619c, 0xd186b8c721c0c207, 0xeada7dd6cde0eb1e, 0xf57d4f7fee6ed178,
        0x06f067aa72176fba, 0x0a637dc5a2c898a6, 0x113f9804bef90dae, 0x1b710b35131c471b,
        0x28db77f523047d84, 0x32caab7b40c72493, 0x3c9ebe0a15c9bebc, 0x431d67c49c100d4c,
        0x4cc5d4becb3e42b6, 0x597f299cfc657e2a, 0x5fcb6fab3ad6faec, 0x6c44198c4a475817,
    };

    protected void CopyStateFrom(Sha512DigestBase t)
    {
        // Copies every field, including the partial word and the schedule, so the copy continues
        // hashing from exactly the same point.
        Array.Copy(t.byteBuffer, 0, byteBuffer, 0, t.byteBuffer.Length);
        this.byteBufferOffset = t.byteBufferOffset;
        this.byteCount1 = t.byteCount1;
        this.byteCount2 = t.byteCount2;
        this.state0 = t.state0;
        this.state1 = t.state1;
        this.state2 = t.state2;
        this.state3 = t.state3;
        this.state4 = t.state4;
        this.state5 = t.state5;
        this.state6 = t.state6;
        this.state7 = t.state7;
        Array.Copy(t.words, 0, words, 0, t.words.Length);
        this.wordOffset = t.wordOffset;
    }


    public void WriteByte(byte input)
    {
        // Put the byte in our buffer
        this.byteBuffer[byteBufferOffset++] = input;
        if (this.byteBufferOffset == this.byteBuffer.Length)
        {
            // We have a whole chunk of 8 bytes, convert this into a 64-bit word
            this.LoadWord(byteBuffer, 0);
            byteBufferOffset = 0;
        }

        // 64-bit counter, so shouldn't overflow
        this.byteCount1++;
    }


    /// <summary>
    /// Runs in three phases: single bytes until the partial word is complete, whole 8-byte words
    /// loaded straight from input, then single bytes for the tail. The middle phase counts its
    /// bytes itself because it bypasses WriteByte.
    /// </summary>
    public void WriteChunk(byte[] input, int inOff, int len)
    {
        // fill the current word
        while ((this.byteBufferOffset != 0) && (len > 0))
        {
            this.WriteByte(input[inOff]);
            inOff++;
            len--;
        }

        // process whole words.
        while (len >= this.byteBuffer.Length)
        {
            this.LoadWord(input, inOff);
            inOff += this.byteBuffer.Length;
            len -= this.byteBuffer.Length;
            this.byteCount1 += this.byteBuffer.Length;
        }

        // load in the remainder.
        while (len > 0)
        {
            this.WriteByte(input[inOff]);
            inOff++;
            len--;
        }
    }

    public void Finish()
    {
        // Normalising first keeps byteCount1 below 2^61, so shifting it left by 3 for the bit
        // count cannot overflow a long.
        this.AdjustByteCounts();

        // Length is in bits
        long bitLength = (this.byteCount1 << 3);

        long bitLength1 = this.byteCount2;

        // Add the '1' bit of padding
        this.WriteByte((byte)0x80);

        // Finish off the buffer with zero bytes
        while (this.byteBufferOffset != 0)
        {
            this.WriteByte((byte)0);
        }

        // The length uses the last two word slots. If the 0x80 word lands in slot 14, as after a
        // 112-byte message, wordOffset is 15, so WriteLength compresses first and the length goes
        // into a fresh block of zeros.
        this.WriteLength(bitLength, bitLength1);

        // After this final compression the digest value is in state0 to state7.
        this.Compress();
    }

    /// <summary>
    /// Resets the algorithm to it's starting state. Has to be overridden by derived classes so the start-words
    /// are properly assigned.
    /// </summary>
    public virtual void Flush()
    {
        this.byteCount1 = 0L;
        this.byteCount2 = 0L;
        this.byteBufferOffset = 0;

        for (int i = 0; i < byteBuffer.Length; i++)
        {
            byteBuffer[i] = 0;
        }

        this.wordOffset = 0;

        Array.Clear(words, 0, words.Length);
    }
    internal void LoadWord(byte[] input, int off)
    {
        words[wordOffset] = EndianBitConverter.ReadUInt64BigEndianAt(input, off);

        // A full block of 16 words, 128 bytes, triggers compression, which also resets wordOffset
        // to 0.
        if (++wordOffset == 16)
        {
            this.Compress();
        }
    }

    private void AdjustByteCounts()
    {
        // Account for overflow
        if (this.byteCount1 > 0x1fffffffffffffffL)
        {
            this.byteCount2 += (this.byteCount1 >> 61);
            this.byteCount1 &= 0x1fffffffffffffffL;
        }
    }

    internal void WriteLength(long bitLength, long bitLength1)
    {
        if (wordOffset > 14)
        {
            this.Compress();
        }

        // The high word of the 128-bit length goes in slot 14 and the low word in slot 15,
        // matching the big-endian word order used by LoadWord.
        words[14] = (ulong)bitLength1;
        words[15] = (ulong)bitLength;
    }

    internal void Compress()
    {
        // Normalising on every block keeps byteCount1 from growing past what AdjustByteCounts can
        // fold in.
        this.AdjustByteCounts();

        // generate the message schedule words
        for (int i = 16; i <= 79; ++i)
        {
            words[i] = Sigma1(words[i - 2]) + words[i - 7] + Sigma0(words[i - 15]) + words[i - 16];
        }

        ulong a = state0;
        ulong b = state1;
        ulong c = state2;
        ulong d = state3;
        ulong e = state4;
        ulong f = state5;
        ulong g = state6;
        ulong h = state7;

        int t = 0;
        // Ten passes of eight rounds give 80 rounds. Each round rotates the roles of a to h, so no
        // values are shuffled between rounds.
        for (int i = 0; i < 10; ++i)
        {
            h += Sum1(e) + Ch(e, f, g) + roundConstants[t] + words[t]; t++;
            d += h;
            h += Sum0(a) + Maj(a, b, c);

            g += Sum1(d) + Ch(d, e, f) + roundConstants[t] + words[t]; t++;
            c += g;
            g += Sum0(h) + Maj(h, a, b);

            f += Sum1(c) + Ch(c, d, e) + roundConstants[t] + words[t]; t++;
            b += f;
            f += Sum0(g) + Maj(g, h, a);

            e += Sum1(b) + Ch(b, c, d) + roundConstants[t] + words[t]; t++;
            a += e;
            e += Sum0(f) + Maj(f, g, h);

            d += Sum1(a) + Ch(a, b, c) + roundConstants[t] + words[t]; t++;
            h += d;
            d += Sum0(e) + Maj(e, f, g);

            c += Sum1(h) + Ch(h, a, b) + roundConstants[t] + words[t]; t++;
            g += c;
            c += Sum0(d) + Maj(d, e, f);

            b += Sum1(g) + Ch(g, h, a) + roundConstants[t] + words[t]; t++;
            f += b;
            b += Sum0(c) + Maj(c, d, e);

            a += Sum1(f) + Ch(f, g, h) + roundConstants[t] + words[t]; t++;
            e += a;
            a += Sum0(b) + Maj(b, c, d);
        }

        state0 += a;
        state1 += b;
        state2 += c;
        state3 += d;
        state4 += e;
        state5 += f;
        state6 += g;
        state7 += h;

        // reset the offset and clean out the word buffer.
        wordOffset = 0;
        // Only slots 0 to 15 are cleared; 16 to 79 are fully rewritten from them by the next
        // Compress.
        Array.Clear(words, 0, 16);
    }

    /* SHA-512 functions (see FIPS PUB 180-2) */
    private static ulong Ch(ulong x, ulong y, ulong z)
    {
        return ((x & y) ^ ((~x) & z));
    }

    private static ulong Maj(ulong x, ulong y, ulong z)
    {
        return ((x & y) ^ (x & z) ^ (y & z));
    }

    private static ulong Sum0(ulong x)
    {
        // E0(x) = S28(x) ^ S34(x) ^ S39(x) for SHA-512
        return (((x) << 36) | ((x) >> 28)) ^ (((x) << 30) | ((x) >> 34)) ^ (((x) << 25) | ((x) >> 39));
    }

    private static ulong Sum1(ulong x)
    {
        // E1(x) = S14(x) ^ S18(x) ^ S41(x) for SHA-512
        return (((x) << 50) | ((x) >> 14)) ^ (((x) << 46) | ((x) >> 18)) ^ (((x) << 23) | ((x) >> 41));
    }


    private static ulong Sigma0(ulong x)
    {
        // E0(x) = S1(x) ^ S8(x) ^ R7(x) for SHA-512
        return (((x) << 63) | ((x) >> 1)) ^ (((x) << 56) | ((x) >> 8)) ^ ((x) >> 7);
    }

    private static ulong Sigma1(ulong x)
    {
        // E1(x) = S19(x) ^ S61(x) ^ R6(x) for SHA-512
        return (((x) << 45) | ((x) >> 19)) ^ (((x) << 3) | ((x) >> 61)) ^ ((x) >> 6);
    }

    public int GetCapacity()
    {
        // Matches the 128-byte block of 16 eight-byte words.
        return 128;
    }
}

/// <summary>
/// Utility methods for internal usage.
/// </summary>
internal static class TextHelpers
{
    /// <summary>
    /// Checks if the character is a custom symbol character.
    /// </summary>
    /// <param name="c">The character to check.</param>
    /// <returns>True if the character is in the private use unicode area.</returns>
    public static bool IsPrivateUse(char c)
    {
        // Checks the category of one UTF-16 code unit, so a surrogate half is never reported as
        // private use even when the full code point lies in a supplementary private use plane.
        return (System.Char.GetUnicodeCategory(c) == UnicodeCategory.PrivateUse);
    }

    /// <summary>
    /// Compare two string using a specified comparison options.
    /// </summary>
    public static int CompareCultureSort(string x, string y)
    {
        // Uses the culture of the current thread at call time, so the same pair can order
        // differently under another culture.
        return CultureInfo.CurrentCulture.CompareInfo.Compare(x, y, CompareOptions.StringSort);
    }

    /// <summary>
    /// Formats the string so that it has the required length with the character appended as needed.
    /// </summary>
    /// <param name="s">The string to format.</param>
    /// <param name="length">The length of the result string.</param>
    /// <param name="c">The character to be appended.</param>
    /// <returns>The formated string.</returns>
    public static string PadRightWith(string s, int length, char c)
    {
        // A string already at least length long comes back unchanged; a negative length throws
        // ArgumentOutOfRangeException.
        return s.PadRight(length, c);
    }
}

internal sealed class RecordBuilder : CompositeRecordNode
{
    public RecordBuilder() { }

    public override void Accept(NodeVisitor2 visitor)
    {
        // The start and end callbacks bracket the visit of the children done by the base class.
        visitor.VisitRecordBuilderStart(this);
        base.Accept(visitor);
        visitor.VisitRecordBuilderEnd(this);
    }
}

internal sealed class OffsetCalculator4 : ITernaryFunction
{
    public OffsetCalculator4() { }

    /// <summary>
    /// Returns the sum of the first two values minus the third.
    /// </summary>
    public double Apply(double x, double y, double z)
    {
        // For example, 3, 4 and 2 give 5.
        return x + y - z;
    }
}

internal sealed partial class RecordGroup
{
    private readonly short typeCode;
    private readonly IList<PublicKeyInfo> entries;

    /// <summary>
    /// Initializes a new instance.
    /// </summary>
    public RecordGroup(short type, IList<PublicKeyInfo> recordsList)
    {
        if (!ToggleValueFormatter.IsToggleValid(type))
        {
            // The constructor checks that the type code is valid, that the list is non-empty, and
            // that type 1 has exactly one record; Read enforces the same checks.
            throw new System.ArgumentException(StringTable2.Lookup(-2077818973), StringTable2.Lookup(-2077818939));
        }
        if (recordsList == null || recordsList.Count < 1)
        {
            throw new System.ArgumentException(StringTable2.Lookup(-2077818894), StringTable2.Lookup(-2077819361));
        }
        if (type == 1 && recordsList.Count != 1)
        {
            throw new System.ArgumentException(StringTable2.Lookup(-2077819372) + ToggleValueFormatter.ToggleDisplay(type), StringTable2.Lookup(-2077819303));
        }

        typeCode = type;
        // The list is stored as given, not copied, so later changes by the caller show through
        // GetEntries and WriteTo.
        entries = recordsList;
    }

    public short GetTypeCode()
    {
        return typeCode;
    }

    public IList<PublicKeyInfo> GetEntries()
    {
        return entries;
    }

    public void WriteTo(Stream output)
    {
        // Layout: a 16-bit type code, a 32-bit content length, then the records back to back.
        ArrayHelper.WriteInt16(typeCode, output);

        // We need to calculate the length first so we have to write to a temporary stream.
        RecordBufferStream tempStream = new RecordBufferStream();

        foreach (PublicKeyInfo record in entries)
        {
            record.WriteTo(tempStream);
        }

        // Write the length and the content.
        tempStream.WriteLengthAndContent(output);
    }

    public static RecordGroup Read(IPacket packet, Stream input)
    {
        // Read id.
        short type = ArrayHelper.ReadInt16(input);

        // Validate id.
        if (!ToggleValueFormatter.IsToggleValid(type))
        {
            // Each format failure in Read throws the same code 50, whether from the type, the
            // length or the record count.
            throw new CodecException2(50);
        }

        // Read content.
        int contentLength = ArrayHelper.ReadInt32(input);

        // Validate length.
        if (contentLength < 1)
        {
            throw new CodecException2(50);
        }

        // The content is read into its own stream, so record parsing cannot run past the declared
        // length into the outer stream.
        MemoryStream content = new MemoryStream(ArrayHelper.ReadBytes(contentLength, input), false);

        List<PublicKeyInfo> recordsList = new List<PublicKeyInfo>();

        // Since the length is at least 1, the loop runs at least once and the list cannot be
        // empty.
        while (content.Position < content.Length)
        {
            PublicKeyInfo record = PublicKeyInfo.ReadFrom(packet, content);
            recordsList.Add(record);
        }

        // Validate count.
        if (type == 1 && recordsList.Count != 1)
        {
            throw new CodecException2(50);
        }

        // The constructor repeats the validation, but the checks above have already made it pass.
        return new RecordGroup(type, recordsList);
    }

    /// <summary>
    /// Used to make record content and compute the length of content.
    /// </summary>
    internal sealed partial class RecordBufferStream : MemoryStream
    {
        internal RecordBufferStream()
        {
            // Write temporary length.
            ArrayHelper.WriteInt32(0, this);
        }
    }
}

internal sealed class BackgroundSaver : TreeWalker
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly INodeMerger merger;

    internal BackgroundSaver(NodeRange range, INodeMerger merger) : base(range)
    {
        this.merger = merger;
    }

    internal void StartSave()
    {
        // Start is inherited from the base class, which is expected to call the before-save and
        // after-save hooks.
        Start();
    }

    protected override void OnBeforeSave()
    {
        // Merges the current range both before and after a save, so changes on either side of the
        // save are merged.
        MergeCurrent();
    }

    protected override void OnAfterSave()
    {
        MergeCurrent();
    }

    private void MergeCurrent()
    {
        // Passes no replacer and the fixed flags false and true for every merge.
        MergeInto(GetCurrentRange(), merger, (INodeReplacer)null, false, true);
    }
}

internal sealed class FormatOptions2 : TxtSaveOptionsBase
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private MathDelimiter mathDelimiter;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private LatexDisplayMathModeDelimiter displayDelimiter;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool keepLineBreaks;

    /// <summary>
    /// Spacing is preserved unless changed, while the other options keep their defaults apart from
    /// line breaks, which the constructor turns on.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal bool preserveSpacing = true;

    internal FormatOptions2()
    {
        this.SetKeepLineBreaks(true);
    }

    public override SaveFormat SaveFormat
    {
        // Both accessors throw, so any code that reads or sets the save format on these options
        // fails.
        get { throw new NotSupportedException(); }
        set { throw new NotSupportedException(); }
    }

    internal MathDelimiter GetMathSettings()
    {
        return mathDelimiter;
    }

    internal void SetMathSettings(MathDelimiter value)
    {
        mathDelimiter = value;
    }

    internal LatexDisplayMathModeDelimiter GetDisplayDelimiter()
    {
        return displayDelimiter;
    }

    internal void SetDisplayDelimiter(LatexDisplayMathModeDelimiter value)
    {
        displayDelimiter = value;
    }

    internal bool GetKeepLineBreaks()
    {
        return keepLineBreaks;
    }

    internal void SetKeepLineBreaks(bool value)
    {
        keepLineBreaks = value;
    }
}
