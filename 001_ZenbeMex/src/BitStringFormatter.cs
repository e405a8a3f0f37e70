/*
 * Turns a ContextRef2 value into text: a looked-up prefix, then its first trimmed byte in a
 * looked-up format.
 */
using System;

internal sealed class BitStringFormatter : ContextRef2 {

    public BitStringFormatter(int value) : base(value) { }

    /// <summary>
    /// Builds a copy from another instance's trimmed bytes and version.
    /// </summary>
    public BitStringFormatter(ContextRef2 other) : base(other.GetBytesTrimmed(), other.Version()) { }

    public override string ToString() {
        byte[] bytes = GetBytesTrimmed();
        return StringTable2.Lookup( -2077942291) + (bytes[0] & 255 ).ToString( StringTable2.Lookup( -2076896503) );
    }
}
