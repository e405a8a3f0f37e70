/*
 * Keeps two byte arrays as asq values and produces new bytes from input data by passing it through
 * asq's mku with both stored values.
 */
using System;

/// <summary>
/// Holds a pair of numbers and transforms data with them.
/// </summary>
internal sealed class CipherPair
{
    #region Fields

    internal asq first;
    internal asq second;

    #endregion

    #region Constructors and Destructors

    public CipherPair(Byte[] first, Byte[] second)
    {
        this.first = new asq(first);
        this.second = new asq(second);
    }

    #endregion

    #region Public Methods

    public Byte[] Transform(Byte[] data)
    {
        asq input = new asq(data);
        // second is passed before first. The bytes are taken out with mkw before mla is called on
        // the input and result instances, and the stored pair is not touched.
        asq result = input.mku(this.second, this.first);
        Byte[] bytes = result.mkw();
        input.mla();
        result.mla();
        return bytes;
    }

    public asq GetFirst()
    {
        return this.first;
    }

    public asq GetSecond()
    {
        return this.second;
    }

    #endregion
}
