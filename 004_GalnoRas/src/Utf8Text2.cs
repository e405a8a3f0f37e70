using System;

/// <summary>
/// Holds a text as its UTF-8 encoded bytes.
/// </summary>
sealed class Utf8Text2 : CryptoHeaderBase
{
    #region Fields
    readonly Byte[] _bytes;
    #endregion

    #region ctor
    /// <summary>
    /// Creates a new object from the bytes of the given reader.
    /// </summary>
    /// <param name="reader">The source reader.</param>
    public Utf8Text2(ByteReader reader)
    {
        _bytes = reader.ReadAll();
    }
    /// <summary>
    /// Creates a new object with the content <paramref name="text"/>.
    /// </summary>
    /// <param name="text">The content text.</param>
    public Utf8Text2(String text)
    {
        // Encoding.UTF8.GetBytes writes no byte-order mark and throws ArgumentNullException for
        // null text.
        _bytes = System.Text.Encoding.UTF8.GetBytes(text);
    }
    #endregion

    #region Methods

    /// <summary>
    /// Convert the UTF-8 encoded bytes to a string representation.
    /// </summary>
    /// <returns>The respresentation.</returns>
    public string GetText()
    {
        var encoding = System.Text.Encoding.UTF8;
        // Invalid byte sequences from a reader decode to U+FFFD instead of throwing.
        return encoding.GetString(_bytes, 0, _bytes.Length);
    }

    /// <summary>
    /// Writes the bytes to the given writer.
    /// </summary>
    /// <param name="writer">The target writer.</param>
    public override void WriteContent(ByteWriter writer)
    {
        // Written as a PacketTag.UserId packet holding the raw UTF-8 bytes with no terminator.
        writer.WritePacket(PacketTag.UserId, _bytes, true);
    }
    #endregion
}
