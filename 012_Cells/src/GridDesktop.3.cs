/*
 * Five independent internal types live here and share no state. OperandPair5 holds a bit string
 * and a Header, is built from a two-element ASN.1 set and is written back as a DER sequence.
 * LayerInfo fills three fields from a tagged, length-prefixed stream. BlockCipher7 turns 8-byte
 * blocks using a 32-byte key and a substitution table. RangeSequence joins child cursors side by
 * side into one wider grid and walks it row by row. CellRecord2 lays out a fixed-size byte record
 * that carries one cell value.
 */
using System;
using System.Collections;

/// <summary>
/// Immutable pair of a bit string and a Header; both constructors reject input that lacks either
/// part.
/// </summary>
internal sealed class OperandPair5 : SerializableBase
{
    private readonly DerBitString firstOperand;

    private readonly Header secondOperand;

    public OperandPair5(DerBitString a, Header b)
    {
        if (a == null)
        {
            throw new System.ArgumentNullException(StringPool.Lookup(-188303366));
        }

        if (b == null)
        {
            throw new System.ArgumentNullException(StringPool.Lookup(-188303409));
        }

        this.firstOperand = a;
        this.secondOperand = b;
    }

    /// <summary>
    /// Parsing path used by Create: the set must hold exactly two elements, with the bit string at
    /// index 0 and the Header at index 1; the actual count is put into the exception message.
    /// </summary>
    private OperandPair5(ElementSet a)
    {
        if (a.Count() != 2)
        {
            throw new System.ArgumentException(StringPool.Lookup(-188232360) + a.Count(), StringPool.Lookup(-188303408));
        }

        this.firstOperand = DerBitString.FromObject((object)a[0]);
        this.secondOperand = Header.GetInstance((object)a[1]);
    }

    /// <summary>
    /// Turns the source into an ElementSet, passing the flag through unchanged, then takes the same
    /// route as Create(object).
    /// </summary>
    public static OperandPair5 Create(Source a, bool b)
    {
        return Create((object)ElementSet.FromAsn1Object(a, b));
    }

    /// <summary>
    /// Null and existing instances come back as they are, so null input gives null rather than an
    /// exception; only an ElementSet is parsed, and any other type throws with its type name.
    /// </summary>
    public static OperandPair5 Create(object a)
    {
        if (a == null || a is OperandPair5)
        {
            return (OperandPair5)a;
        }

        if (a is ElementSet)
        {
            return new OperandPair5((ElementSet)a);
        }

        throw new System.ArgumentException(StringPool.Lookup(-188303451) + StreamUtil.GetTypeName(a), StringPool.Lookup(-188303481));
    }

    public DerBitString GetFirstOperand()
    {
        return this.firstOperand;
    }

    public Header GetSecondOperand()
    {
        return this.secondOperand;
    }

    /// <summary>
    /// Encodes the two parts in the same order the private constructor reads them, so the output of
    /// GetIdentity can be read back by Create.
    /// </summary>
    public override Asn1Object GetIdentity()
    {
        return new DerSequence(new SerializableBase[] { this.firstOperand, this.secondOperand });
    }
}

/// <summary>
/// Holds the three fields read from one nested record of a tagged binary stream.
/// </summary>
internal sealed class LayerInfo
{
    internal int kind;

    internal string name;

    internal string text;

    internal LayerInfo()
    {
        // -1 marks that no kind field has been read yet.
        this.kind = -1;
    }

    /// <summary>
    /// Reads the length prefix, then handles tags until field number 0, which is the only way out
    /// of the loop; each field 1 is a nested record read by ReadRecord.
    /// </summary>
    internal void ReadRecords(ByteReader2 a)
    {
        a.ReadLengthPrefix();
        while (true)
        {
            ReadToken eventType = a.ReadTagWire();
            switch (eventType.FieldNumber)
            {
                case 0:
                {
                    return;
                }
                case 1:
                {
                    this.ReadRecord(a);
                    break;
                }
                default:
                {
                    // Unknown fields are skipped by wire type so that extra data does not stop the
                    // parse.
                    a.SkipField(eventType.WireType);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Fills kind (field 1), name (field 2) and text (field 3); when a field repeats, or several
    /// records arrive, later values overwrite earlier ones.
    /// </summary>
    private void ReadRecord(ByteReader2 a)
    {
        a.ReadLengthPrefix();
        while (true)
        {
            ReadToken eventType = a.ReadTagWire();
            switch (eventType.FieldNumber)
            {
                case 0:
                {
                    return;
                }
                case 1:
                {
                    this.kind = a.ReadEnum();
                    break;
                }
                case 2:
                {
                    this.name = a.ReadString();
                    break;
                }
                case 3:
                {
                    this.text = a.ReadString();
                    break;
                }
                default:
                {
                    a.SkipField(eventType.WireType);
                    break;
                }
            }
        }
    }
}

/// <summary>
/// Block transform on 8-byte blocks with a 32-round Feistel structure, keyed by eight 32-bit words
/// and a substitution table of 8 rows of 16 entries.
/// </summary>
internal sealed class BlockCipher7 : IStreamTransform
{
    private int[] workingKey;

    private bool forEncryption;

    private static readonly byte[] defaultSBox;

    private static readonly byte[] sBox2;

    private static readonly byte[] sBox3;

    private static readonly byte[] sBox4;

    private static readonly byte[] sBox5;

    private static readonly byte[] sBox6;

    private static readonly byte[] sBox7;

    private static readonly byte[] sBox8;

    private static readonly IDictionary namedSBoxes;

    /// <summary>
    /// Starts as the shared static table; Initialize swaps in a private copy of a caller's table,
    /// so later changes to the caller's array have no effect here.
    /// </summary>
    private byte[] sBox = defaultSBox;

    private static void AddSBox(string a, byte[] b)
    {
        namedSBoxes.Add(StreamUtil.ToUpperInvariant(a), b);
    }

    /// <summary>
    /// A PayloadWrapper supplies a table, which must be as long as defaultSBox, and optionally a
    /// key; a bare KeyBytes sets only the key. The flag chooses direction and is stored only when a
    /// key is given.
    /// </summary>
    public void Initialize(bool a, CipherParameters b)
    {
        if (b is PayloadWrapper)
        {
            PayloadWrapper c = (PayloadWrapper)b;
            byte[] d = c.GetBytes();
            if (d.Length != defaultSBox.Length)
            {
                throw new System.ArgumentException(StringPool.Lookup(-188397167));
            }
            else
            {
                this.sBox = ByteUtil.Clone(d);
            }
            // Without an inner key only the table changes and any key set before stays in use.
            if (c.GetInner() != null)
            {
                this.workingKey = this.GenerateWorkingKey(a, ((KeyBytes)c.GetInner()).GetKey());
            }
        }
        else if (b is KeyBytes)
        {
            this.workingKey = this.GenerateWorkingKey(a, ((KeyBytes)b).GetKey());
        }
        else if (b != null)
        {
            throw new System.ArgumentException(StringPool.Lookup(-188397500) + StreamUtil.GetTypeName(b));
        }
    }

    public string GetText()
    {
        return StringPool.Lookup(-188397520);
    }

    public bool IsDone()
    {
        return false;
    }

    public int GetPosition()
    {
        // Returns 8, the same block size that TransformBlock checks and reports.
        return 8;
    }

    /// <summary>
    /// Requires a key from Initialize; reads exactly 8 bytes at offset b and writes 8 at offset d,
    /// and the input and output arrays may be the same.
    /// </summary>
    public int TransformBlock(byte[] a, int b, byte[] c, int d)
    {
        if (this.workingKey == null)
        {
            throw new System.InvalidOperationException(StringPool.Lookup(-188397568));
        }

        ArgumentGuard.CheckInputLength(a, b, 8, StringPool.Lookup(-188386451));
        ArgumentGuard.CheckOutputLength(c, d, 8, StringPool.Lookup(-188389629));
        this.ProcessBlock(this.workingKey, a, b, c, d);

        return 8;
    }

    /// <summary>
    /// Nothing to clear: blocks do not depend on each other, and the key and table stay in place.
    /// </summary>
    public void Reset()
    {
    }

    /// <summary>
    /// The key must be exactly 32 bytes and becomes eight words, each read little-endian from 4
    /// bytes.
    /// </summary>
    private int[] GenerateWorkingKey(bool a, byte[] b)
    {
        this.forEncryption = a;
        if (b.Length != 4 * 8)
        {
            throw new System.ArgumentException(StringPool.Lookup(-188397335));
        }

        int[] c = new int[8];
        for (int d = 0; d != 8; d++)
        {
            c[d] = ReadInt32(b, d * 4);
        }

        return c;
    }

    /// <summary>
    /// Adds the key word to the half-block modulo 2^32, replaces nibble i with entry 16*i + nibble
    /// (c = 0x12 reads sBox[2] for nibble 0 and sBox[17] for nibble 1), then rotates the result
    /// left by 11 bits.
    /// </summary>
    private int RoundFunction(int a, int b)
    {
        int c = b + a;
        int d = this.sBox[c & 15] + (this.sBox[16 + ((c >> 4) & 15)] << 4) + (this.sBox[32 + ((c >> 8) & 15)] << 8) + (this.sBox[48 + ((c >> 12) & 15)] << 12) + (this.sBox[64 + ((c >> 16) & 15)] << 16) + (this.sBox[80 + ((c >> 20) & 15)] << 20) + (this.sBox[96 + ((c >> 24) & 15)] << 24) + (this.sBox[112 + ((c >> 28) & 15)] << 28);
        return (int)((uint)d << 11) | (int)((uint)d >> 21);
    }

    /// <summary>
    /// Both directions run 32 rounds. Encryption uses key words 0..7 three times, then 7..1, then
    /// the final round with word 0. Decryption uses 0..7 once, then 7..0 three times with the last
    /// word 0 left out, then the same final round.
    /// </summary>
    private void ProcessBlock(int[] a, byte[] b, int c, byte[] d, int e)
    {
        int f = ReadInt32(b, c);
        int g = ReadInt32(b, c + 4);
        int h, i, j, k, l;
        if (this.forEncryption)
        {
            for (int m = 0; m < 3; m++)
            {
                for (i = 0; i < 8; i++)
                {
                    int n = f;
                    int o = this.RoundFunction(f, a[i]);
                    f = g ^ o;
                    g = n;
                }
            }
            for (j = 7; j > 0; j--)
            {
                int p = f;
                f = g ^ this.RoundFunction(f, a[j]);
                g = p;
            }
        }
        else
        {
            for (k = 0; k < 8; k++)
            {
                int q = f;
                f = g ^ this.RoundFunction(f, a[k]);
                g = q;
            }
            for (l = 0; l < 3; l++)
            {
                for (h = 7; h >= 0; h--)
                {
                    // Leaves out the last word 0 of the third descending pass, because the step
                    // after the loops applies word 0.
                    if (l == 2 && h == 0)
                    {
                        break;
                    }
                    int r = f;
                    f = g ^ this.RoundFunction(f, a[h]);
                    g = r;
                }
            }
        }
        // The last round updates g without swapping the halves, so f is written first and g
        // second.
        g ^= this.RoundFunction(f, a[0]);
        WriteInt32(f, d, e);
        WriteInt32(g, d, e + 4);
    }

    private static int ReadInt32(byte[] a, int b)
    {
        // Little-endian: the byte at b is the lowest, so bytes 01 02 03 04 give 0x04030201.
        return (int)(((uint)a[b + 3] << 24) & 0xFF000000) + (a[b + 2] << 16 & 0xFF0000) + (a[b + 1] << 8 & 0xFF00) + (a[b] & 0xFF);
    }

    private static void WriteInt32(int a, byte[] b, int c)
    {
        b[c + 3] = (byte)(a >> 24);
        b[c + 2] = (byte)(a >> 16);
        b[c + 1] = (byte)(a >> 8);
        b[c] = (byte)a;
    }

    /// <summary>
    /// Names match without regard to case because keys are stored upper-cased; the caller gets a
    /// copy, so the stored table cannot be changed through it, and an unknown name throws.
    /// </summary>
    public static byte[] GetNamedKey(string a)
    {
        byte[] b = (byte[])namedSBoxes[StreamUtil.ToUpperInvariant(a)];
        if (b == null)
        {
            throw new System.ArgumentException(StringPool.Lookup(-188397394));
        }

        return ByteUtil.Clone(b);
    }

    /// <summary>
    /// Compares table contents, not references, and returns the stored upper-cased name of the
    /// first match; throws when no table matches.
    /// </summary>
    public static string FindKeyName(byte[] a)
    {
        foreach (string key in namedSBoxes.Keys)
        {
            if (ByteUtil.AreEqual((byte[])namedSBoxes[key], a))
            {
                return key;
            }
        }

        throw new System.ArgumentException(StringPool.Lookup(-188396714));
    }
}

/// <summary>
/// Cursor over child cursors placed side by side: all share the row count of the first child, and
/// their columns follow one another. Iteration is row-major, visiting each child's slice of a row
/// before moving on to the next row.
/// </summary>
internal sealed class RangeSequence : CellRange7
{
    private readonly ICursor[] children;

    private readonly Cell2 defaultValue;

    private readonly ValueKind4 valueKind;

    private readonly int rowCount;

    private readonly int columnCount;

    /// <summary>
    /// Running column totals: children 3, 2 and 4 columns wide give {3, 5, 9}, so global column 5
    /// is column 0 of child 2.
    /// </summary>
    private readonly int[] columnEnds;

    /// <summary>
    /// Marks children whose MoveNext has returned false, so they are not advanced again.
    /// </summary>
    private readonly BitArrayBase exhausted;

    private int currentPart;

    private int currentRow = -1;

    private int currentColumn = -1;

    /// <summary>
    /// True when the current child is walked only at its stored cells; false when every column of
    /// its slice is visited.
    /// </summary>
    private bool onDefinedCell;

    private bool boundsComputed;

    private int firstRow = -1;

    private int lastRow = -1;

    private int firstColumn = -1;

    private int lastColumn = -1;

    internal RangeSequence(ICursor[] a, Cell2 b, ValueKind4 e)
    {
        this.children = a;
        this.defaultValue = b;
        this.valueKind = e;
        // The row count comes from the first child alone.
        this.rowCount = a[0].RowCount();
        this.columnEnds = new int[a.Length];
        int g = 0;
        for (int r = 0; r < a.Length; r++)
        {
            int t = a[r].ColumnCount();
            g += t;
            this.columnEnds[r] = g;
        }

        this.columnCount = g;
        this.exhausted = BitArrayBase.Create(a.Length);
    }

    /// <summary>
    /// Copy used by Transpose and Slice: each child is transposed, iteration state and cached
    /// bounds are copied, and columnEnds is shared, which works because no member here writes to
    /// it.
    /// </summary>
    private RangeSequence(RangeSequence a)
    {
        this.children = new ICursor[a.children.Length];
        for (int b = 0; b < this.children.Length; b++)
        {
            this.children[b] = a.children[b].Transpose();
        }

        this.defaultValue = a.defaultValue;
        this.valueKind = a.valueKind;
        this.rowCount = a.rowCount;
        this.columnCount = a.columnCount;
        this.columnEnds = a.columnEnds;
        this.exhausted = BitArrayBase.Create(this.children.Length);
        a.exhausted.CopyTo(0, this.exhausted, 0, this.children.Length);
        this.currentPart = a.currentPart;
        this.onDefinedCell = a.onDefinedCell;
        this.currentRow = a.currentRow;
        this.currentColumn = a.currentColumn;
        this.boundsComputed = a.boundsComputed;
        this.firstRow = a.firstRow;
        this.lastRow = a.lastRow;
        this.firstColumn = a.firstColumn;
        this.lastColumn = a.lastColumn;
    }

    public override ICursor Transpose()
    {
        return new RangeSequence(this);
    }

    public override ICursor Slice(EvalContext a)
    {
        return new RangeSequence(this);
    }

    /// <summary>
    /// Builds a new sequence from each child's CreateSequence, in reverse child order: the last
    /// child comes first.
    /// </summary>
    public override ICursor CreateSequence()
    {
        ICursor[] a = new ICursor[this.children.Length];
        for (int b = a.Length - 1; b > -1; b--)
        {
            a[b] = this.children[a.Length - b - 1].CreateSequence();
        }

        return new RangeSequence(a, this.defaultValue, this.valueKind);
    }

    public override bool IsSparse()
    {
        foreach (ICursor e in this.children)
        {
            if (e.IsSparse())
            {
                return true;
            }
        }
        return false;
    }

    public override int RowCount()
    {
        return this.rowCount;
    }

    public override int ColumnCount()
    {
        return this.columnCount;
    }

    public override int CellCount()
    {
        return this.rowCount * this.columnCount;
    }

    public override bool IsSingleCell()
    {
        return false;
    }

    public override bool IsRowWise()
    {
        return this.rowCount < 2;
    }

    public override bool IsColumnWise()
    {
        return false;
    }

    public override int CurrentRow()
    {
        return this.currentRow;
    }

    /// <summary>
    /// Turns the child-local column into a global one by adding the widths of the earlier children.
    /// </summary>
    public override int CurrentColumn()
    {
        if (this.currentPart != 0)
        {
            return this.columnEnds[this.currentPart - 1] + this.currentColumn;
        }

        return this.currentColumn;
    }

    /// <summary>
    /// Finds the child by binary search over columnEnds. With ends {3, 5, 9}, column 7 is not
    /// found, so the insertion point is 2 and the lookup goes to child 2 at column 7 - 5 = 2. An
    /// exact hit such as 5 points to the next child at column 0.
    /// </summary>
    public override Cell2 GetValue(int a, int b)
    {
        if (b < this.columnEnds[0])
        {
            return this.children[0].GetValue(a, b);
        }

        int c = System.Array.BinarySearch<int>(this.columnEnds, b);
        if (c < 0)
        {
            return this.children[-c - 1].GetValue(a, b - this.columnEnds[-c - 2]);
        }

        return this.children[c + 1].GetValue(a, 0);
    }

    public override void Reset()
    {
        // currentColumn -1 makes the next MoveNext restart from row 0.
        this.currentPart = 0;
        this.currentRow = -1;
        this.currentColumn = -1;
    }

    public override bool MoveNext()
    {
        // -1 in currentPart means iteration has ended; it stays ended until Reset.
        if (this.currentPart < 0)
        {
            return false;
        }

        // First call: rewinds and primes every child, then sets part -1 so that AdvancePart moves
        // to part 0 of row 0.
        if (this.currentColumn < 0)
        {
            for (int a = 0; a < this.children.Length; a++)
            {
                this.children[a].Reset();
                this.exhausted[a] = !this.children[a].MoveNext();
            }

            this.currentPart = -1;
            this.currentRow = 0;
            return this.AdvancePart();
        }

        ICursor b = this.children[this.currentPart];
        // Dense part: when the child sits at this column it is advanced so it stays level with or
        // ahead of the walk; the next column is valid while it is inside the child's width.
        if (!this.onDefinedCell)
        {
            if (!this.exhausted[this.currentPart] && this.currentColumn == b.CurrentColumn() && !b.MoveNext())
            {
                this.exhausted[this.currentPart] = true;
            }

            this.currentColumn++;
            if (this.currentColumn < b.ColumnCount())
            {
                return true;
            }
        }
        else if (!b.MoveNext())
        {
            this.exhausted[this.currentPart] = true;
        }
        else if (b.CurrentRow() == this.currentRow)
        {
            return true;
        }

        // Reached when a dense part has run past its width or a sparse child has left the row or
        // run out; iteration goes on in the next part.
        return this.AdvancePart();
    }

    /// <summary>
    /// Cells the child is not positioned on give the child's MinValue(), so dense parts report it
    /// for unstored cells.
    /// </summary>
    public override Cell2 Current()
    {
        ICursor a = this.children[this.currentPart];
        if (this.currentColumn != a.CurrentColumn() || this.currentRow != a.CurrentRow())
        {
            return a.MinValue();
        }

        return a.Current();
    }

    public override bool IsValidIndex(int a)
    {
        // Splits a linear index into row and column: with 9 columns, index 20 is row 2, column 2.
        return this.Contains(a / this.columnCount, a % this.columnCount);
    }

    public override bool Contains(int a, int b)
    {
        // Cheap cases: the current cell, or the next column, reached by a single MoveNext.
        if (this.currentPart > -1 && a == this.currentRow)
        {
            if (b == this.CurrentColumn())
            {
                return true;
            }

            if (b == this.CurrentColumn() + 1)
            {
                return this.MoveNext();
            }
        }

        // find the range the cell belongs to
        int c = System.Array.BinarySearch<int>(this.columnEnds, b);
        if (c < 0)
        {
            c = -c - 1;
        }
        else
        {
            // An exact hit on an end belongs to the next part: with ends {3, 5, 9}, column 5 gives
            // index 1, so part 2 at local column 0.
            c++;
        }

        this.currentPart = c;
        int d;
        if (c > 0)
        {
            b -= this.columnEnds[c - 1];
            // Children before the target are positioned at the start of the next row, and the
            // result of Contains is stored as their exhausted flag.
            for (d = 0; d < c; d++)
            {
                this.exhausted[d] = !this.children[d].Contains(a + 1, 0);
            }
        }

        ICursor e = this.children[c];
        // At local column 0 the target child is not repositioned and keeps its exhausted flag.
        if (b > 0)
        {
            this.exhausted[c] = !e.Contains(a, b);
        }

        if (c + 1 < this.children.Length)
        {
            for (int f = c + 1; f < this.children.Length; f++)
            {
                this.exhausted[f] = !this.children[f].Contains(a + 1, 0);
            }
        }

        // A child whose MinValue differs from the default is walked densely, so every cell of it
        // counts as present.
        if (!e.MinValue().IsSameValue(this.defaultValue))
        {
            this.onDefinedCell = false;
            this.currentRow = a;
            this.currentColumn = b;
            return true;
        }

        // A sparse child counts only if it has a stored cell in this row; otherwise the search
        // goes on in the following parts and rows.
        if (this.exhausted[c] || e.CurrentRow() != a)
        {
            return this.AdvancePart();
        }

        this.onDefinedCell = true;
        this.currentRow = a;
        this.currentColumn = e.CurrentColumn();
        return true;
    }

    /// <summary>
    /// Moves to the next part, wrapping to part 0 of the next row, and keeps going until
    /// PositionOnPart accepts a part. After the last row it sets part -1 and returns false.
    /// </summary>
    private bool AdvancePart()
    {
        this.currentPart++;
        if (this.currentPart >= this.children.Length)
        {
            this.currentRow++;
            if (this.currentRow >= this.rowCount)
            {
                this.currentPart = -1;
                return false;
            }

            this.currentPart = 0;
        }

        if (this.PositionOnPart())
        {
            return true;
        }

        do
        {
            this.currentPart++;
            if (this.currentPart == this.children.Length)
            {
                this.currentRow++;
                if (this.currentRow >= this.rowCount)
                {
                    this.currentPart = -1;
                    return false;
                }

                this.currentPart = 0;
            }
        } while (!this.PositionOnPart());

        return true;
    }

    /// <summary>
    /// Dense children always accept and start at column 0; sparse ones accept only when they are
    /// not exhausted and are on the current row, starting at their own current column.
    /// </summary>
    private bool PositionOnPart()
    {
        ICursor a = this.children[this.currentPart];
        if (!a.MinValue().IsSameValue(this.defaultValue))
        {
            this.onDefinedCell = false;
            this.currentColumn = 0;
            return true;
        }

        if (this.exhausted[this.currentPart] || this.currentRow != a.CurrentRow())
        {
            return false;
        }

        this.onDefinedCell = true;
        this.currentColumn = a.CurrentColumn();
        return true;
    }

    public override ValueKind4 Context()
    {
        return this.valueKind;
    }

    public override Cell2 MinValue()
    {
        return this.defaultValue;
    }

    public override Cell2 FirstDefined()
    {
        return this.defaultValue;
    }

    public override ICursor Column(int a)
    {
        // A single-row sequence returns itself; otherwise every child gives its own column cursor
        // for a, and these are joined again.
        if (this.rowCount == 1)
        {
            return this;
        }

        ICursor[] b = new ICursor[this.children.Length];
        for (int c = 0; c < b.Length; c++)
        {
            b[c] = this.children[c].Column(a);
        }

        return new RangeSequence(b, this.defaultValue, this.valueKind);
    }

    /// <summary>
    /// b is the global start column and e the width. With ends {3, 5, 9}, b = 2 and e = 5: the
    /// range does not fit in child 0, so the end is 7, the last part is 2, and the slices have
    /// widths 1, 2 and 2.
    /// </summary>
    public override ICursor SliceWithRange(int a, int b, int e, ValueKind4 g)
    {
        if (this.rowCount == 1)
        {
            return this;
        }

        int r;
        if (b < this.columnEnds[0])
        {
            r = 0;
        }
        else
        {
            r = System.Array.BinarySearch<int>(this.columnEnds, b);
            if (r < 0)
            {
                r = -r - 1;
                b -= this.columnEnds[r - 1];
            }
            else
            {
                r++;
                b = 0;
            }
        }

        // A range that fits inside one child is handed to that child with no wrapper.
        if (b + e <= this.children[r].ColumnCount())
        {
            return this.children[r].SliceWithRange(a, b, e, g);
        }

        int end = (r == 0 ? b : (b + this.columnEnds[r - 1])) + e;
        // The search starts after part r, so the end column is looked up only among later
        // children; an exact hit ends the range inside that same child.
        int t = System.Array.BinarySearch<int>(this.columnEnds, r + 1, this.columnEnds.Length - r - 1, end);
        if (t < 0)
        {
            t = -t - 1;
        }

        ICursor[] v = new ICursor[t - r + 1];
        v[0] = this.children[r].SliceWithRange(a, b, this.children[r].ColumnCount() - b, g);
        v[v.Length - 1] = this.children[t].SliceWithRange(a, 0, end - this.columnEnds[t - 1], g);
        if (r + 1 < t)
        {
            for (int x = r + 1; x < t; x++)
            {
                v[x - r] = this.children[x].SliceWithRange(a, 0, this.children[x].ColumnCount(), g);
            }
        }

        return new RangeSequence(v, this.defaultValue, g);
    }

    /// <summary>
    /// Maps a to a child through columnEnds in the same way as GetValue.
    /// </summary>
    public override ICursor GetRow(int a)
    {
        if (a < this.columnEnds[0])
        {
            return this.children[0].GetRow(a);
        }

        int b = System.Array.BinarySearch<int>(this.columnEnds, a);
        if (b < 0)
        {
            return this.children[-b - 1].GetRow(a - this.columnEnds[-b - 2]);
        }

        return this.children[b + 1].GetRow(0);
    }

    /// <summary>
    /// Maps a to a child through columnEnds in the same way as GetValue; the other arguments go to
    /// the child unchanged.
    /// </summary>
    public override ICursor ClipRange(int a, int b, int e, ValueKind4 g)
    {
        if (a < this.columnEnds[0])
        {
            return this.children[0].ClipRange(a, b, e, g);
        }

        int r = System.Array.BinarySearch<int>(this.columnEnds, a);
        if (r < 0)
        {
            return this.children[-r - 1].ClipRange(a - this.columnEnds[-r - 2], b, e, g);
        }

        return this.children[r + 1].ClipRange(0, b, e, g);
    }

    /// <summary>
    /// Copy-on-write: a new array is built only when a child returns a different object, and the
    /// children before it are copied over; if no child changes, this instance is returned. Null
    /// children stay null.
    /// </summary>
    public override ICursor Get(EvalContext a)
    {
        ICursor[] b = null;
        for (int c = 0; c < this.children.Length; c++)
        {
            ICursor d = this.children[c];
            if (d != null)
            {
                ICursor e = ((DescriptorBase)d).Get(a);
                if ((object)e != (object)d)
                {
                    if (b == null)
                    {
                        b = new ICursor[this.children.Length];
                        if (c > 0)
                        {
                            System.Array.Copy(this.children, 0, b, 0, c);
                        }
                    }

                    b[c] = e;
                }
                else if (b != null)
                {
                    b[c] = e;
                }
            }
        }

        if (b != null)
        {
            return new RangeSequence(b, this.defaultValue, this.valueKind);
        }

        return this;
    }

    /// <summary>
    /// True only when every non-null child's flag is set; an empty or all-null set of children also
    /// gives true.
    /// </summary>
    public override bool GetFlag()
    {
        for (int a = 0; a < this.children.Length; a++)
        {
            if (this.children[a] != null && !((ComponentBase)this.children[a]).GetFlag())
            {
                return false;
            }
        }

        return true;
    }

    public override void SetFlag(bool a)
    {
        for (int b = 0; b < this.children.Length; b++)
        {
            if (this.children[b] != null)
            {
                ((ComponentBase)this.children[b]).SetFlag(a);
            }
        }
    }

    /// <summary>
    /// True when every non-null child is read-only.
    /// </summary>
    public override bool IsReadOnly()
    {
        for (int a = 0; a < this.children.Length; a++)
        {
            if (this.children[a] != null && !this.children[a].IsReadOnly())
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// True when every non-null child is empty.
    /// </summary>
    public override bool IsEmpty()
    {
        for (int a = 0; a < this.children.Length; a++)
        {
            if (this.children[a] != null && !this.children[a].IsEmpty())
            {
                return false;
            }
        }

        return true;
    }

    public override bool IsFiltered()
    {
        // Reports whether the bounds have been computed yet.
        return this.boundsComputed;
    }

    public override int FirstRow()
    {
        // The bounds are computed on the first request and then reused.
        if (!this.boundsComputed)
        {
            this.ComputeBounds();
        }

        return this.firstRow;
    }

    public override int LastRow()
    {
        if (!this.boundsComputed)
        {
            this.ComputeBounds();
        }

        return this.lastRow;
    }

    public override int FirstColumn()
    {
        if (!this.boundsComputed)
        {
            this.ComputeBounds();
        }

        return this.firstColumn;
    }

    public override int LastColumn()
    {
        if (!this.boundsComputed)
        {
            this.ComputeBounds();
        }

        return this.lastColumn;
    }

    /// <summary>
    /// Linear index of the first cell in the bounds: firstRow 1, firstColumn 4 and 9 columns give
    /// 13; -1 when nothing falls within the bounds.
    /// </summary>
    public override int FirstIndex()
    {
        if (!this.boundsComputed)
        {
            this.ComputeBounds();
        }

        if (this.lastRow >= 0)
        {
            return this.firstRow * this.columnCount + this.firstColumn;
        }

        return -1;
    }

    public override int LastIndex()
    {
        if (!this.boundsComputed)
        {
            this.ComputeBounds();
        }

        if (this.lastRow >= 0)
        {
            return this.lastRow * this.columnCount + this.lastColumn;
        }

        return -1;
    }

    /// <summary>
    /// firstRow starts at rowCount as a marker. The first contributing child sets firstColumn, and
    /// each later one overwrites lastColumn, so the column span runs from the first contributing
    /// child to the last.
    /// </summary>
    private void ComputeBounds()
    {
        this.boundsComputed = true;
        this.firstRow = this.rowCount;
        for (int a = 0; a < this.children.Length; a++)
        {
            ICursor b = this.children[a];
            // A child with no stored rows still fills every row and its whole column range when
            // its MinValue differs from the default.
            if (b.LastRow() < 0)
            {
                if (!b.MinValue().IsSameValue(this.defaultValue))
                {
                    this.firstRow = 0;
                    this.lastRow = this.rowCount - 1;
                    if (this.firstColumn < 0)
                    {
                        this.firstColumn = a > 0 ? this.columnEnds[a - 1] : 0;
                    }

                    this.lastColumn = this.columnEnds[a] - 1;
                }
            }
            else
            {
                if (this.firstColumn < 0)
                {
                    this.firstColumn = b.FirstColumn() + (a > 0 ? this.columnEnds[a - 1] : 0);
                }

                this.lastColumn = b.LastColumn() + (a > 0 ? this.columnEnds[a - 1] : 0);
                this.firstRow = System.Math.Min(this.firstRow, b.FirstRow());
                this.lastRow = System.Math.Max(this.lastRow, b.LastRow());
            }
        }

        // If no child contributed, firstRow returns to -1 and lastRow stays -1.
        if (this.firstRow == this.rowCount)
        {
            this.firstRow = -1;
        }
    }
}

/// <summary>
/// Fixed layout: 20 header bytes followed by the bytes given to the constructor, with kind 6 and
/// the total length stored as the size.
/// </summary>
internal sealed class CellRecord2 : PayloadRecord
{
    internal CellRecord2(byte[] a)
    {
        this.SetKind((short)6);
        // The total length is 20 header bytes plus the length of a.
        this.SetSize((short)(20 + a.Length));
        this.payload = new byte[(int)this.GetSize()];
        payload[19] = 255;
        System.Array.Copy(a, 0, this.payload, 20, a.Length);
    }

    internal void SetCellValue(ushort a, byte b, ushort e, ValueKind11 g, object r, byte t)
    {
        // BitConverter follows the machine's byte order, and this overload writes the two bytes at
        // offset 0.
        System.Array.Copy(System.BitConverter.GetBytes(a), this.payload, 2);
        payload[2] = b;
        System.Array.Copy(System.BitConverter.GetBytes(e), 0, this.payload, 4, 2);
        // OR keeps any bits already set in byte 14; on a new record the byte starts at zero.
        payload[14] |= t;
        // Bytes 6 to 13 hold either an 8-byte double, or a type byte at 6 with 0xFF at 12 and 13
        // for values that are not numbers.
        switch (g)
        {
            case ValueKind11.Double:
            {
                System.Array.Copy(System.BitConverter.GetBytes((double)r), 0, this.payload, 6, 8);
                break;
            }
            case ValueKind11.RK:
            {
                // An RK value is first turned into a double, so it is stored the same way as the
                // Double case.
                System.Array.Copy(System.BitConverter.GetBytes(NumericEncoder.DecodeDouble((int)r)), 0, this.payload, 6, 8);
                break;
            }
            case ValueKind11.String:
            {
                payload[6] = 0;
                payload[12] = 255;
                payload[13] = 255;
                break;
            }
            case ValueKind11.Error:
            {
                payload[12] = 255;
                payload[13] = 255;
                byte u = (byte)r;
                // 0xFE is stored with type 3, the same as the default case, and no code byte is
                // written; any other code gets type 2, with the code at byte 8.
                if (0xFE == u)
                {
                    payload[6] = 3;
                }
                else
                {
                    payload[6] = 2;
                    payload[8] = u;
                }
                break;
            }
            case ValueKind11.Bool:
            {
                payload[6] = 1;
                // Booleans are stored as 1 or 0 at byte 8.
                payload[8] = (byte)((bool)r == true ? 1 : 0);
                payload[12] = 255;
                payload[13] = 255;
                break;
            }
            default:
            {
                payload[6] = 3;
                payload[12] = 255;
                payload[13] = 255;
                break;
            }
        }
    }
}
