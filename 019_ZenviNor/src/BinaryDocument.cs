/*
 * Reads a fixed-layout binary header from a stream, keeping two bounding rectangles plus the
 * device size in pixels and in millimeters, and derives from them a pixel rectangle and a
 * pixels-per-inch density. ReadHeader must run first; until then the rectangles are empty and the
 * device fields are zero.
 */
using System;
using System.IO;


internal sealed class BinaryDocument
{
  private int deviceWidth;
  private int deviceHeight;
  private int deviceWidthMillimeters;
  private int deviceHeightMillimeters;
  private IntRectangle primaryBounds = IntRectangle.Empty;
  private IntRectangle secondaryBounds = IntRectangle.Empty;

  internal BinaryDocument()
  {
  }

  /// <summary>
  /// Reads the fields in a fixed order, then seeks to the absolute offset given by the second
  /// value. The header is therefore assumed to start at stream position 0, and any header bytes
  /// beyond the fields read here are skipped.
  /// </summary>
  internal void ReadHeader(BinaryReader reader)
  {
    reader.ReadUInt32();
    uint headerSize = reader.ReadUInt32();
    int left = reader.ReadInt32();
    int top = reader.ReadInt32();
    int right = reader.ReadInt32();
    int bottom = reader.ReadInt32();
    this.primaryBounds = IntRectangle.FromEdges(left, top, right, bottom);
    left = reader.ReadInt32();
    top = reader.ReadInt32();
    right = reader.ReadInt32();
    bottom = reader.ReadInt32();
    this.secondaryBounds = IntRectangle.FromEdges(left, top, right, bottom);
    reader.ReadUInt32();
    reader.ReadUInt32();
    reader.ReadUInt32();
    reader.ReadUInt32();
    reader.ReadUInt16();
    reader.ReadUInt16();
    reader.ReadUInt32();
    reader.ReadUInt32();
    reader.ReadUInt32();
    this.deviceWidth = reader.ReadInt32();
    this.deviceHeight = reader.ReadInt32();
    this.deviceWidthMillimeters = reader.ReadInt32();
    this.deviceHeightMillimeters = reader.ReadInt32();
    reader.BaseStream.Position = headerSize;
  }

  internal IntRectangle GetPrimaryBounds() => this.primaryBounds;

  internal IntRectangle GetSecondaryBounds() => this.secondaryBounds;

  internal FloatRect GetScreenRect() => new FloatRect(this.ToDeviceUnits(this.secondaryBounds.GetLeft(), this.deviceWidth, this.deviceWidthMillimeters), this.ToDeviceUnits(this.secondaryBounds.GetTop(), this.deviceHeight, this.deviceHeightMillimeters), this.ToDeviceUnits(this.secondaryBounds.GetWidth(), this.deviceWidth, this.deviceWidthMillimeters), this.ToDeviceUnits(this.secondaryBounds.GetHeight(), this.deviceHeight, this.deviceHeightMillimeters));

  /// <summary>
  /// Treats value as hundredths of a millimeter: a value of 2540 with 1920 pixels over 480 mm gives
  /// 2540 × 1920 / 48000 = 101.6, which rounds to 102.
  /// </summary>
  private int ToDeviceUnits(float value, int devicePixels, int deviceMillimeters)
  {
    float scaled = value * devicePixels;
    return (int) Math.Round((double) (scaled / (deviceMillimeters * 100f)));
  }

  /// <summary>
  /// Pixels divided by the size in inches, which is a density: 1920 pixels over 508 mm (20 inches)
  /// gives 96.
  /// </summary>
  internal float GetWidthInches() => (float) (this.deviceWidth / (this.deviceWidthMillimeters / 25.4));

  internal float GetHeightInches() => (float) (this.deviceHeight / (this.deviceHeightMillimeters / 25.4));
}
