/*
 * Stores scalar and byte-array codec fields and moves them to and from a Dictionary<int, short>
 * keyed by index + position. ReadFrom and WriteTo walk the fields in the same fixed order and
 * advance the caller's position by ref. As a result, a state written at one offset reads back from
 * the same offset, and position ends on the next free key. Reset zeroes the scalars and clears the
 * arrays in place without replacing them.
 */
using System.Collections.Generic;

    /// <summary>
    /// Holds codec settings that can be stored in and restored from a map of short values.
    /// </summary>
internal sealed class CodecState
{
    /// <summary>
    /// The read and write order differs from this declaration order; only ReadFrom and WriteTo
    /// define the layout, and the two must stay in step field for field.
    /// </summary>
    public bool primaryFlag;

    public sbyte offset;

    public byte mode;

    public byte[] tableA;

    public byte[] tableB;

    public byte[] tableC;

    public byte levelX;

    public byte levelY;

    public short strideX;

    public bool secondaryFlag;

    public bool tertiaryFlag;

    public byte phaseX;

    public byte phaseY;

    public short strideY;

    public byte countA;

    public byte countB;

    public byte countC;

    public short sizeA;

    public byte indexA;

    public byte indexB;

    public byte indexC;

    public bool quaternaryFlag;

    public byte[] tableD;

    public byte[] tableE;

    public byte[] tableF;

    public byte[] tableG;

    public byte[] tableH;

    public byte[] tableI;

    public short sizeB;

    public bool activeFlag;

    public CodecState()
    {
    }

    /// <summary>
    /// Arrays keep their identity and length, and only their contents are zeroed; null arrays stay
    /// null.
    /// </summary>
    public void Reset()
    {
        primaryFlag = false;
        sizeA = 0;
        activeFlag = false;
        countA = 0;
        sizeB = 0;
        indexC = 0;
        ClearArray(tableI);
        ClearArray(tableH);
        secondaryFlag = false;
        indexA = 0;
        ClearArray(tableE);
        ClearArray(tableD);
        indexB = 0;
        ClearArray(tableG);
        ClearArray(tableF);
        countC = 0;
        offset = 0;
        ClearArray(tableC);
        ClearArray(tableA);
        ClearArray(tableB);
        mode = 0;
        countB = 0;
        levelY = 0;
        levelX = 0;
        strideX = 0;
        phaseY = 0;
        phaseX = 0;
        strideY = 0;
        quaternaryFlag = false;
        tertiaryFlag = false;
    }

    /// <summary>
    /// Each scalar takes one key. Narrower fields are cast down, so a stored 300 reads back into a
    /// byte field as 44. A flag is true only for values above zero. A missing key throws
    /// KeyNotFoundException from the dictionary indexer.
    /// </summary>
    public void ReadFrom(int index, ref int position, Dictionary<int, short> source)
    {
        this.primaryFlag = source[index + position++] > 0;
        this.sizeA = source[index + position++];
        this.activeFlag = source[index + position++] > 0;
        this.countA = (byte)source[index + position++];
        this.sizeB = source[index + position++];
        this.indexC = (byte)source[index + position++];
        this.tableI = ReadArray(index, ref position, source, this.tableI);
        this.tableH = ReadArray(index, ref position, source, this.tableH);
        this.secondaryFlag = source[index + position++] > 0;
        this.indexA = (byte)source[index + position++];
        this.tableE = ReadArray(index, ref position, source, this.tableE);
        this.tableD = ReadArray(index, ref position, source, this.tableD);
        this.indexB = (byte)source[index + position++];
        this.tableG = ReadArray(index, ref position, source, this.tableG);
        this.tableF = ReadArray(index, ref position, source, this.tableF);
        this.countC = (byte)source[index + position++];
        this.offset = (sbyte)source[index + position++];
        this.tableC = ReadArray(index, ref position, source, this.tableC);
        this.tableA = ReadArray(index, ref position, source, this.tableA);
        this.tableB = ReadArray(index, ref position, source, this.tableB);
        this.mode = (byte)source[index + position++];
        this.countB = (byte)source[index + position++];
        this.levelY = (byte)source[index + position++];
        this.levelX = (byte)source[index + position++];
        this.strideX = source[index + position++];
        this.phaseY = (byte)source[index + position++];
        this.phaseX = (byte)source[index + position++];
        this.strideY = source[index + position++];
        this.quaternaryFlag = source[index + position++] > 0;
        this.tertiaryFlag = source[index + position++] > 0;
    }

    /// <summary>
    /// Existing keys are overwritten. Booleans become 1 or 0, and byte and sbyte fields widen to
    /// short without loss.
    /// </summary>
    public void WriteTo(int index, ref int position, Dictionary<int, short> resultTarget)
    {
        resultTarget[index + position++] = this.primaryFlag ? (short)1 : (short)0;
        resultTarget[index + position++] = this.sizeA;
        resultTarget[index + position++] = this.activeFlag ? (short)1 : (short)0;
        resultTarget[index + position++] = this.countA;
        resultTarget[index + position++] = this.sizeB;
        resultTarget[index + position++] = this.indexC;
        WriteArray(index, ref position, resultTarget, this.tableI);
        WriteArray(index, ref position, resultTarget, this.tableH);
        resultTarget[index + position++] = this.secondaryFlag ? (short)1 : (short)0;
        resultTarget[index + position++] = this.indexA;
        WriteArray(index, ref position, resultTarget, this.tableE);
        WriteArray(index, ref position, resultTarget, this.tableD);
        resultTarget[index + position++] = this.indexB;
        WriteArray(index, ref position, resultTarget, this.tableG);
        WriteArray(index, ref position, resultTarget, this.tableF);
        resultTarget[index + position++] = this.countC;
        resultTarget[index + position++] = this.offset;
        WriteArray(index, ref position, resultTarget, this.tableC);
        WriteArray(index, ref position, resultTarget, this.tableA);
        WriteArray(index, ref position, resultTarget, this.tableB);
        resultTarget[index + position++] = this.mode;
        resultTarget[index + position++] = this.countB;
        resultTarget[index + position++] = this.levelY;
        resultTarget[index + position++] = this.levelX;
        resultTarget[index + position++] = this.strideX;
        resultTarget[index + position++] = this.phaseY;
        resultTarget[index + position++] = this.phaseX;
        resultTarget[index + position++] = this.strideY;
        resultTarget[index + position++] = this.quaternaryFlag ? (short)1 : (short)0;
        resultTarget[index + position++] = this.tertiaryFlag ? (short)1 : (short)0;
    }

    static void ClearArray(byte[] values)
    {
        if (values != null)
        {
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = 0;
            }
        }
    }

    /// <summary>
    /// Reads a length key, then that many element keys. A count of zero or less, including the
    /// short.MinValue written for null, consumes only the length key and keeps the current array.
    /// An empty array that was written therefore reads back as the existing array rather than an
    /// empty one.
    /// </summary>
    static byte[] ReadArray(int index, ref int position, Dictionary<int, short> source, byte[] current)
    {
        int count = source[index + position++];
        if (count <= 0)
        {
            return current;
        }

        var values = new byte[count];
        for (int i = 0; i < values.Length; i++)
        {
            // Each stored short is truncated to its low byte.
            values[i] = (byte)source[index + position++];
        }

        return values;
    }

    /// <summary>
    /// Layout example: values {7, 9} at index 100 with position 6 write keys 106 = 2, 107 = 7 and
    /// 108 = 9, leaving position at 9.
    /// </summary>
    static void WriteArray(int index, ref int position, Dictionary<int, short> resultTarget, byte[] values)
    {
        if (values != null)
        {
            // The length is cast to short, so it stays exact only for arrays of up to 32767
            // elements.
            resultTarget[index + position++] = (short)values.Length;
            for (int i = 0; i < values.Length; i++)
            {
                resultTarget[index + position++] = values[i];
            }
        }
        else
        {
            // A null array takes one key holding short.MinValue and no element keys.
            resultTarget[index + position++] = short.MinValue;
        }
    }
}
