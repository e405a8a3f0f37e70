/// <summary>
/// Reads a marker-tagged chunk as an EntityGroup3 whose children follow as a big-endian count of
/// segments. CanRead tests the same marker that Read expects.
/// </summary>
[StringValue]
internal sealed class ArrayRecordReader2 : PsdDecoder
  {
    public override bool CanRead(ZenviNor.StreamContainer a)
    {
      return PsdDecoder.IsMatchAt(a, 1449938035);
    }

    public override ContainerSegment Read(
      ZenviNor.StreamContainer a)
    {
      EntityGroup3 group = new EntityGroup3(PsdDecoder.ReadExpectedChunk(a, typeof (EntityGroup3), 1449938035));
      int count = BigEndianConverter.ReadInt32BigEndian(PsdStreamHelper.ReadExactBytes(a, 4L), 0);
      ContainerSegment[] segments = new ContainerSegment[count];
      for (int i = 0; i < count; ++i)
      {
        ContainerSegment segment = ImageHandlerRegistry4.LoadImage(a.Stream);
        // When the registry yields no segment, the next four big-endian bytes become the length of
        // a default-named IntegerPayloadRecord, so every slot still gets a segment.
        if (segment == null)
        {
          int length = BigEndianConverter.ReadInt32BigEndian(PsdStreamHelper.ReadExactBytes(a, 4L), 0);
          segment = (ContainerSegment) new IntegerPayloadRecord(CadName.CreateDefault(), length);
        }
        segments[i] = segment;
      }
      group.SetChildren(segments);
      return (ContainerSegment) group;
    }
  }
