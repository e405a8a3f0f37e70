/*
 * Holds a sequence of tagged packets, either read from a byte reader or given as an array, and
 * writes them back as one packet with tag 17 whose body is all the packets' bytes concatenated.
 */
using System.Collections;
using System.IO;

internal sealed class ElementBlockData : CryptoHeaderBase
{
  private readonly TaggedPacket[] _elements;

  public ElementBlockData(ByteReader reader)
  {
    PacketReader packetReader = new PacketReader(reader);
    TaggedPacket packet = packetReader.ReadPacket();
    IList packetList = EnvironmentHelpers.NewList();
    // Reads until ReadPacket returns null; a reader with no packets yields an empty array.
    while (packet != null)
    {
      packetList.Add((object) packet);
      packet = packetReader.ReadPacket();
    }
    this._elements = new TaggedPacket[packetList.Count];
    for (int index = 0; index < this._elements.Length; ++index)
      this._elements[index] = (TaggedPacket) packetList[index];
  }

  /// <summary>
  /// The caller's array is kept by reference, and GetElements returns that same array.
  /// </summary>
  public ElementBlockData(TaggedPacket[] elements)
  {
    this._elements = elements;
  }

  public TaggedPacket[] GetElements()
  {
    TaggedPacket[] elements = this._elements;
    return elements;
  }

  public override void WriteTo(ByteWriter writer)
  {
    // Every element is serialized into one buffer first, so the whole body goes out in a single
    // brrk call.
    MemoryStream memoryStream = new MemoryStream();
    for (int index = 0; index != this._elements.Length; ++index)
      this._elements[index].WriteTo((Stream) memoryStream);
    writer.brrk((PacketTag) 17, memoryStream.ToArray(), false);
  }
}
