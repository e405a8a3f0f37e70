/// <summary>
/// Packs several small settings into three ushort fields plus an entry list. flagBits holds a
/// legacy bit at 0, branch flags shifted up by one, and a wide bit at 14. flagsLow holds a
/// LayoutMode in bits 0-3 and a group from bit 6 upward. levelBits holds a level in bits 0-9 and a
/// mark in bit 10.
/// </summary>
internal sealed class CellValue4
{
    internal ushort flagsLow;
    internal ushort flagBits;
    /// <summary>
    /// 1024 sets only the mark bit, so a new value starts marked with level 0.
    /// </summary>
    internal ushort levelBits = 1024;
    internal System.Collections.ArrayList entries = new System.Collections.ArrayList();
    public CellValue4()
    {
    }
    internal int ToInt()
    {
        // Keeps bits 1-11 and stores the wide bit inverted in bit 0. A wide value with flag bits 6
        // gives 6, and a non-wide one gives 7. The legacy bit is not carried over.
        int a = flagBits & 4094;
        if (!IsWide())
        {
            a |= 1;
        }
        return a;
    }
    internal void FromInt(int a)
    {
        flagBits = (ushort)(a & 4094);
        // A clear bit 0 means wide, which reverses the encoding in ToInt.
        SetWide((a & 1) == 0);
    }
    public bool HasFlag(BranchFlag a)
    {
        // Flag values are shifted left by one so that they never touch the legacy bit.
        CellValue4 b = this; return (b.flagBits & (ushort)((int)a << 1)) != 0;
    }
    public void SetFlag(BranchFlag a, bool b)
    {
        if (HasFlag(a) == b)
        {
            return;
        }
        // While Default is set, bit 1 is cleared before the change is applied. Otherwise, setting
        // None clears every bit except wide and returns.
        if (HasFlag(BranchFlag.Default))
        {
            flagBits &= 65533;
        }
        else if (a == BranchFlag.None && b)
        {
            flagBits &= 16384;
            return;
        }
        ushort e = (ushort)((ushort)(int)a << 1);
        flagBits &= (ushort)~e;
        CellValue4 g = this; g.flagBits = (ushort)(g.flagBits | (b ? e : 0));
    }
    internal bool IsLegacy()
    {
        CellValue4 a = this;
        return (a.flagBits & 1) != 0;
    }
    internal void SetLegacy(bool a)
    {
        ushort b = 1;
        flagBits &= (ushort)~b;
        CellValue4 e = this;
        e.flagBits = (ushort)(e.flagBits | (a ? b : 0));
    }
    internal bool IsWide()
    {
        CellValue4 a = this;
        return (a.flagBits & 16384) != 0;
    }
    internal void SetWide(bool a)
    {
        ushort b = 16384;
        flagBits &= (ushort)~b;
        CellValue4 e = this;
        e.flagBits = (ushort)(e.flagBits | (a ? b : 0));
    }
    internal void CopyFrom(CellValue4 a)
    {
        flagsLow = a.flagsLow;
        levelBits = a.levelBits;
        flagBits = a.flagBits;
        for (int b = 0; b < a.entries.Count; b++)
        {
            // Entries are appended after any already present, and the same objects are added
            // rather than copies.
            entries.Add(a.entries[b]);
        }
    }
    internal ushort GetRawFlags()
    {
        CellValue4 a = this;
        return a.flagBits;
    }
    internal void SetRawFlags(ushort a)
    {
        flagBits = a;
    }
    internal ushort GetLevel()
    {
        ushort a;
        a = (ushort)(levelBits & 1023);
        // Levels above 255 read back as 0xFFFE.
        if (a > 255)
        {
            return 0xFFFE;
        }
        return a;
    }
    internal void AddLevel(ushort a)
    {
        // Bits are only ORed in, so an earlier level is never cleared.
        levelBits |= (ushort)(a & 1023);
    }
    internal LayoutMode GetKind()
    {
        CellValue4 a = this;
        return (LayoutMode)(a.flagsLow & 15);
    }
    internal void SetKind(LayoutMode a)
    {
        flagsLow &= 65520;
        flagsLow |= (byte)a;
    }
    internal byte GetGroup()
    {
        CellValue4 a = this;
        // Reads bits 6-15, although SetGroup, taking a byte, writes only bits 6-13.
        return (byte)((a.flagsLow & 65472) >> 6);
    }
    internal void SetGroup(byte a)
    {
        flagsLow &= 63;
        flagsLow |= (ushort)(a << 6);
    }
    public bool IsMarked()
    {
        CellValue4 a = this;
        return (a.levelBits & 1024) > 0;
    }
    public void SetMarked(bool a)
    {
        if (a)
        {
            levelBits |= 1024;
        }
        else
        {
            levelBits &= unchecked((ushort)(-1025));
        }
    }
}
