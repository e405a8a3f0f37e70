internal interface IBufferWriter
{
    /// <summary>
    /// Writes a byte buffer given its source and target color formats.
    /// </summary>
    void Write(byte[] buffer, ColorFormat source, ColorFormat target);
}
