using System.IO;

internal sealed class ContainerPayloadReader : DataSourceBase2
{
    /// <summary>
    /// Reads all file from the current position.
    /// </summary>
    /// <param name="s">Stream containing file</param>
    /// <returns>The block created from the read data.</returns>
    protected override BlockStreamWriter ReadBlock(Stream s)
    {
        // _end is the payload length from brox, and the current position marks where the payload
        // starts.
        var _end = brox(s, ref brot);
        var _currentPosition = s.Position;

        var _isCompressed = false;
        byte[] _pattern;

        // The signature is checked only when the payload is long enough to hold it.
        if (_end >= LoaderConstants2.bomb.Length)
        {
            _pattern = new byte[LoaderConstants2.bomb.Length];
            s.Read(_pattern, 0, _pattern.Length);
            if (ByteUtilities.ArraysEqual(_pattern, LoaderConstants2.bomb))
            {
                _isCompressed = true;
            }
        }

        // Rewinds so the signature bytes stay part of the returned payload.
        s.Position = _currentPosition;

        var retVal = new byte[_end];
        var _offset = 0;
        while (_offset < retVal.Length)
        {
            var _read = s.Read(retVal, _offset, retVal.Length - _offset);
            if (_read <= 0)
            {
                throw new EndOfStreamException();
            }
            _offset += _read;
        }
        // Both block kinds get the same tag; only the signature match decides which one is built.
        return _isCompressed
            ? new XmpMetadataBlock(1970628964, retVal)
            : (BlockStreamWriter) new Jpeg2000UuidBox(1970628964, retVal);
    }
}
