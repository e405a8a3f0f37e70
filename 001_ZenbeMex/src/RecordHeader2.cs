/*
 * Reads one fixed-layout header: a size, six typed fields and two ignored values, all Int32 in
 * that order. It then reads a label through StreamUtil.blbl with size - 32. Each read advances the
 * reader, so the order here must match the stream.
 */
using System.IO;

internal sealed class RecordHeader2 {
    /// <summary>
    /// Initializes new instance.
    /// </summary>
    /// <param name="di">Data input.</param>
    /// <exception cref="IOException">I/O exception occurred during field reading.</exception>
    internal RecordHeader2(BinaryReader di) {
        int size = di.ReadInt32();
        this.kind = (ImageKind) di.ReadInt32();
        this.xScale = di.ReadInt32();
        this.platform = (Platform2) di.ReadInt32();
        this.compression = (CompressionMode) di.ReadInt32();
        this.xDPI = di.ReadInt32();
        this.height = di.ReadInt32();
        di.ReadInt32();
        di.ReadInt32();
        this.label = StreamUtil.blbl(di, (size - 32));
    }
    
    internal ImageKind kind;
    
    internal int xScale;
    
    internal Platform2 platform;
    
    internal CompressionMode compression;
    
    internal int xDPI;
    
    internal int height;
    
    internal string label;
}
