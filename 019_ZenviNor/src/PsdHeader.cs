/*
 * Models the fixed 26-byte big-endian header of a layered image file. ReadHeader parses and
 * validates it, WriteHeader validates it and writes it back, and ToImageData turns the channel
 * count, depth and color mode into a ColorValue. Version 2 input yields an ImageOptions2 instance,
 * whose overrides of GetVersion and GetMaxDimension can change what is written and checked. Load
 * is strict, while TryLoad sets the lenient flag, under which most checks return null instead of
 * throwing.
 */
using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;
using ZenviNor.FileFormats.Psd;
using System;

internal class PsdHeader
{
  private readonly int signature;
  private short channelCount;
  private int height;
  private int width;
  private short bitsPerChannel;
  private ColorModes colorMode;
  private bool isValidated;

  public PsdHeader()
  {
    // This fixed value is checked against the first four bytes on read and is written first on
    // write.
    this.signature = 943870035;
  }

  public PsdHeader(PsdHeader a)
  {
    this.signature = a.signature;
    this.channelCount = a.channelCount;
    this.height = a.height;
    this.width = a.width;
    this.bitsPerChannel = a.bitsPerChannel;
    this.colorMode = a.colorMode;
  }

  public int GetSignature() => this.signature;

  public virtual short GetVersion() => 1;

  public short GetChannelCount() => this.channelCount;

  public void SetChannelCount(short a) => this.channelCount = a;

  public int GetHeight() => this.height;

  public void SetHeight(int a) => this.height = a;

  public int GetWidth() => this.width;

  public void SetWidth(int a) => this.width = a;

  public short GetBitsPerChannel() => this.bitsPerChannel;

  public void SetBitsPerChannel(short a) => this.bitsPerChannel = a;

  public ColorModes GetColorMode() => this.colorMode;

  public void SetColorMode(ColorModes a) => this.colorMode = a;

  /// <summary>
  /// This is the upper bound Validate uses for height and width, so with this value a header 30001
  /// pixels wide is rejected.
  /// </summary>
  public virtual int GetMaxDimension() => 30000;

  public ColorValue ToImageData()
  {
    // Holds one bit depth per channel; for example, 3 channels at 8 bits give {8, 8, 8}.
    int[] a = new int[(int) this.channelCount];
    for (int index = 0; index < (int) this.channelCount; ++index)
      a[index] = (int) this.bitsPerChannel;
    switch (this.GetColorMode())
    {
      case ColorModes.Bitmap:
        return new ColorValue(a, ColorType3.Rgb, ResourceStrings2.GetString(-923767973), false);
      case ColorModes.Grayscale:
        return new ColorValue(a, ColorType3.Grayscale, ResourceStrings2.GetString(-923417039), false);
      case ColorModes.Indexed:
        return new ColorValue(a, ColorType3.Ycck, ResourceStrings2.GetString(-923768018), false);
      case ColorModes.Rgb:
        return new ColorValue(a, ColorType3.Rgb, ResourceStrings2.GetString(-923768016), false);
      case ColorModes.Cmyk:
        return new ColorValue(a, ColorType3.Cmyk, ResourceStrings2.GetString(-923416915), false);
      // Color modes not listed above fall back to the default BGR value.
      default:
        return ColorValue.GetBgrDefault();
    }
  }

  internal bool GetIsValidated() => this.isValidated;

  internal void SetIsValidated(bool a) => this.isValidated = a;

  public static PsdHeader TryLoad(StreamContainer a) => PsdHeader.ReadHeader(a, true);

  public static PsdHeader Load(StreamContainer a) => PsdHeader.ReadHeader(a, false);

  /// <summary>
  /// b selects lenient mode. With b true, a null stream, a short read, a wrong signature or most
  /// validation failures give a null result instead of an exception.
  /// </summary>
  public static PsdHeader ReadHeader(StreamContainer a, bool b)
  {
    PsdHeader result = (PsdHeader) null;
    if (a != null)
    {
      // The layout is: signature at offset 0, version at 4, six reserved bytes at 6, channels at
      // 12, height at 14, width at 18, depth at 22 and color mode at 24, all big-endian.
      byte[] numArray = new byte[26];
      // Fewer than 26 bytes means the stream is too short to hold a header.
      if (a.Read(numArray) == 26)
      {
        if ((int) BigEndianConverter.ReadInt32BigEndian(numArray, 0) == 943870035)
        {
          short num = BigEndianConverter.ReadInt16BigEndian(numArray, 4);
          if ((int) num == 1 || (int) num == 2)
          {
            // Version 2 creates the subclass so that its overrides apply during validation.
            PsdHeader header = (int) num != 2 ? new PsdHeader() : (PsdHeader) new ImageOptions2();
            header.channelCount = BigEndianConverter.ReadInt16BigEndian(numArray, 12);
            header.height = BigEndianConverter.ReadInt32BigEndian(numArray, 14);
            header.width = BigEndianConverter.ReadInt32BigEndian(numArray, 18);
            header.bitsPerChannel = BigEndianConverter.ReadInt16BigEndian(numArray, 22);
            // Any 16-bit value is cast here, and Validate rejects values outside the enum.
            ColorModes colorModes = (ColorModes) BigEndianConverter.ReadInt16BigEndian(numArray, 24);
            header.colorMode = colorModes;
            if (PsdHeader.Validate(header, b))
              result = header;
          }
          else
            throw new PsdImageException(ResourceStrings2.GetString(-923768058));
        }
        else if (!b)
          throw new PsdImageException(ResourceStrings2.GetString(-923767625));
      }
      else if (!b)
        throw new PsdImageException(ResourceStrings2.GetString(-923767684));
    }
    else if (!b)
      throw new ArgumentNullException(ResourceStrings2.GetString(-923767752));
    return result;
  }

  /// <summary>
  /// This is the strict check: it returns normally only if every rule passes and otherwise throws.
  /// </summary>
  public void Validate() => PsdHeader.Validate(this, false);

  public void WriteHeader(StreamContainer a)
  {
    if (a == null)
      throw new ArgumentNullException(ResourceStrings2.GetString(-923767795));
    // Validating first means nothing is written for a bad header.
    this.Validate();
    a.Write(BigEndianConverter.Int32ToBigEndianBytes(this.signature));
    a.Write(BigEndianConverter.Int16ToBigEndianBytes(this.GetVersion()));
    // Six zero bytes fill the reserved gap so that channels land at offset 12, matching
    // ReadHeader.
    a.Write(new byte[6]
    {
      (byte) 0,
      (byte) 0,
      (byte) 0,
      (byte) 0,
      (byte) 0,
      (byte) 0
    });
    a.Write(BigEndianConverter.Int16ToBigEndianBytes(this.channelCount));
    a.Write(BigEndianConverter.Int32ToBigEndianBytes(this.height));
    a.Write(BigEndianConverter.Int32ToBigEndianBytes(this.width));
    a.Write(BigEndianConverter.Int16ToBigEndianBytes(this.bitsPerChannel));
    a.Write(BigEndianConverter.Int16ToBigEndianBytes((short) this.colorMode));
  }

  public virtual PsdHeader Clone() => new PsdHeader(this);

  /// <summary>
  /// Checks run in order and stop at the first broken rule: 1–56 channels, height and width from 1
  /// to GetMaxDimension, depth 1, 8, 16 or 32, a defined color mode, and depth 1 only with Bitmap.
  /// When b is true, these failures return false instead of throwing.
  /// </summary>
  private static bool Validate(PsdHeader a, bool b)
  {
    bool flag = false;
    if ((int) a.channelCount < 1 || (int) a.channelCount > 56)
    {
      if (!b)
        throw new PsdImageException(ResourceStrings2.GetString(-923767176));
    }
    else if (a.height < 1 || a.height > a.GetMaxDimension())
    {
      if (!b)
        throw new PsdImageException(string.Format(ResourceStrings2.GetString(-923767146), (object) a.GetMaxDimension()));
    }
    else if (a.width < 1 || a.width > a.GetMaxDimension())
    {
      if (!b)
        throw new PsdImageException(string.Format(ResourceStrings2.GetString(-923767133), (object) a.GetMaxDimension()));
    }
    else if ((int) a.bitsPerChannel != 1 && (int) a.bitsPerChannel != 8 && (int) a.bitsPerChannel != 16 && (int) a.bitsPerChannel != 32)
    {
      if (!b)
        throw new PsdImageException(ResourceStrings2.GetString(-923767062));
    }
    else if (!Enum.IsDefined(typeof (ColorModes), (object) a.colorMode))
    {
      if (!b)
        throw new PsdImageException(ResourceStrings2.GetString(-923767400));
    }
    else if ((int) a.bitsPerChannel == 1 && a.colorMode != ColorModes.Bitmap)
    {
      if (!b)
        throw new PsdImageException(ResourceStrings2.GetString(-923767790));
    }
    else
    {
      // Indexed and Duotone also need 8-bit depth, so a 16-bit Indexed header is rejected here.
      if (a.colorMode == ColorModes.Indexed || a.colorMode == ColorModes.Duotone)
      {
        if ((int) a.bitsPerChannel != 8)
          throw new PsdImageException(ResourceStrings2.GetString(-923767331));
      }
      flag = true;
    }
    return flag;
  }
}
