/*
 * Compresses raw image data into the wrapped stream: each Write passes the whole data buffer to an
 * EncodingStream set to compress at the given level, and the bounds and points are ignored. Close
 * disposes the compressor before it flushes and disposes the stream, so compression finishes
 * before its target closes. GetValue and SetValue save and restore the state of both objects as
 * one WriterState.
 */
using System;
using System.IO;
using ZenviNor;

internal sealed class CompressedImageWriter : IRenderOptions2, IValueHolder
{
    private readonly EncodingStream compressor;
    private readonly System.IO.Stream stream;
    public CompressedImageWriter(System.IO.Stream stream, int level) { compressor = new EncodingStream(stream, CompressionMode4.Compress, (CompressionLevel)level, true); this.stream = stream; }
    public void Close() { this.compressor.Dispose(); this.stream.Flush(); this.stream.Dispose(); }
    public void Write(Rectangle bounds, byte[] data, Point start, Point end) { this.compressor.Write(data, 0, data.Length); }
    public void Write(Rectangle bounds, byte[] data, Point start, Point end, EntityAppearance appearance) { throw new NotSupportedException(); }
    /// <summary>
    /// A stream that is not an IValueHolder contributes null as its saved state.
    /// </summary>
    public object GetValue() { var state = new WriterState(); state.SetState((this.stream is IValueHolder ? ((IValueHolder)this.stream).GetValue() : null)); state.SetBookmark(TypeEntry.FromObject(this.compressor)); return state; }
    /// <summary>
    /// Any value that is not a WriterState, including null, is ignored.
    /// </summary>
    public void SetValue(object value) { var state = value as WriterState; if (state == null) return; if (this.stream is IValueHolder) ((IValueHolder)this.stream).SetValue(state.GetState()); state.GetBookmark().AttachTo(this.compressor); }
    private sealed class WriterState { private object state; private TypeEntry bookmark; public object GetState() { return state; } public void SetState(object value) { state = value; } public TypeEntry GetBookmark() { return bookmark; } public void SetBookmark(TypeEntry value) { bookmark = value; } }
}
