/*
 * Holds configuration strings and numbers as static read-only fields; each string is decoded once
 * by StringDecoder when the type initializes.
 */
using System;

[TagAttribute]
internal sealed class ExportConstants
{
    #region Constants

    public static readonly String ConfigStringOne = StringDecoder.DecodeString(312607308);

    public static readonly String ConfigStringTwo = StringDecoder.DecodeString(312607342);

    public static readonly String ConfigStringThree = StringDecoder.DecodeString(312607342);

    public static readonly int ConfigNumberOne = 26;

    public static readonly int ConfigNumberTwo = 11;

    #endregion
}
