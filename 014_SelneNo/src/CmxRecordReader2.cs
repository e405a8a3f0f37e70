/*
 * Shared helpers for CMX record readers, all working on the active reader and stream of a
 * NestedStreamContext. Counts read from the file are clamped so that count times element size
 * never exceeds the bytes left, with the element size chosen by the reader's data type.
 * ReadObjects parses an object as one flat field block for the Int16 type or as a run of tagged
 * sub-records for the Int32 type, then lets the parser finish with the object size. ReadPathPoints
 * reads all coordinates first and then one flag byte per point.
 */
using System.IO;
using SelneNo.FileFormats.Cmx.ObjectModel.Enums;
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;

internal abstract class CmxRecordReader2
{
  /// <summary>
  /// Consumes four bytes from the active reader as a uint32 and compares it with objectSize, so the
  /// stream advances whether or not the values match.
  /// </summary>
  protected bool MatchesUInt32(NestedStreamContext deserializationContext, uint objectSize)
  {
    long position = deserializationContext.GetActiveWriter().ReadUInt32();
    long num = objectSize;
    return position == num;
  }

  protected bool SkipZeroBytes(NestedStreamContext deserializationContext)
  {
    // Reads bytes until a non-zero byte or the end is hit; the step back below leaves the non-zero
    // byte as the next one read.
    while (!StreamExtensions.IsAtEnd(deserializationContext.GetActiveStream()) && deserializationContext.GetActiveWriter().ReadByte() == 0)
      ;
    if (StreamExtensions.IsAtEnd(deserializationContext.GetActiveStream()))
      return false;
    deserializationContext.GetActiveWriter().BaseStream.Seek(-1L, SeekOrigin.Current);
    return true;
  }

  /// <summary>
  /// Example: 10 bytes left with singlePointSize 4 gives room for 2 elements, so a count of 5
  /// becomes 2 while a count of 2 stays unchanged.
  /// </summary>
  protected void ClampCount(NestedStreamContext deserializationContext, ref ushort count, int singlePointSize)
  {
    long num = StreamExtensions.RemainingBytes(deserializationContext.GetActiveStream()) / singlePointSize;
    if (count <= num)
      return;
    count = (ushort) num;
  }

  protected void ClampCountForVersion(
    NestedStreamContext deserializationContext,
    ref ushort count,
    int simplePointSize,
    int doublePointsSize)
  {
    // Data types other than Int16 and Int32 fall back to a size of 1, so the count is limited only
    // by the bytes left.
    int singlePointSize = 1;
    if (deserializationContext.GetActiveWriter().GetDataType() == ByteOrderKind.Int16)
      singlePointSize = simplePointSize;
    else if (deserializationContext.GetActiveWriter().GetDataType() == ByteOrderKind.Int32)
      singlePointSize = doublePointsSize;
    this.ClampCount(deserializationContext, ref count, singlePointSize);
  }

  protected void ClampCountWithOffset(
    NestedStreamContext deserializationContext,
    ref ushort count,
    int simplePointSize,
    int doublePointsSize,
    int optionalFieldsSize)
  {
    // Only the Int32 branch sees the extra fields. With doublePointsSize 8 and optionalFieldsSize
    // 2, each element counts as 8 + 6 + 1 = 15 bytes.
    this.ClampCountForVersion(deserializationContext, ref count, simplePointSize, doublePointsSize + 3 * optionalFieldsSize + 1);
  }

  protected ushort ReadRecordSize(NestedStreamContext deserializationContext)
  {
    ushort size = deserializationContext.GetActiveWriter().ReadUInt16();
    // The size covers the 3-byte header (tag byte plus this uint16), so the minimum of 3 keeps
    // num2 - 3 non-negative in ReadObjects and makes every loop pass move forward.
    if (size < 3)
      size = 3;
    return size;
  }

  protected TCmxObject ReadObjects<TCmxObject>(
    NestedStreamContext deserializationContext,
    TCmxObject targetObject,
    IRecordWriter<TCmxObject> fieldsParser,
    ushort objectSize)
    where TCmxObject : class, new()
  {
    switch (deserializationContext.GetActiveWriter().GetDataType())
    {
      case ByteOrderKind.Int16:
        fieldsParser.Write(deserializationContext, targetObject);
        break;
      case ByteOrderKind.Int32:
        // Tagged records are read until a 0xFF tag or a record that would reach the stream end.
        // Example: position 100, size 20, length 120 stops the loop.
        while (true)
        {
          long position = deserializationContext.GetActiveStream().Position;
          byte num1 = deserializationContext.GetActiveWriter().ReadByte();
          if (num1 == byte.MaxValue)
            break;
          ushort num2 = this.ReadRecordSize(deserializationContext);
          if (deserializationContext.GetActiveStream().Length <= position + num2)
            break;
          fieldsParser.WriteWithHeader(deserializationContext, targetObject, num1, num2 - 3);
          // Seeks to the declared record end however many bytes the parser consumed, so an unknown
          // or short-read tag does not desynchronise the loop.
          deserializationContext.GetActiveStream().Seek(position + num2, SeekOrigin.Begin);
        }
        break;
      default:
        // Unknown data types return the object without calling WriteWithTag.
        return targetObject;
    }
    fieldsParser.WriteWithTag(deserializationContext, targetObject, objectSize);
    return targetObject;
  }

  protected CmxPathPointSpec[] ReadPathPoints(NestedStreamContext deserializationContext, int pointSize)
  {
    ushort index1 = deserializationContext.GetActiveWriter().ReadUInt16();
    // The caller's pointSize must cover the coordinate pair and its flag byte for the clamp to
    // match what the two loops read.
    this.ClampCount(deserializationContext, ref index1, pointSize);
    CmxPathPointSpec[] cmxPathPointSpecArray = new CmxPathPointSpec[index1];
    for (ushort index2 = 0; index2 < index1; ++index2)
      cmxPathPointSpecArray[index2] = new CmxPathPointSpec()
      {
        X = deserializationContext.GetActiveWriter().ReadCoordinate(),
        Y = deserializationContext.GetActiveWriter().ReadCoordinate()
      };
    for (ushort index2 = 0; index2 < index1; ++index2)
    {
      byte num = deserializationContext.GetActiveWriter().ReadByte();
      CmxPathPointSpec cmxPathPointSpec = cmxPathPointSpecArray[index2];
      // Flag bit 3 marks a closed path, bits 6–7 give the jump type and bits 4–5 give the Bezier
      // order. Example: 0xC8 gives closed true, jump type 3 and order 0.
      cmxPathPointSpec.IsClosedPath = (num & 8) > 0;
      cmxPathPointSpec.JumpType = (PathJumpTypes) ((num & 192) >> 6);
      cmxPathPointSpec.BezierOrder = (num & 48) >> 4;
    }
    return cmxPathPointSpecArray;
  }
}
