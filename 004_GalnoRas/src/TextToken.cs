/*
 * Holds a flag, a start index and a byte payload as a PDF object that writes itself through an
 * Asn1OutputStream and compares by value.
 */
using System;

#pragma warning disable 1591

internal sealed class TextToken : PdfObject
{
    private readonly bool isReversed;
    private readonly int startIndex;
    private readonly byte[] payload;

    /// <summary>
    /// A null payload is rejected. The array reference is stored as given, so later changes to that
    /// array alter this token's equality and hash.
    /// </summary>
    public TextToken(bool unused, int frame, byte[] data)
    {
        if (data == null)
            throw new ArgumentNullException("data");

        isReversed = unused;
        startIndex = frame;
        payload = data;
    }

    public bool GetIsReversed()
    {
        return isReversed;
    }

    public int GetStartIndex()
    {
        return startIndex;
    }

    public byte[] GetPayload()
    {
        return payload;
    }

    internal override void WriteTo(Asn1OutputStream writer)
    {
        writer.WriteEncoded(isReversed ? 32 : 0, startIndex, payload);
    }

    protected override bool IsEqualTo(PdfObject other)
    {
        TextToken token = other as TextToken;
        // Two tokens are equal only when flag, start index and payload bytes all match, and the
        // hash XORs the same three parts.
        return token != null
            && isReversed == token.isReversed
            && startIndex == token.startIndex
            && ArrayUtilities.ByteArraysEqual(payload, token.payload);
    }

    protected override int ComputeHashCode()
    {
        return isReversed.GetHashCode()
            ^ startIndex.GetHashCode()
            ^ ArrayUtilities.ComputeHash(payload);
    }
}
#pragma warning restore 1591
