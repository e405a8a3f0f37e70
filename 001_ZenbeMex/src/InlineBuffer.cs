/*
 * Keeps 51 bytes inline in a stack-only struct next to a Length and a Flag. It exposes them as a
 * SpanView or a raw pointer that starts at the first byte field. IndexOfZero and ToString treat
 * the bytes as text that ends at the first zero byte, and ToString also prints Length and Flag.
 */
using System.Diagnostics;
using System.Text;

internal ref struct InlineBuffer
{
    /// <summary>
    /// No member here derives Length from the bytes, and only ToString reads it.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Length;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool Flag;
    /// <summary>
    /// First of 51 consecutive fields, byte00 to byte50, that form the storage. AsSpan and
    /// AsPointer start at byte00's address, so these fields must stay adjacent and in order. The
    /// count 51 used in AsSpan and ToString must match their number.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte byte00;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte byte01;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte byte02;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte byte03;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte byte04;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte byte05;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte byte06;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte byte07;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte byte08;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte byte09;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte byte10;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte byte11;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte byte12;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte byte13;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte byte14;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte byte15;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte byte16;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte byte17;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte byte18;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte byte19;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte byte20;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte byte21;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte byte22;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte byte23;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte byte24;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte byte25;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte byte26;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte byte27;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte byte28;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte byte29;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte byte30;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte byte31;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte byte32;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte byte33;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte byte34;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte byte35;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte byte36;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte byte37;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte byte38;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte byte39;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte byte40;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte byte41;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte byte42;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte byte43;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte byte44;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte byte45;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte byte46;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte byte47;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte byte48;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte byte49;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte byte50;

    /// <summary>
    /// Covers all 51 bytes even when a zero ends the text earlier. The span aliases the struct's
    /// own fields, so writes through it change them.
    /// </summary>
    public unsafe SpanView<byte> AsSpan()
    {
        return new SpanView<byte>(MemoryAccess.brno<byte>(ref byte00), 51);
    }

    /// <summary>
    /// The address is taken without pinning. A ref struct can never be boxed onto the heap, so the
    /// pointer is usable only while this instance is in scope.
    /// </summary>
    public unsafe byte* AsPointer()
    {
        return (byte*) MemoryAccess.brno<byte>(ref byte00);
    }

    public int IndexOfZero()
    {
        return FontResolver.bizn<byte>(AsSpan(), (byte) 0);
    }

    [Conditional("DEBUG")]
    public void Validate()
    {
    }

    /// <summary>
    /// Each byte becomes the char with the same code, so bytes above 127 show as Latin-1
    /// characters. Output stops at the first zero or after 51 bytes. Example: bytes 'A', 'B', 0
    /// print AB.
    /// </summary>
    public override string ToString()
    {
        StringBuilder result = new StringBuilder();
        result.Append('[');
        result.Append('"');
        SpanView<byte> text = AsSpan();
        for (int index = 0; index < 51; ++index)
        {
            byte b = text[index];
            if (b == 0)
                break;
            result.Append((char) b);
        }
        result.Append('"');
        result.Append(StringTable2.Lookup(-2077865401) + Length);
        result.Append(StringTable2.Lookup(-2077865354) + Flag);
        result.Append(']');
        return result.ToString();
    }
}
