/*
 * Reads a source's header of at most 80 bytes, decodes it to text and matches it against a regex
 * loaded from resources. On a match, the result is the matched text and the sink moves to a
 * ChunkCursor given the match length. Otherwise the result is the whole decoded header and the
 * sink moves to a ThumbnailReader over the header length. IsOpen always reports false.
 */
using System;
using System.Text.RegularExpressions;

internal class VersionStringReader : IResolver
{
    internal VersionStringReader(IDecoder stream, IBinaryTextParser parser)
    {
        SetSourceStream(stream);
        SetTextDecoder(parser);
    }
    public bool IsOpen()
    {
        return false;
    }
    public bool TryParse(ChunkSink states, out string result)
    {
        result = String.Empty;
        if (states == null) return false;
        // The sink points at a DocumentView before any checks, so the early failure returns still
        // leave it set.
        states.SetReference(new DocumentView(GetSourceStream(), GetTextDecoder()));
        if (GetSourceStream() == null) return false;
        if (GetTextDecoder() == null) return false;
        long length;
        if (!GetSourceStream().TryReadLength(out length)) return false;
        // A short source shrinks the header, so a 50-byte source reads 50 bytes. The smaller value
        // persists for later calls on this instance.
        if (length < headerLength) headerLength = (int) length;
        byte[] data;
        // A return of -1 from ReadBytes signals failure.
        if (GetSourceStream().ReadBytes(0, headerLength, out data) == -1) return false;
        if (!GetTextDecoder().TryDecode(data, out result)) return false;
        // The regex is case-insensitive and is rebuilt on every call.
        Regex myRx = new Regex(ResourceStrings2.GetString(-923434634), RegexOptions.Compiled | RegexOptions.IgnoreCase);
        Match m = myRx.Match(result);
        if (m.Success)
        {
            // On a match, result narrows from the whole header to just the matched text.
            result = m.Value;
            states.SetReference(new ChunkCursor(GetSourceStream(), GetTextDecoder(), m.Length));
        }

        else
        {
            states.SetReference(new ThumbnailReader(GetSourceStream(), GetTextDecoder(), headerLength));
        }
        return true;
    }
    internal IBinaryTextParser GetTextDecoder() => this.textDecoder;
    private void SetTextDecoder(IBinaryTextParser value) => textDecoder = value;
    internal IDecoder GetSourceStream() => this.sourceStream;
    private void SetSourceStream(IDecoder value) => sourceStream = value;
    private int headerLength = 80;
    private IBinaryTextParser textDecoder;
    private IDecoder sourceStream;
}
