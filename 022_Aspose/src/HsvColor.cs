/*
 * Holds a color as alpha plus rounded integer hue, saturation and brightness, converting from and
 * back to packed ARGB through ColorConverter2.
 */
using System;
internal sealed class HsvColor {
private int alpha;
private int hue;
private int saturation;
private int brightness;

public HsvColor(int argb) {
// The top byte is kept as alpha and reused unchanged by ToArgb; the HSV parts are rounded to whole
// numbers, so a round trip can shift RGB slightly.
this.alpha = (byte)(argb >> 24);
double h, s, v;
ColorConverter2.ArgbToHsv(argb, out h, out s, out v);
Hue((int)Math.Round(h));
Saturation((int)Math.Round(s));
Brightness((int)Math.Round(v));
}

public int Hue() {
return this.hue;
}

public void Hue(int value) {
this.hue = value;
}

public int Saturation() {
return this.saturation;
}

public void Saturation(int value) {
this.saturation = value;
}

public int Brightness() {
return this.brightness;
}

public void Brightness(int value) {
this.brightness = value;
}

/// <summary>
/// -5 gives 0, 300 gives 255, and values in between pass through.
/// </summary>
public static byte ClampToByte(int value) {
if (value < 0) {
return 0;
}
if (value > 255) {
return 255;
}
return (byte)value;
}

public int ToArgb() {
byte r, g, b;
ColorConverter2.HsvToRgb(Hue(), Saturation(), Brightness(), out r, out g, out b);
int argb = (alpha << 24) | (r << 16) | (g << 8) | b;
return argb;
}

public override string ToString() {
return String.Format(StringTable.DecodeString(2109604700), Hue(), Saturation(), Brightness());
}
}
