/*
 * Walks a byte array one byte at a time and gathers operands into a pending list until StoreEntry
 * files them under an operator key. Callers drive the loop and check IsAtEnd before each ReadByte.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Reads the bytes of a CFF DICT and collects its operands by operator.
/// </summary>
internal sealed class CffDictReader
{
    private readonly byte[] data;
    private int position;
    private List<object> operands = new List<object>();
    private readonly Dictionary<int, object[]> entries = new Dictionary<int, object[]>();

    public CffDictReader(byte[] data)
    {
        this.data = data;
    }

    public byte ReadByte()
    {
        if (position >= data.Length)
            throw new InvalidOperationException("Invalid CFF DICT data.");

        return data[position++];
    }

    public void AddOperand(int value) => operands.Add(value);

    public void AddOperand(double value) => operands.Add(value);

    public void StoreEntry(int op)
    {
        // Add throws on a repeated operator. The new list makes the next operator start with no
        // operands.
        entries.Add(op, operands.ToArray());
        operands = new List<object>();
    }

    public Dictionary<int, object[]> Entries() => entries;

    public bool IsAtEnd() => position >= data.Length;
}
