/*
 * Holds a run of bytes as an ArrayView and exposes it as a binary-serialized node that turns to
 * and from text at one byte per character. Every public constructor funnels into the private one
 * that takes a view and stores it through Buffer. Length, indexing, text conversion and the copy
 * methods all read or write that single view.
 */
using System;
using System.Collections.Generic;
using System.Text;

[Configuration(FormatKind.Binary)]
internal sealed class ByteText : StyleNode2
{
    private ArrayView<byte> buffer;

    [Serialized]
    public ArrayView<byte> Buffer
    {
        get
        {
            return this.buffer;
        }
        set
        {
            this.buffer = value;
        }
    }

    [System.Runtime.CompilerServices.IndexerName("Bytes")]
    public byte this[int A_1]
    {
        get
        {
            return this.buffer[A_1];
        }
        set
        {
            this.buffer[A_1] = value;
        }
    }

    /// <summary>
    /// A_1 and A_2 are passed unchanged to ArrayView over the other instance's buffer; a null A_0
    /// fails when its Buffer is read.
    /// </summary>
    public ByteText(ByteText A_0, int A_1, int A_2)
      : this(new ArrayView<byte>(A_0.Buffer, A_1, A_2))
    {
    }

    public ByteText(int A_0)
      : this(new byte[A_0])
    {
    }

    public ByteText(string A_0)
      : this(AsciiBytes.GetBytes(A_0))
    {
    }

    private ByteText(ArrayView<byte> A_0)
      : base(false)
    {
        this.Buffer = A_0;
    }

    /// <summary>
    /// A null array fails here on A_0.Length before any view is built.
    /// </summary>
    public ByteText(byte[] A_0)
      : this((new ArrayView<byte>(A_0, 0, A_0.Length)))
    {
    }

    [DefaultConstructor]
    private protected ByteText()
      : base(false)
    {
    }

    public int GetLength()
    {
        return this.Buffer.Length;
    }

    public string ToText()
    {
        string A_0;
        // An empty view returns string.Empty without allocating a char array.
        if (this.GetLength() == 0)
        {
            A_0 = string.Empty;
        }
        else
        {
            ArrayView<byte> source = this.Buffer;
            char[] A_1 = new char[this.GetLength()];
            // Copying starts at the view's Offset within the underlying array, so only the viewed
            // window becomes text, not the whole array.
            System.Array.Copy(source.Array, source.Offset, A_1, 0, A_1.Length);
            A_0 = new string(A_1);
        }
        return A_0;
    }

    public void SetText(string A_0)
    {
        if (A_0 == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522693063));
        }
        // The view is cleared first, then characters are written at positions 0 onward.
        this.Buffer.Clear();
        int num = 0;
        while (num < A_0.Length)
        {
            // The cast keeps only the low 8 bits, so 'A' (65) stays 65 while U+0141 (321, hex 141)
            // also becomes 65.
            this.Buffer[num] = (byte)A_0[num];
            num++;
        }
    }

    public void CopyFrom(byte[] A_0, int A_1, int A_2)
    {
        if (A_0 == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522693064));
        }
        // The array and both integers go straight to the view's CopyTo, which decides the
        // direction and the range checks.
        this.Buffer.CopyTo(A_0, A_1, A_2);
    }

    public void CopyFrom(ByteText A_0, int A_1, int A_2)
    {
        if (A_0 == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522693053));
        }
        this.Buffer.CopyFrom(A_0.Buffer, A_1, A_2);
    }

    public void CopyFrom(string A_0, int A_1, int A_2)
    {
        if (A_0 == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522693030));
        }
        // Unlike SetText, this encodes with Encoding.ASCII, which replaces characters above 127
        // with '?' rather than truncating them.
        this.Buffer.CopyFrom(Encoding.ASCII.GetBytes(A_0), A_1, A_2);
    }

    /// <summary>
    /// Wraps the current view value in a new ByteText through the private constructor; no byte copy
    /// is made in this method.
    /// </summary>
    public override DataNode AsSelf()
    {
        return new ByteText(this.Buffer);
    }

    public override string ToString()
    {
        return this.ToText();
    }
}
