/*
 * Holds three unrelated helpers: a tolerance-based test on two Segment3 values, a table of
 * four-byte entries read from a binary stream, and a decoder fallback buffer that records whether
 * undecodable bytes were met.
 */
using System;

internal static class BoxOverlap
{
    public static bool BoxesTouch(Segment3 first, Segment3 second)
    {
        // Each segment's cskk() must fall within the other's cskl() to cskm() range, widened by 2
        // on both sides. For example, 10 against a range of 11 to 20 passes, since 10 >= 9.
        return
            first.cskk() >= second.cskl() - 2f && first.cskk() <= second.cskm() + 2f &&
            second.cskk() >= first.cskl() - 2f && second.cskk() <= first.cskm() + 2f;
    }
}

internal sealed class ListDefinitionTable : php
{
    private int entryCount;
    private System.Collections.Generic.List<byte[]> entries = new System.Collections.Generic.List<byte[]>(10);

    public ListDefinitionTable(IBinaryStream stream, int offset) : base(stream, offset) { LoadEntries(); }

    static ListDefinitionTable()
    {
        djdw = 1668112752;
    }

    public int EntryCount()
    {
        return entryCount;
    }

    internal void LoadEntries()
    {
        // Reads four-byte entries in order from djeb up to djea into entries. The list is not
        // cleared, so loading again appends.
        entryCount = (djea - djeb) / 4;
        djdy.SetPosition(djeb);
        for (int i = djeb; i < djea; i += 4)
        {
            byte[] entry = new byte[4];
            djdy.WriteChunk(entry, 0, 4);
            entries.Add(entry);
        }
    }

    public int GetId(int index)
    {
        // Masking with 65535 keeps the low 16 bits, so a ReadShort result of -1 becomes 65535.
        // Style and level are the single unsigned bytes 2 and 3, giving 0 to 255.
        return BinaryRecord.ReadShort(entries[index], 0) & 65535;
    }

    public short GetStyle(int index)
    {
        return (short)(entries[index][2] & 255);
    }

    public short GetLevel(int index)
    {
        return (short)(entries[index][3] & 255);
    }

    /// <summary>
    /// Get string representation of record
    /// </summary>
    public override string ToString()
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder(ggp.blia(-2076488688));
        sb.Append(ggp.blia(-2076937265));

        sb.Append(ggp.blia(-2076488644)).Append(Convert.ToString(entryCount));
        foreach (byte[] entry in entries)
        {
            sb.Append(djdv).Append(ggp.blia(-2076937265));
            sb.Append(ggp.blia(-2076488670)).Append(Convert.ToString(GetId(entry))).Append(ggp.blia(-2076844183));
            sb.Append(ggp.blia(-2076488610)).Append(Convert.ToString(GetStyle(entry))).Append(ggp.blia(-2076844183));
            sb.Append(ggp.blia(-2076488631)).Append(Convert.ToString(GetLevel(entry)));
        }
        sb.Append(']');
        return sb.ToString();
    }

    private int GetId(byte[] entry)
    {
        return BinaryRecord.ReadShort(entry, 0) & 65535;
    }

    private short GetStyle(byte[] entry)
    {
        return (short)(entry[2] & 255);
    }

    private short GetLevel(byte[] entry)
    {
        return (short)(entry[3] & 255);
    }
}

internal sealed class NullFallbackBuffer : System.Text.DecoderFallbackBuffer
{
    private bool fallbackUsed;

    public NullFallbackBuffer() { }

    public override bool Fallback(byte[] unknownBytes, int index)
    {
        fallbackUsed = true;
        // Returning false supplies no replacement characters, so the decoder drops the undecodable
        // bytes. The flag stays set once raised, so a caller can check WasFallbackUsed after
        // decoding.
        return false;
    }

    public override char GetNextChar()
    {
        return '\0';
    }

    public override bool MovePrevious()
    {
        return false;
    }

    public override int Remaining
    {
        get { return 0; }
    }

    internal bool WasFallbackUsed()
    {
        return fallbackUsed;
    }
}
