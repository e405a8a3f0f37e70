/*
 * Exception type derived from DataException3 that can carry two integer codes alongside the
 * message and optional inner exception. The codes are set only by the constructors and read back
 * with PrimaryCode and SecondaryCode.
 */
using System;

[Marker]
internal sealed class CodedException2 : DataException3
{
    private int primaryCode;
    private int secondaryCode;

    /// <summary>
    /// Constructors that take no code arguments leave both codes at zero.
    /// </summary>
    public CodedException2(string message) : base(message)
    {
    }

    public CodedException2(string message, Exception innerException) : base(message, innerException)
    {
    }

    public CodedException2(string message, Exception innerException, int primaryCode, int secondaryCode) : base(message, innerException)
    {
        this.SetPrimaryCode(primaryCode);
        this.SetSecondaryCode(secondaryCode);
    }

    public CodedException2(string message, int primaryCode, int secondaryCode) : base(message)
    {
        this.SetPrimaryCode(primaryCode);
        this.SetSecondaryCode(secondaryCode);
    }

    public int PrimaryCode()
    {
        return primaryCode;
    }

    private void SetPrimaryCode(int value)
    {
        primaryCode = value;
    }

    public int SecondaryCode()
    {
        return secondaryCode;
    }

    private void SetSecondaryCode(int value)
    {
        secondaryCode = value;
    }
}
