/// <summary>
/// Converts a background color resource block between 16-bit big-endian components and an
/// Aspose.PSD.Color. ParseBlock reads a color space ID from the first two bytes, decodes the
/// components after it with the matching Decode method and wraps the color in a
/// BackgroundColorResource. EncodeColor does the reverse into an 8-byte buffer with the matching
/// Write method. ReadScaled maps a raw 0–65535 value onto each component's range.
/// </summary>
internal sealed class BackgroundColorLoader : IResourceReader
   { public BackgroundColorLoader() { }
[System.Runtime.CompilerServices.SpecialName]
public int GetBlockCount() { return 1010; }
public Aspose.PSD.FileFormats.Psd.ResourceBlock ParseBlock(byte[] data)
{
// The ID is an unsigned 16-bit big-endian value at offset 0, and any value outside the five
// handled cases throws ArgumentOutOfRangeException.
var colorSpaceID=(Aspose.PSD.FileFormats.Psd.Resources.Enums.ColorSpace)BigEndianConverter.ReadUInt16(data,0);
Aspose.PSD.Color color;
switch(colorSpaceID)
{
case Aspose.PSD.FileFormats.Psd.Resources.Enums.ColorSpace.RGB :
color = DecodeRgb(data);
break;
case Aspose.PSD.FileFormats.Psd.Resources.Enums.ColorSpace.HSB :
color= DecodeHsb(data);
break;
case Aspose.PSD.FileFormats.Psd.Resources.Enums.ColorSpace.CMYK :
color = DecodeCmyk(data);
break;
case Aspose.PSD.FileFormats.Psd.Resources.Enums.ColorSpace.Lab :
color = DecodeLab(data);
break;
case Aspose.PSD.FileFormats.Psd.Resources.Enums.ColorSpace.GrayScale :
color = DecodeGray(data);
break;
default:throw new System.ArgumentOutOfRangeException("data","Invalid color format. Format is not supported:" + colorSpaceID.ToString());
}
Aspose.PSD.FileFormats.Psd.Resources.BackgroundColorResource result = new Aspose.PSD.FileFormats.Psd.Resources.BackgroundColorResource();
// The resource keeps the parsed color space through ansc as well as the converted color.
result.ansc(colorSpaceID);
result.Color =color;
return result;
}
/// <summary>
/// Components are written from offset 0 with no color space ID in front, and bytes a format does
/// not use stay zero.
/// </summary>
internal static byte[] EncodeColor(Aspose.PSD.FileFormats.Psd.Resources.Enums.ColorSpace format, Aspose.PSD.Color color)
{
byte[] result = new byte[8];

switch(format)
{
case Aspose.PSD.FileFormats.Psd.Resources.Enums.ColorSpace.RGB :
WriteRgb(result,color);
break;
case Aspose.PSD.FileFormats.Psd.Resources.Enums.ColorSpace.HSB :
WriteHsb(result,color);
break;
case Aspose.PSD.FileFormats.Psd.Resources.Enums.ColorSpace.CMYK :
WriteCmyk(result,color);
break;
case Aspose.PSD.FileFormats.Psd.Resources.Enums.ColorSpace.Lab :
WriteLab(result,color);
break;
case Aspose.PSD.FileFormats.Psd.Resources.Enums.ColorSpace.GrayScale :
WriteGray(result,color);
break;
default:throw new System.ArgumentOutOfRangeException("format","Invalid color format. Format is not supported:" + format.ToString());
}
return result;
}

private static  Aspose.PSD.Color DecodeRgb(byte[] data)
{
// Components start at offset 2; a raw 32768 gives 32768 / 65535 * 255 = 127.50, which the int cast
// truncates to 127.
double redVal = ReadScaled(data, 2, 255);
double greenVal = ReadScaled(data, 4, 255);
double blueVal = ReadScaled(data, 6, 255);
Aspose.PSD.Color result = Aspose.PSD.Color.FromArgb((int)redVal, (int)greenVal, (int)blueVal);
return result;
}
private static  Aspose.PSD.Color DecodeHsb(byte[] data)
{   
// Hue is scaled to 0–360 and saturation and brightness to 0–100 before HsvToRgb.
double hue = ReadScaled(data, 2, 360);
double saturation = ReadScaled(data, 4, 100);
double brght = ReadScaled(data, 6, 100);
Aspose.PSD.Color result;
byte redVal, greenVal, blueVal;
ColorConverter2.HsvToRgb(hue, saturation, brght, out redVal, out greenVal, out blueVal);
result = Aspose.PSD.Color.FromArgb(redVal, greenVal, blueVal);
return result;
}
private static Aspose.PSD.Color DecodeCmyk(byte[] data)
{
// Each value is subtracted from 100, so a raw 65535 becomes 0 percent and a raw 0 becomes 100
// percent; four components are read, up to offset 9.
double cyan = 100 - ReadScaled(data, 2, 100);
double magenta = 100 - ReadScaled(data, 4, 100);
double yellow = 100 - ReadScaled(data, 6, 100);
double black = 100 - ReadScaled(data, 8, 100);
byte redVal, greenVal, blueVal;
ColorConverter2.CmykPercentToRgb(cyan, magenta, yellow, black, out redVal, out greenVal, out blueVal);
Aspose.PSD.Color result = Aspose.PSD.Color.FromArgb(redVal, greenVal, blueVal);
return result;
}
private static  Aspose.PSD.Color DecodeLab(byte[] data)
{
// Components are signed 16-bit values divided by 100, so a raw 5000 gives 50.0; they pass through
// Pelvilia values with the D65 profile on the way to RGB.
double l = BigEndianConverter.ReadInt16(data, 2) / 100.0;
double a = BigEndianConverter.ReadInt16(data, 4) / 100.0;
double b = BigEndianConverter.ReadInt16(data, 6) / 100.0;
Aspose.PSD.Color result;
double x, y, z;
ColorConverter2.LabToPelvilia(l, a, b, out x, out y, out z, ColorProfile2.D65);
byte redVal, greenVal, blueVal;
ColorConverter2.PelviliaToRgb(x, y, z, out redVal, out greenVal, out blueVal, ColorProfile2.D65);
result = Aspose.PSD.Color.FromArgb(redVal, greenVal, blueVal);
return result;
}
private static  Aspose.PSD.Color DecodeGray(byte[] data)
{
// Scaling by 65535 undoes ReadScaled's division and leaves the raw value; 10000 then maps to 255,
// and 5000 maps to 127.5, which truncates to 127.
double k = ReadScaled(data, 2, 65535);
k = k / 10000.0;
k *= 255;
Aspose.PSD.Color result = Aspose.PSD.Color.FromArgb((int)k, (int)k, (int)k);
return result;
}
private static void WriteRgb(byte[] result, Aspose.PSD.Color c)
{
// Maps 0–255 onto 0–65535, so 128 becomes 32896; the casts through ushort to short keep the 16-bit
// pattern for WriteBytes.
double r = (c.R / 255.0) * 65535.0;
double g = (c.G / 255.0) * 65535.0;
double b = (c.B / 255.0) * 65535.0;
BigEndianConverter.WriteBytes(unchecked((short)(ushort)r), result, 0L);
BigEndianConverter.WriteBytes(unchecked((short)(ushort)g), result, 2L);
BigEndianConverter.WriteBytes(unchecked((short)(ushort)b), result, 4L);
}
private static void WriteHsb(byte[] result, Aspose.PSD.Color c)
{
double hue, saturation, brightness;
ColorConverter2.ArgbToHsv(c.ToArgb(), out hue, out saturation, out brightness);
// Rounding to whole degrees and percents happens before scaling, so hue 120.4 is stored as 120 /
// 360 * 65535 = 21845.
hue = System.Math.Round(hue);
saturation = System.Math.Round(saturation);
brightness = System.Math.Round(brightness);
hue = (hue / 360.0) * 65535.0;
saturation = (saturation / 100.0) * 65535.0;
brightness = (brightness / 100.0) * 65535.0;
BigEndianConverter.WriteBytes(unchecked((short)(ushort)hue), result, 0L);
BigEndianConverter.WriteBytes(unchecked((short)(ushort)saturation), result, 2L);
BigEndianConverter.WriteBytes(unchecked((short)(ushort)brightness), result, 4L);
}
private static void WriteCmyk(byte[] result, Aspose.PSD.Color c)
{
double cyan, magenta, yellow, black;
ColorConverter2.RgbToCmyk(c.R, c.G, c.B, out cyan, out magenta, out yellow, out black);
// Components are inverted as in DecodeCmyk, treating the RgbToCmyk outputs as 0–1 fractions, and
// the four of them fill all 8 bytes.
cyan = (1 - cyan) * 65535.0;
magenta = (1 - magenta) * 65535.0;
yellow = (1 - yellow) * 65535.0;
black = (1 - black) * 65535.0;
BigEndianConverter.WriteBytes(unchecked((short)(ushort)cyan), result, 0L);
BigEndianConverter.WriteBytes(unchecked((short)(ushort)magenta), result, 2L);
BigEndianConverter.WriteBytes(unchecked((short)(ushort)yellow), result, 4L);
BigEndianConverter.WriteBytes(unchecked((short)(ushort)black), result, 6L);
}
private static void WriteLab(byte[] result, Aspose.PSD.Color c)
{   
double l, a, b, x, y ,z;
ColorConverter2.RgbToPelvilia(c.R, c.G, c.B, out x, out y, out z, ColorProfile2.D65);
ColorConverter2.PelviliaToLab(x,y,z,out l, out a , out b, ColorProfile2.D65);
// Each value is rounded to an integer and multiplied by 100, so L 53.4 is written as 5300, which
// DecodeLab divides back.
l = System.Math.Round(l)*100.0;
a = System.Math.Round(a)*100.0;
b = System.Math.Round(b)*100.0;
BigEndianConverter.WriteBytes((short)l, result, 0L);
BigEndianConverter.WriteBytes((short)a, result, 2L);
BigEndianConverter.WriteBytes((short)b, result, 4L);
}
private static void WriteGray(byte[] result, Aspose.PSD.Color c)
{
// Luminance as a 0–1 fraction times 10000, so white writes 10000, the value DecodeGray maps back
// to 255.
double colorByte = (0.2126 * c.R + 0.7152 * c.G + 0.0722 * c.B) / 255.0;
colorByte *= 10000.0;
BigEndianConverter.WriteBytes((short)colorByte, result, 0L);
}
private static double ReadScaled(byte[] data, int ind, double toMult)
{
ushort rawVal = BigEndianConverter.ReadUInt16(data, ind);
double val = (rawVal / 65535.0);
val *= toMult;
return System.Math.Round(val, 2);
}
}
