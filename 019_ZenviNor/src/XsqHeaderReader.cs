/*
 * Reads a fixed-layout record into ArrowSettings: a 32-bit raster operation code and a 16-bit
 * mode, each rejected with false when not recognized, then eight 16-bit values and finally a DIB
 * image block. On rejection the caller's record is left unchanged, but the stream has already
 * advanced.
 */
using System;
using System.IO;

internal sealed class XsqHeaderReader : RecordReaderBase
{
  internal override bool ReadFrom(
    ref ShapeRecord5 record,
    Stream stream)
  {
    ArrowSettings arrow = new ArrowSettings(record);
    BinaryReader binaryReader = new BinaryReader(stream);
    uint code = binaryReader.ReadUInt32();
    RasterOperation operation = RasterOperation.BLACKNESS;
    if (RasterOpCodes.TryGetOperation(ref operation, code))
      arrow.SetHandleData(operation);
    else
      return false;
    ushort mode = binaryReader.ReadUInt16();
    if (Enum.IsDefined(typeof (ParameterMode), (object) mode))
      arrow.SetFill((ParameterMode) mode);
    else
      return false;
    arrow.SetStartX(binaryReader.ReadInt16());
    arrow.SetStartY(binaryReader.ReadInt16());
    arrow.SetFirstCode(binaryReader.ReadInt16());
    arrow.SetSecondCode(binaryReader.ReadInt16());
    arrow.SetEndX(binaryReader.ReadInt16());
    arrow.SetEndY(binaryReader.ReadInt16());
    arrow.SetThirdCode(binaryReader.ReadInt16());
    arrow.SetFourthCode(binaryReader.ReadInt16());
    // The byte length given to the image block is twice GetFlags, so 20 gives 40.
    arrow.SetOutline((ImageBlock) new DibImageBlock(arrow.GetOffset(), (int) arrow.GetFlags() * 2).ReadEntity(binaryReader));
    record = arrow;
    return true;
  }
}
