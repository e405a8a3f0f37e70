/*
 * Mutable state holder with eleven unsigned offsets, a ushort flags value and an int raster buffer
 * used as the object table, each reached through a get/set pair. Only the object table holds a
 * resource, and Dispose releases it.
 */
using System;

internal sealed class ObjectHeaderState : IDisposable
{
    /// <summary>
    /// The offsets are plain values with no checks; each is zero until its setter runs.
    /// </summary>
    private uint firstOffset;

    private uint secondOffset;

    private uint thirdOffset;

    private uint fourthOffset;

    private uint fifthOffset;

    private uint sixthOffset;

    private uint seventhOffset;

    private uint eighthOffset;

    private uint ninthOffset;

    private uint tenthOffset;

    private uint eleventhOffset;

    /// <summary>
    /// Owned by this state: Dispose disposes whatever buffer is set here. SetObjectTable replaces
    /// the reference without disposing the earlier buffer, which stays the caller's to handle.
    /// </summary>
    private RasterBuffer2<int> objectTable;

    /// <summary>
    /// Zero until SetFlags is called.
    /// </summary>
    private ushort flags;

    public ObjectHeaderState()
    {
    }

    public uint GetFirstOffset()
    {
        return this.firstOffset;
    }

    public void SetFirstOffset(uint value)
    {
        this.firstOffset = value;
    }

    public uint GetSecondOffset()
    {
        return this.secondOffset;
    }

    public void SetSecondOffset(uint value)
    {
        this.secondOffset = value;
    }

    public uint GetThirdOffset()
    {
        return this.thirdOffset;
    }

    public void SetThirdOffset(uint value)
    {
        this.thirdOffset = value;
    }

    public uint GetFourthOffset()
    {
        return this.fourthOffset;
    }

    public void SetFourthOffset(uint value)
    {
        this.fourthOffset = value;
    }

    public uint GetFifthOffset()
    {
        return this.fifthOffset;
    }

    public void SetFifthOffset(uint value)
    {
        this.fifthOffset = value;
    }

    public uint GetSixthOffset()
    {
        return this.sixthOffset;
    }

    public void SetSixthOffset(uint value)
    {
        this.sixthOffset = value;
    }

    public uint GetSeventhOffset()
    {
        return this.seventhOffset;
    }

    public void SetSeventhOffset(uint value)
    {
        this.seventhOffset = value;
    }

    public uint GetEighthOffset()
    {
        return this.eighthOffset;
    }

    public void SetEighthOffset(uint value)
    {
        this.eighthOffset = value;
    }

    public uint GetNinthOffset()
    {
        return this.ninthOffset;
    }

    public void SetNinthOffset(uint value)
    {
        this.ninthOffset = value;
    }

    public uint GetTenthOffset()
    {
        return this.tenthOffset;
    }

    public void SetTenthOffset(uint value)
    {
        this.tenthOffset = value;
    }

    public uint GetEleventhOffset()
    {
        return this.eleventhOffset;
    }

    public void SetEleventhOffset(uint value)
    {
        this.eleventhOffset = value;
    }

    public RasterBuffer2<int> GetObjectTable()
    {
        return this.objectTable;
    }

    public void SetObjectTable(RasterBuffer2<int> value)
    {
        this.objectTable = value;
    }

    public ushort GetFlags()
    {
        return this.flags;
    }

    public void SetFlags(ushort value)
    {
        this.flags = value;
    }

    /// <summary>
    /// Safe when no table is set, because of ?.; the field is not cleared afterwards.
    /// GetObjectTable therefore still returns the disposed buffer, and a second Dispose calls
    /// Dispose on it again.
    /// </summary>
    public void Dispose()
    {
        this.GetObjectTable()?.Dispose();
    }
}
