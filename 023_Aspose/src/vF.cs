/*
 * Converts values to bytes and enciphers a key block by block with a salt, detects text encodings
 * from leading signatures, derives length-limited Huffman code lengths, and copies pixel
 * rectangles into lazily allocated arrays sized to fixed bounds. EncryptObject feeds ToBytes
 * output into EncryptBlocks, which pads the key to whole key blocks before handing each block to
 * CipherSettings. ArrayDataBuffer owns the clip-and-allocate path, and ByteArrayCollector
 * overrides its size and copy steps. The remaining types hold header fields, place an anchor
 * rectangle, unpack 32-bit pixels, assemble a profile from separately parsed parts and recognise
 * header prefixes.
 */
using System;
using System.Collections.Generic;

#pragma warning disable CS0067

internal static class ByteConverter2
{
    public static byte[] EncryptObject(object d, ulong v, CipherSettings c, System.Security.Cryptography.RandomNumberGenerator t)
    {
        // Both the key object and the ulong salt go through ToBytes, so the salt always arrives as
        // 8 big-endian bytes.
        return EncryptBlocks(ToBytes(d), ToBytes(v), c, t);
    }

    /// <summary>
    /// Генерация обфускированного ключа
    /// </summary>
    /// <param name="d">ключ</param>
    /// <param name="v">в качестве SALT</param>
    /// <param name="c">фабрика для генерации алгоритма</param>
    /// <param name="t">генератор случайной последовательности</param>
    /// <returns>обфускированный ключ</returns>
    public static byte[] EncryptBlocks(byte[] d, byte[] v, CipherSettings c, System.Security.Cryptography.RandomNumberGenerator t)
    {
        byte[] blep;
        int bStep = d.Length;
        if (bStep == 0)
        {
            throw new ArgumentException(); // Ключ не может быть пустышкой
        }
        int iKeyBlockSize = c.ciFd(); // в байтовом эквиваленте
        int iShifr_BLockSize = c.ciFv();
        int blepa = bStep % iKeyBlockSize; // сколько байт не попадает.

        // Rounds up: with 20 key bytes and a 16-byte key block, (20 + 15) / 16 = 2 blocks, whereas
        // 20 / 16 would give 1 and drop the last 4 bytes.
        int full_bloks_count = (bStep + (iKeyBlockSize - 1)) / iKeyBlockSize; // то, что не влазит вычисляем очень хитро - с запасом
        // An exact multiple needs no padding, so a fresh copy of the key is used unchanged.
        if (blepa == 0)
        {
            blep = new byte[bStep];
            System.Buffer.BlockCopy(d, 0, blep, 0, bStep);
        }
        else
        {
            // In the same example blepa is 4, below 8, so GetPaddingLength passes 200 to
            // KeyDerivation; a tail of 8 or more passes 1.
            int addLength = GetPaddingLength(blepa);
            KeyDerivation rfc2898 = new KeyDerivation(d, v, addLength);
            // Only one key block of derived bytes is requested because it fills the final block;
            // all earlier blocks are covered completely by the key itself.
            byte[] rfc2898Key = rfc2898.GetBytes(iKeyBlockSize);
            if (full_bloks_count == 1)
            {
                // For a key shorter than one block, the derived array itself becomes blep and is
                // overwritten in place by the key bytes below.
                blep = rfc2898Key;
            }
            else
            {
                blep = new byte[iKeyBlockSize * full_bloks_count];
                System.Buffer.BlockCopy(rfc2898Key, 0, blep, iKeyBlockSize * (full_bloks_count - 1), iKeyBlockSize);
            }
            // In the 20-byte example the key fills bytes 0-19 and overwrites bytes 16-19 of the
            // derived block, leaving derived bytes only in 20-31.
            System.Buffer.BlockCopy(d, 0, blep, 0, d.Length); // копируем оригинальный ключ поверх заполнений
        }
        // The range given to H.d is rounded down to a multiple of 4, e.g. 30 bytes gives 28, so
        // trailing bytes fall outside it.
        int iMax4 = blep.Length/4;
        iMax4 *= 4;
        H.d(blep, 0, iMax4, v);
        // Output holds one cipher block of ciFv() bytes per key block, and that size may differ
        // from the key block size ciFd().
        byte[] output = new byte[c.ciFv()*full_bloks_count];
        int i;
        for (i = 0; i < full_bloks_count; i++)
        {
            // Key block i is read at iKeyBlockSize * i and its result is written at
            // iShifr_BLockSize * i, so results appear in key-block order.
            c.ciFd(blep, iKeyBlockSize * i, iKeyBlockSize, output,iShifr_BLockSize * i, t);
        }
        return output;
    }

    /// <summary>
    /// Only the size of the leftover tail is consulted: tails of 1-7 bytes give 200, longer tails
    /// give 1.
    /// </summary>
    private static int GetPaddingLength(int d)
    {
        if (d < 8)
        {
            // слишком маленький хвост
            return 200;
        }
        return 1;
    }

    /// <summary>
    /// Checks run in order, so byte[] and string are handled before the general IEnumerable branch
    /// even though both are enumerable; null matches no branch and ends in the exception.
    /// </summary>
    public static byte[] ToBytes(object d)
    {
        if (d is sbyte)
        {
            // sbyte is reinterpreted bit for bit, e.g. -1 becomes 255.
            return new byte[] { (byte) (sbyte) d };
        }
        if (d is byte)
        {
            return new byte[] { (byte) d };
        }
        if (d is short)
        {
            return ToBytes((short) d);
        }
        if (d is ushort)
        {
            return ToBytes((ushort) d);
        }
        if (d is int)
        {
            return ToBytes((int) d);
        }
        if (d is uint)
        {
            return ToBytes((uint) d);
        }
        if (d is long)
        {
            return ToBytes((long) d);
        }
        if (d is ulong)
        {
            return ToBytes((ulong) d);
        }
        // The caller's array is returned itself, not a copy.
        var d1 = d as byte[];
        if (d1 != null)
        {
            return d1;
        }
        var d2 = d as string;
        if (d2 != null)
        {
            // Encoding.Unicode is UTF-16 little-endian with two bytes per char, e.g. "A" gives
            // {65, 0}.
            return System.Text.Encoding.Unicode.GetBytes(d2);
        }
        var d3 = d as System.Collections.IEnumerable;
        if (d3 != null)
        {
            // Elements are converted recursively and concatenated with no separators or lengths,
            // so the ints {1, 2} give 0,0,0,1,0,0,0,2; an element of an unsupported type such as
            // char throws from the nested call.
            var d4 = new System.IO.MemoryStream();
            foreach (object element in d3)
            {
                byte[] v1 = ToBytes(element);
                d4.Write(v1, 0, v1.Length);
            }
            return d4.ToArray();
        }

        throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596695181));
    }

    /// <summary>
    /// Signed values share the unsigned path, so -2 as short becomes 0xFFFE, bytes {255, 254}.
    /// </summary>
    private static byte[] ToBytes(short d)
    {
        return ToBytes((ushort) d);
    }

    /// <summary>
    /// Most significant byte first: 0x1234 gives {0x12, 0x34}.
    /// </summary>
    private static byte[] ToBytes(ushort d)
    {
        var v = new byte[2];
        v[0] = (byte) (d >> 8);
        v[1] = (byte) d;
        return v;
    }

    private static byte[] ToBytes(int d)
    {
        return ToBytes((uint) d);
    }

    /// <summary>
    /// Big-endian: 0x01020304 gives {1, 2, 3, 4}.
    /// </summary>
    private static byte[] ToBytes(uint d)
    {
        var v = new byte[4];
        v[0] = (byte) (d >> 24);
        v[1] = (byte) (d >> 16);
        v[2] = (byte) (d >> 8);
        v[3] = (byte) d;
        return v;
    }

    private static byte[] ToBytes(long d)
    {
        return ToBytes((ulong) d);
    }

    /// <summary>
    /// Same big-endian layout over eight bytes, with the highest byte at index 0.
    /// </summary>
    private static byte[] ToBytes(ulong d)
    {
        var v = new byte[8];
        v[0] = (byte) (d >> 56);
        v[1] = (byte) (d >> 48);
        v[2] = (byte) (d >> 40);
        v[3] = (byte) (d >> 32);
        v[4] = (byte) (d >> 24);
        v[5] = (byte) (d >> 16);
        v[6] = (byte) (d >> 8);
        v[7] = (byte) d;
        return v;
    }
}

/// <summary>
/// Signature and code page tables are filled once by the static constructor.
/// </summary>
internal static class EncodingDetector
{
    // Static Section
    static EncodingDetector()
    {
        utf7Signature = new byte[] { 43, 47, 118, 56, 45 };
        utf8Signature = new byte[] { 239, 187, 191 };
        utf16LeSignature = new byte[] { 255, 254 };
        utf16BeSignature = new byte[] { 254, 255 };
        utf32LeSignature = new byte[] { 255, 254, 0, 0 };
        utf32BeSignature = new byte[] { 0, 0, 254, 255 };
        // signatures and encodings are parallel arrays, so a match at index i selects
        // encodings[i]. utf32LeSignature comes before utf16LeSignature because it starts with the
        // same two bytes; in the reverse order the shorter signature would always match first.
        signatures = new byte[][] { utf8Signature, utf7Signature, utf32LeSignature, utf32BeSignature, utf16LeSignature, utf16BeSignature };
        encodings = new System.Text.Encoding[]
        {
            System.Text.Encoding.UTF8,
            System.Text.Encoding.UTF7,
            System.Text.Encoding.UTF32,
            Mc.d(12001),
            System.Text.Encoding.Unicode,
            System.Text.Encoding.BigEndianUnicode
        };
        // Integer keys map to code page numbers; keys not listed fall back to the caller's default
        // in GetCodePage, and keys 0 and 1 share one value.
        codePages = new System.Collections.Hashtable();
        codePages.Add(0, 1252);
        codePages.Add(1, 1252);
        codePages.Add(77, 10000);
        codePages.Add(78, 10001);
        codePages.Add(79, 10003);
        codePages.Add(80, 10008);
        codePages.Add(81, 10002);
        codePages.Add(83, 10005);
        codePages.Add(84, 10004);
        codePages.Add(85, 10006);
        codePages.Add(86, 10081);
        codePages.Add(87, 10021);
        codePages.Add(88, 10029);
        codePages.Add(89, 10007);
        codePages.Add(128, 932);
        codePages.Add(129, 949);
        codePages.Add(130, 1361);
        codePages.Add(134, 936);
        codePages.Add(136, 950);
        codePages.Add(161, 1253);
        codePages.Add(162, 1254);
        codePages.Add(163, 1258);
        codePages.Add(177, 1255);
        codePages.Add(178, 1256);
        codePages.Add(186, 1257);
        codePages.Add(204, 1251);
        codePages.Add(222, 874);
        codePages.Add(238, 1250);
        codePages.Add(254, 437);
        codePages.Add(255, 850);
    }

    /// <summary>
    /// Returns the encoding of the first signature in table order that d starts with, and sets c to
    /// that signature's length so the caller can skip it; with no match it returns null and c stays
    /// 0. Signatures longer than v are skipped, so indexes up to v - 1 of d may be read. Example: v
    /// = 2 over {255, 254, 0, 0} skips the four-byte signature, utf16LeSignature matches, and c is
    /// 2.
    /// </summary>
    public static System.Text.Encoding DetectEncoding(byte[] d, int v, out int c)
    {
        System.Text.Encoding encoding = null;
        c = 0;
        var length = signatures.Length;
        for (var i = 0; i < length && encoding == null; i++)
        {
            var bom = signatures[i];
            var num = bom.Length;
            if (num > v)
            {
                continue;
            }
            var isBOM = true;
            for (var j = 0; j < num; j++)
            {
                if (bom[j] != d[j])
                {
                    isBOM = false;
                    break;
                }
            }

            if (isBOM)
            {
                encoding = encodings[i];
                c = num;
            }
        }

        return encoding;
    }

    /// <summary>
    /// Hashtable's indexer yields null for a missing key, which selects the default v; e.g.
    /// GetCodePage(204, 0) returns 1251 and GetCodePage(5, 1252) returns 1252.
    /// </summary>
    public static int GetCodePage(int d, int v)
    {
        var o = codePages[d];
        if (o == null)
        {
            return v;
        }
        return (int) o;
    }

    /// <summary>
    /// Returns the shared static array rather than a copy, the same instance DetectEncoding
    /// compares against.
    /// </summary>
    public static byte[] GetUtf7Signature()
    {
        return utf7Signature;
    }

    // Static Fields
    private static readonly System.Collections.Hashtable codePages;
    private static readonly byte[] utf7Signature;
    private static readonly byte[] utf8Signature;
    private static readonly byte[] utf16LeSignature;
    private static readonly byte[] utf16BeSignature;
    private static readonly byte[] utf32LeSignature;
    private static readonly byte[] utf32BeSignature;
    private static readonly byte[][] signatures;
    private static readonly System.Text.Encoding[] encodings;
}

internal abstract class HuffmanCodeBuilder
{
    protected static int HeaderBits = 11;
    protected static int MaxCodeLength = 10;
    protected static int SymbolCount = 15;
    protected static int LengthCount = 14;

    /// <summary>
    /// Both arguments are required; the code table is stored through SetCodeTable and the input
    /// source is kept for subclasses.
    /// </summary>
    protected HuffmanCodeBuilder(EB d, jz v)
    {
        if (d == null)
        {
            throw new ArgumentNullException(ResourceCache.Lookup(596835953));
        }

        if (v == null)
        {
            throw new ArgumentNullException(ResourceCache.Lookup(596835940));
        }

        this.SetCodeTable(d);
        this.inputSource = v;
    }

    public abstract void Encode(short[][] d);
    public abstract void Decode(short[][] d);

    public abstract void Reset();

    public abstract void Flush();

    public bool IsCompleted()
    {
        return this.completed;
    }

    protected void SetCompleted(bool d)
    {
        this.completed = d;
    }

    public EB GetCodeTable()
    {
        return this.codeTable;
    }

    private void SetCodeTable(EB d)
    {
        this.codeTable = d;
    }

    /// <summary>
    /// Builds code lengths from the 257 counts in d and overwrites them: d[256] is forced to 1 as a
    /// placeholder, and merged entries are zeroed. Each round takes the two smallest nonzero
    /// counts, adds the second into the first and zeroes it, and every symbol already merged under
    /// either moves one level deeper in t. Example: d[0]=5, d[1]=2, d[256]=1 merges 256 with 1,
    /// then that pair with 0, giving depths 1, 2 and 2.
    /// </summary>
    internal static HuffmanTable3 BuildCodeLengths(long[] d)
    {
        var v = new HuffmanTable3();

        var c = new byte[33];
        // t holds each symbol's depth; n links the symbols of one merged group into a chain ending
        // in -1, so a whole subtree can be deepened by walking it.
        var t = new int[257];
        var n = new int[257];

        for (var b = 0; b < 257; b++)
        {
            n[b] = -1;
        }

        // The placeholder gets the smallest possible nonzero count, so it ends at a longest
        // length; one code at the longest length is taken back after length limiting.
        d[256] = 1;

        int m;
        while (true)
        {
            m = -1;
            var O = long.MaxValue;
            for (var b = 0; b <= 256; b++)
            {
                // Using <= lets a later index with an equal count replace an earlier one, so ties
                // go to the highest index.
                if (d[b] != 0L && d[b] <= O)
                {
                    O = d[b];
                    m = b;
                }
            }

            var n2 = -1;
            O = long.MaxValue;
            for (var b = 0; b <= 256; b++)
            {
                if (d[b] != 0L && d[b] <= O && b != m)
                {
                    O = d[b];
                    n2 = b;
                }
            }

            // A single remaining nonzero count means every symbol has been merged into one tree.
            if (n2 < 0)
            {
                break;
            }

            d[m] += d[n2];
            d[n2] = 0L;

            // Deepens every symbol in m's chain and stops at its tail, so n2's chain can be
            // appended there.
            t[m]++;
            while (n[m] >= 0)
            {
                m = n[m];
                t[m]++;
            }

            // Appending n2's chain keeps all merged symbols reachable from the surviving entry at
            // the head of the chain.
            n[m] = n2;

            t[n2]++;
            while (n[n2] >= 0)
            {
                n2 = n[n2];
                t[n2]++;
            }
        }

        // c[len] counts symbols per code length; symbols that were never merged keep depth 0 and
        // are not counted.
        for (var b = 0; b <= 256; b++)
        {
            if (t[b] != 0)
            {
                c[t[b]]++;
            }
        }

        // Lengths above 16 are folded down in pairs. Two leaves at b are removed and one moves to
        // b-1, and the nearest shorter leaf at n2 is split into two leaves at n2+1, which leaves
        // the sum of 2^-length unchanged. E.g. c[17]=2, c[16]=0, c[15]=1 becomes c[17]=0, c[16]=3,
        // c[15]=0.
        for (var b = 32; b > 16; b--)
        {
            while (c[b] > 0)
            {
                int n2;
                for (n2 = b - 2; c[n2] == 0; n2--)
                {
                }

                c[b] -= 2;
                c[b - 1]++;
                c[n2 + 1] += 2;
                c[n2]--;
            }
        }

        int top;
        for (top = 16; c[top] == 0; top--)
        {
        }

        // Takes back one code at the longest remaining length for the placeholder symbol 256; in
        // the example the lengths {1, 2, 2} leave c[1]=1 and c[2]=1.
        c[top]--;

        v.d(c);


        // Symbols 0-255 are listed by increasing depth from t and in ascending order within a
        // depth, and 256 is left out; the order uses depths from before the length limit was
        // applied.
        var n4 = 0;
        for (var b = 1; b <= 32; b++)
        {
            for (var n2 = 0; n2 <= 255; n2++)
            {
                if (t[n2] != b)
                {
                    continue;
                }

                v.oel()[n4] = (byte) n2;
                n4++;
            }
        }

        v.oeh();

        return v;
    }

    protected jz inputSource;
    private bool completed;
    private EB codeTable;
}

/// <summary>
/// Gathers rectangles into one array of type T covering bounds; data stays null until a rectangle
/// overlapping bounds arrives.
/// </summary>
internal class ArrayDataBuffer<T> where T : class, System.Collections.IList
{
    public ArrayDataBuffer(IntRect d, PackedPoint v = default(PackedPoint))
    {
        bounds = d;
        offset = v;
    }

    public IntRect GetBounds()
    {
        return bounds;
    }

    private void SetBounds(IntRect d)
    {
        bounds = d;
    }

    public T GetData()
    {
        return data;
    }

    private void SetData(T d)
    {
        data = d;
    }

    /// <summary>
    /// The incoming rectangle is first shifted by offset, e.g. offset (10, 5) moves a rectangle at
    /// (0, 0) to (10, 5). A shifted rectangle equal to bounds is taken over as data directly, and
    /// `as T` yields null when v is not a T. Otherwise only a non-empty overlap with bounds leads
    /// to copying, with the target array allocated on first use.
    /// </summary>
    protected virtual void CopyBlock(IntRect d, System.Array v, PackedPoint c, PackedPoint t)
    {
        var z = d.GetLeft();
        PackedPoint test = this.offset;
        d.SetLeft(z + test.GetX());
        var y = d.GetTop();
        test = this.offset;
        d.SetTop(y + test.GetY());

        if (d.Equals(bounds))
        {
            SetData(v as T);
            return;
        }

        var rectangle = IntRect.Intersect(bounds, d);

        if (rectangle.GetWidth() <= 0 || rectangle.GetHeight() <= 0)
        {
            return;
        }

        var t2 = GetData();
        if (t2 == null)
        {
            t2 = CreateTargetArray() as T;
        }

        var t3 = t2;
        SetData(t3);

        CopyToDestination(v, d);
    }

    protected virtual void CopyToDestination(System.Array d, IntRect v)
    {
        ArrayCloner.d(d, v, GetData() as System.Array, GetBounds());
    }

    /// <summary>
    /// Multiplying in long avoids int overflow, e.g. 50000 x 50000 = 2,500,000,000 exceeds
    /// int.MaxValue.
    /// </summary>
    protected virtual long GetElementCount()
    {
        return (long) bounds.GetWidth() * bounds.GetHeight();
    }

    /// <summary>
    /// T must be an array type, and the length comes from GetElementCount, so subclasses set the
    /// size. Running out of memory or a length that does not fit surfaces as
    /// DocumentStateException; other exceptions, including the InvalidCastException for a non-array
    /// T, are rethrown unchanged.
    /// </summary>
    protected System.Array CreateTargetArray()
    {
        try
        {
            var typeFromHandle = typeof(T);
            System.Array result;
            if (typeFromHandle.IsArray)
            {
                result = System.Array.CreateInstance(typeFromHandle.GetElementType(), GetElementCount());
            }
            else
            {
                throw new System.InvalidCastException($"{ResourceCache.Lookup(596798344)}{typeFromHandle}");
            }

            return result;
        }
        catch (System.Exception v)
        {
            if (v is System.OutOfMemoryException || v is System.OverflowException)
            {
                throw new DocumentStateException(ResourceCache.Lookup(596798423));
            }

            throw;
        }
    }

    private readonly PackedPoint offset;
    private IntRect bounds;
    private T data;
}

/// <summary>
/// Holds five header values; each getter returns what its matching setter stored.
/// </summary>
internal abstract class RecordHeader
{
    protected RecordHeader()
    {
    }

    public uint GetFlags()
    {
        return this.flags;
    }

    /// <summary>
    /// Sets the value returned by GetFlags.
    /// </summary>
    public void HeaderSize(uint d2)
    {
        this.flags = d2;
    }

    public int GetOffset()
    {
        return this.offset;
    }

    /// <summary>
    /// Sets the value returned by GetOffset.
    /// </summary>
    public void XPixelsPerMeter(int d2)
    {
        this.offset = d2;
    }

    public int GetLength()
    {
        return this.length;
    }

    /// <summary>
    /// Sets the value returned by GetLength.
    /// </summary>
    public void YPixelsPerMeter(int d)
    {
        this.length = d;
    }

    public ushort GetWidth()
    {
        return this.width;
    }

    public void SetWidth(ushort v)
    {
        this.width = v;
    }

    public ushort GetHeight()
    {
        return this.height;
    }

    public void SetHeight(ushort d)
    {
        this.height = d;
    }

    private uint flags;
    private int offset;
    private int length;
    private ushort width;
    private ushort height;
}

internal sealed partial class AnchoredLayout : ImageProcessorBase, IArrayFilter, CopyStepBase
{
    /// <summary>
    /// Allocates a long buffer over an IntRect built from (0, 0, ijd(), ije()), then places a
    /// rectangle of that size inside the ija() by ijc() area according to the anchor. The corner
    /// cases align edges, and the center case halves the spare room with integer division, e.g.
    /// ija()=101 and ijd()=40 give x=30, while ijd() larger than ija() gives a negative offset such
    /// as (30 - 40) / 2 = -5. Any other enum value throws.
    /// </summary>
    public AnchoredLayout(FilterKernelSpec d, int v, int c, int t, int n, long B, IArrayFilter b, BufferFactory3 m) : base(v, c, t, n, b, m)
    {
        var rect = new IntRect(0, 0, ijd(), ije());
        this.buffer = ijb().O<long>(rect, true);
        this.d(B);

        switch (d)
        {
            case FilterKernelSpec.LeftTopToLeftTop:
                anchorRect = new IntRect(0, 0, ijd(), ije());
                break;
            case FilterKernelSpec.RightTopToRightTop:
                anchorRect = new IntRect(ija() - ijd(), 0, ijd(), ije());
                break;
            case FilterKernelSpec.RightBottomToRightBottom:
                anchorRect = new IntRect(ija() - ijd(), ijc() - ije(), ijd(), ije());
                break;
            case FilterKernelSpec.LeftBottomToLeftBottom:
                anchorRect = new IntRect(0, ijc() - ije(), ijd(), ije());
                break;
            case FilterKernelSpec.CenterToCenter:
                var x = (ija() - ijd())/2;
                var y = (ijc() - ije())/2;
                anchorRect = new IntRect(x, y, ijd(), ije());
                break;
            default:
                throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596797162), ResourceCache.Lookup(596797407));
        }

        // The anchor rectangle's origin is cached in separate fields.
        this.anchorLeft = anchorRect.Left();
        this.anchorTop = anchorRect.Top();
    }

    /// <summary>
    /// This filter does not take int arrays; every call here throws.
    /// </summary>
    public override void Transform(IntRect d, int[] v, PackedPoint c, PackedPoint t)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// The buffer is released before base disposal, and ReleaseBuffer nulls the field, so a
    /// repeated Dispose does nothing further to it.
    /// </summary>
    protected override void Dispose()
    {
        this.ReleaseBuffer();
        base.Dispose();
    }

    private void ReleaseBuffer()
    {
        if (this.buffer != null)
        {
            this.buffer.Dispose();
            this.buffer = null;
        }
    }

    // Fields
    private readonly IntRect anchorRect;
    private Buffer2<long> buffer;
    private IntRect sourceRect;
    private IntRect targetRect;
    private int anchorLeft;
    private int anchorTop;

    // Nested Types
    private sealed class LayoutState
    {
        /// <summary>
        /// Writes value into count consecutive longs starting at d; d must point to at least count
        /// elements, and a count of 0 or less writes nothing.
        /// </summary>
        internal unsafe void Fill(long* d, long* v)
        {
            var num = this.count;
            for (var i = 0; i < num; i++)
            {
                d[i] = this.value;
            }
        }

        // Fields
        public long value;
        public int count;
    }
}

internal class Int32PixelReader : PixelDecoderBase
{
    /// <summary>
    /// Each of the j pixels starts at i. Four of its bytes are packed with byte 3 highest, then
    /// bytes 0, 1 and 2, so {10, 20, 30, 40} gives 0x280A141E. v advances by one per pixel so the
    /// caller can keep filling data, and a byte 3 of 128 or more yields a negative int.
    /// </summary>
    protected override void ReadPixels(object d, ref int v, byte[] output, int i, int skip, int j)
    {
        var data = (int[]) d;
        int k;
        for (k = 0; k < j; k++)
        {
            var a = output[i + 3] << 24;
            var b = output[i + 0] << 16;
            var c = output[i + 1] << 8;
            var d2 = output[i + 2];
            int e = a | b | c | d2;
            data[v++] = e;
            i += bytesPerPixel;
        }
    }

    public Int32PixelReader(int d, int v, int c, IntRect t)
        : base(d, v, c, t)
    {
        // The stride is d divided by 8, e.g. 32 gives 4 bytes per pixel.
        this.bytesPerPixel = d/8;
    }


    protected readonly int bytesPerPixel;
}

internal sealed class DefaultFactory
{
    public static aN GetDefault()
    {
        aN result = aN.Default;
        return result;
    }
}

internal sealed class DocumentParser : KP
{
    public DocumentParser(System.IO.Stream d, bool v = true) : base(d, v)
    {
    }

    public DocumentParser(byte[] d, bool v = true) : base(d, v)
    {
    }

    public DocumentParser(string d, bool v = true) : base(d, v)
    {
    }

    /// <summary>
    /// Name and standalone declaration are optional, and failures there leave them null. The
    /// session part is read only when the reader's check on v passes. Metadata is mandatory:
    /// without it a ProfileException is thrown with jbg() decoded as UTF-8 appended. The outer
    /// handler catches that too. When chp is set, a ProfileException passes through and any other
    /// exception becomes a new ProfileException without the original attached. When chp is clear,
    /// every failure yields null.
    /// </summary>
    protected override ColorProfile2 ParseDocument()
    {
        this.EnsureReaders();
        try
        {
            var v = base.d();
            NameToken xI = null;
            try
            {
                xI = nameReader.NPiFd(v, jbh());
            }
            catch (System.Exception)
            {
            }

            EnabledState enabledState = null;
            try
            {
                enabledState = declarationReader.ParseStandalone(v);
            }
            catch (System.Exception)
            {
            }

            SessionState2 dW = null;
            if (this.sessionReader.YPiFd(v))
            {
                dW = sessionReader.YPiFd(v);
            }

            ParameterSet d3 = metadataReader.Read(v);
            if (d3 == null)
            {
                throw new ProfileException(ResourceCache.Lookup(596775179) + System.Text.Encoding.UTF8.GetString(jbg()));
            }

            var v2 = new ColorProfile2(xI, dW, d3, enabledState, v, jbg());
            return v2;
        }
        catch (System.Exception ex)
        {
            if (chp)
            {
                if (ex is ProfileException)
                {
                    throw;
                }

                throw new ProfileException(ResourceCache.Lookup(596775234));
            }
        }

        return null;
    }

    /// <summary>
    /// The readers are created together once; the initialized flag stops later calls from replacing
    /// them.
    /// </summary>
    private void EnsureReaders()
    {
        if (this.initialized)
        {
            return;
        }

        this.sessionReader = new XP();
        this.nameReader = new UP();
        this.declarationReader = new XmlDeclarationReader();
        this.metadataReader = new MetadataXmlReader();
        this.initialized = true;
    }

    private YP sessionReader;
    private NP nameReader;
    private IDocumentParser declarationReader;
    private IMetadataReader metadataReader;
    private bool initialized;
}

internal sealed class MediaHeaderDetector : PrefixMatcherBase
{
    /// <summary>
    /// Reads at most 20 characters at v, capped by d.d() - v, and tests three prefixes in order.
    /// The first match fixes where entries start: v + 8 for the first prefix and v + 12 for the
    /// others. Entries from TiffReader are appended to c. No match returns false, and any exception
    /// also gives false.
    /// </summary>
    public bool TryDetect(ByteSource2 d, long v, List<Chunk> c)
    {
        try
        {
            var text2 = d.mqn(v, Math.Min(20L, d.d() - v));
            int num;
            if (text2.StartsWith(ResourceCache.Lookup(596824174)))
            {
                num = 0x8;
            }
            else if (text2.StartsWith(ResourceCache.Lookup(596824147)))
            {
                num = 0xC;
            }
            else if (text2.StartsWith(ResourceCache.Lookup(596824132)))
            {
                num = 0xC;
            }
            else
            {
                return false;
            }

            c.AddRange(TiffReader.ReadEntries(d, v + num));
            return true;
        }
        catch (System.Exception)
        {
        }

        return false;
    }
}

internal sealed class ByteArrayCollector : ArrayDataBuffer<byte[]>, ByteSink
{
    public ByteArrayCollector(IntRect d, BitFormat v) : base(d)
    {
        if (v == null)
        {
            throw new ArgumentNullException(ResourceCache.Lookup(596798227));
        }

        this.format = v;
    }

    /// <summary>
    /// The count is format.v() times the bounds height, computed in long, replacing the base
    /// class's width-times-height count.
    /// </summary>
    protected override long GetElementCount()
    {
        return (long) format.v()*GetBounds().GetHeight();
    }

    public void Collect(IntRect d, byte[] v, PackedPoint c, PackedPoint t)
    {
        CopyBlock(d, v, c, t);
    }

    /// <summary>
    /// Takes the same path as Collect; n is not passed on.
    /// </summary>
    public void CollectWithOptions(IntRect d, byte[] v, PackedPoint c, PackedPoint t, DecodeOptions3 n)
    {
        Collect(d, v, c, t);
    }

    /// <summary>
    /// Instead of the base class's plain array copy, the source bytes are wrapped in BitMath and
    /// copied with an extra value from format.d().kjr().
    /// </summary>
    protected override void CopyToDestination(Array d, IntRect v)
    {
        // используем Копирование в выходной буфер с указанием целевого размера изображения
        var source = new BitMath((byte[]) d);
        ArrayCloner.d(source, v, GetData(), GetBounds(), (long) format.d().kjr());
    }

    private readonly BitFormat format;
}

internal sealed class InvalidInputException : Exception
{
    public InvalidInputException(string d) : base(d)
    {
    }
}
