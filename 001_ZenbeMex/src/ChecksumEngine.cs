/*
 * Holds the configuration and working state of a checksum engine that is also a byte stream. The
 * constructor fixes one of two variants, each with its own name, digest length, two parameters and
 * state length.
 */
using System;

internal sealed partial class ChecksumEngine : IByteStream
{
    private string _algorithmName;
    private readonly uint[] _state;
    private readonly int _digestLength;
    private readonly int _parameterA;
    private readonly int _parameterB;
    private readonly int _stateLength;
    private int _position;
    private readonly byte[] _buffer = new byte[16];

    public ChecksumEngine(ChecksumEngine.Variant variant)
    {
        switch (variant)
        {
            case ChecksumEngine.Variant.Standard:
                _algorithmName = StringTable2.Lookup(-2078002209);
                _digestLength = 32;
                _parameterA = 7;
                _parameterB = 11;
                _stateLength = 12;
                break;
            case ChecksumEngine.Variant.Extended:
                _algorithmName = StringTable2.Lookup(-2078002232);
                _digestLength = 48;
                _parameterA = 8;
                _parameterB = 12;
                _stateLength = 16;
                break;
            default:
                throw new ArgumentException(StringTable2.Lookup(-2078002183));
        }
        // The state array is sized after the switch, so it holds 12 elements for Standard and 16
        // for Extended. Any other variant has already thrown.
        _state = new uint[_stateLength];
    }
}
