/*
 * Reads unsigned 32-bit and variable-length integers from a stream and throws
 * InvalidOperationException when a value can't be a valid non-negative int. Callers therefore get
 * a usable int or a failure, never a wrapped number. Only ReadOptionalInt32 lets one out-of-range
 * value through, mapping uint.MaxValue to -1.
 */
using System;
using System.IO;

/// <summary>
///     A binary input that can check values after reading them from a stream.
///     If the check fails we assume the stream is corrupt.
/// </summary>
internal class StreamCursor : BinaryInput
{
    public StreamCursor(Stream stream) : base(stream)
    {
    }

    /// <summary>
    ///     Reads a <see cref="T:System.UInt32" /> and verifies if it has the expected value.
    /// </summary>
    /// <param name="expectedValue">Value expected to the read.</param>
    internal void ExpectUInt32(uint expectedValue)
    {
        // Verify that the read value is the same as expected. Otherwise the stream is corrupt.
        if (emrd() != expectedValue)
            throw new InvalidOperationException(StringTable.cgza(1247129626));
    }

    /// <summary>
    ///     Reads a <see cref="T:System.UInt32" /> and verifies that the value
    ///     is not too large to fit into <see cref="T:System.Int32" />.
    /// </summary>
    internal int ReadInt32()
    {
        // Example: 0x80000000 is 2147483648, one above int.MaxValue, so it throws instead of
        // turning negative in the cast.
        uint value = emrd();

        // Verify that the value is not too large to fit into Int32. Otherwise the stream is corrupt.
        if (value > int.MaxValue)
            throw new InvalidOperationException(StringTable.cgza(1247129606));

        return (int)value;
    }

    /// <summary>
    ///     Reads a <see cref="T:System.UInt32" /> and verifies that the value
    ///     is either <see cref="F:System.UInt32.MaxValue" /> or not too large to fit into <see cref="T:System.Int32" />.
    ///     A value of uint.MaxValue is returned as -1.
    /// </summary>
    internal int ReadOptionalInt32()
    {
        uint value = emrd();

        // Tested before the range check, because uint.MaxValue is itself above int.MaxValue and
        // would otherwise throw.
        if (value == uint.MaxValue)
            return -1;

        if (value > int.MaxValue)
            throw new InvalidOperationException(StringTable.cgza(1247131610));

        return (int)value;
    }

    /// <summary>
    ///     Reads a variable-length integer and verifies that the value
    ///     is not too large to fit into <see cref="T:System.Int32" />.
    /// </summary>
    internal int ReadPosition()
    {
        long value = VarIntCodec.DecodeVarIntFromStream(this);
        // The decoder returns a long, so values above int.MaxValue are rejected before the
        // narrowing cast.
        if (value > int.MaxValue)
            throw new InvalidOperationException(StringTable.cgza(1247131590));

        return (int)value;
    }

    /// <summary>
    ///     Moves the position relative to the current position in the stream
    ///     with the specific value.
    /// </summary>
    internal void SkipBytes(int delta)
    {
        // Moves the position on fkqg directly without reading anything; a negative delta moves
        // backward.
        fkqg.Position += delta;
    }
}
