#region Usings

using System;

#endregion Usings

/// <remarks>
///     This class is a DTO, which implements getter and setter for a field.
/// </remarks>
/// <threadsafety instance="false" />
internal sealed class ScratchBuffer
{
    private bool flag;
    /// <summary>
    /// Fixed 64-entry buffer that lives as long as the instance; ReadImage callers must not assume
    /// it is cleared.
    /// </summary>
    internal readonly short[] Buffer = new short[64];

    internal ScratchBuffer()
    {
    }

    public bool GetFlag()
    {
        return flag;
    }

    public void SetFlag(bool value)
    {
        flag = value;
    }
}
