/*
 * Builds a gAMA chunk's data by reading one 32-bit integer from the reader into a DefaultNode. The
 * length argument is not read.
 */
using System.Runtime.CompilerServices;

namespace Aspose.Drawing.Internal;

internal sealed class NodeFactory : PngChunk
{
  public NodeFactory()
  {
  }

  [SpecialName]
  public override NodeKind2 GetChunkType() => NodeKind2.gAMA;

  protected override ChunkData CreateReaderWithLength(BigEndianReader2 reader, int length)
  {
    DefaultNode node = new DefaultNode();
    node.SetValue(reader.ReadInt32());
    return node;
  }
}
