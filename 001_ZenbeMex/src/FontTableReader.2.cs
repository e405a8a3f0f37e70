/*
 * Reads a font table element through the stream from context.eofa(): each matching child goes to
 * ReadFont and every other child is skipped. ReadFont collects the attributes it knows and warns
 * about those it drops. It then consumes the font's child elements and maps the font name to its
 * family name in the context. Finally it adds a FontInfo built from the family, pitch, charset and
 * panose values. Each method reads through the stream that eofa returns, so every branch either
 * reads a child or skips it to its end to keep the loops moving.
 */
using ZenbeMex;
using ZenbeMex.Fonts;
using System;
internal static class FontTableReader
{
/// <summary>
/// Attribute-name keys that are accepted but dropped with a formatting-loss warning;
/// IsUnsupportedAttribute resolves every key on each check.
/// </summary>
private static readonly int[] UnsupportedAttributeKeys =
{
-2076298243, -2076298674, -2076298580, -2076298545, -2076298519,
-2076939850, -2076432528, -2076298374, -2076298339, -2076726565,
-2076717415, -2076939897, -2076717432, -2076939868, -2076426632,
-2076432538, -2076717448, -2076298296, -2076298265, -2076298741,
-2076298689, -2076717383, -2076298717, -2076717388, -2076432501,
-2076936242, -2076298658, -2076298634, -2076298595, -2076790273,
-2076298620, -2076298576
};

internal static void ReadFontTable(DocumentContext9 context, ElementHandler2 handler)
{
PathDataStream reader = context.eofa();
while (reader.bcub(StringTable2.Lookup(-2076305107)))
{
// The handler is optional; when present it receives each child's stream before that child is read
// or skipped.
if (handler != null)
{
handler.embc(reader.GetStream());
}
if (reader.GetLocalName() == StringTable2.Lookup(-2076717496))
{
ReadFont(context);
} else
{
reader.SkipToEnd();
}
}
}

private static bool IsUnsupportedAttribute(string name)
{
foreach (int key in UnsupportedAttributeKeys)
{
if (name == StringTable2.Lookup(key))
{
return true;
}
}
return false;
}

private static void ReadFont(DocumentContext9 context)
{
string name;
PathDataStream reader = context.eofa();
string familyName = null, fontName = null, value;
FontInfo fontInfo;
string family = null, pitch = null, panose;
string charset = null;
panose = null;
while (reader.HasAttributes())
{
value = reader.GetValue();
name = reader.GetLocalName();
if (name == StringTable2.Lookup(-2076939887))
{
familyName = ReadFamilyName(reader);
}
else if (name == StringTable2.Lookup(-2076914704))
{
fontName = value;
}
else if (name == StringTable2.Lookup(-2076298377))
{
family = value;
}
else if (name == StringTable2.Lookup(-2076298309))
{
pitch = value;
}
else if (name == StringTable2.Lookup(-2076298326))
{
panose = value;
}
else if (name == StringTable2.Lookup(-2076298277))
{
context.eoes(WarningType.MajorFormattingLoss, false, StringTable2.Lookup(-2076297956));
charset = value;
}
else if (IsUnsupportedAttribute(name))
{
context.eoes(WarningType.MajorFormattingLoss, false, StringTable2.Lookup(-2076297956));
}
else
{
// Attributes outside both lists go to a different eoes overload with the element name and the
// attribute name, and their values are ignored.
context.eoes(StringTable2.Lookup(-2076717496), reader.GetLocalName());
}
}
// Children are consumed before the early return, so they are handled even when the font has no
// name.
ReadFontChildren(context);
if (fontName == null)
{
return;
}
// Only the first registration of a font name is kept; a repeated name leaves the stored family
// name unchanged.
if (!context.eofw().ContainsKey(fontName))
{
context.eofw().Add(fontName, familyName);
}
// With no usable family name, the font name becomes the name given to FontInfo.
if (!StringHelper.IsValid(familyName))
{
familyName = fontName;
}
fontInfo = new FontInfo(familyName);
if (StringHelper.IsValid(family))
{
fontInfo.Family = ValueConverter2.bnsl(family);
}
if (StringHelper.IsValid(pitch))
{
fontInfo.Pitch = ValueConverter2.bnsm(pitch);
}
// Only this one charset value is mapped, to 2; any other value leaves Charset at its default.
if (charset == StringTable2.Lookup(-2076297978))
{
fontInfo.Charset = 2;
}
if (StringHelper.IsValid(panose))
{
// The panose value is space separated with at most ten parts; parts past the tenth, and parts
// that are not a byte, are ignored.
int index = 0;
byte[] panoseBytes = new byte[10];
// Skipped parts take no slot, so "2 11 x 4" gives 2, 11, 4 followed by seven zeros; a value over
// 255 fails TryParse and is skipped as well.
foreach (string part in panose.Split(new char[] {' '}, StringSplitOptions.RemoveEmptyEntries))
{
byte parsed;
if (index < panoseBytes.Length && byte.TryParse(part, out parsed))
{
panoseBytes[index++] = parsed;
}
}
fontInfo.Panose = panoseBytes;
}
context.eoey().FontInfos.fftw(fontInfo);
}

private static string ReadFamilyName(PathDataStream reader)
{
// Removes one looked-up string, splits on commas and keeps the first part trimmed of spaces, so
// "Alpha, Beta" yields "Alpha".
string[] parts = reader.GetValue().Replace(StringTable2.Lookup(-2076845273), string.Empty).Split(new char[] {','});
if (parts.Length != 0)
{
return parts[0].Trim(new char[] {' '});
}
return null;
}

private static void ReadFontChildren(DocumentContext9 context)
{
PathDataStream reader = context.eofa();
while (reader.bcub(StringTable2.Lookup(-2076717496)))
{
// Two kinds of child element raise a formatting-loss warning; every other child is skipped to its
// end.
if (reader.GetLocalName() == StringTable2.Lookup(-2076297929) || reader.GetLocalName() == StringTable2.Lookup(-2076717402))
{
context.eoes(WarningType.MajorFormattingLoss, true, StringTable2.Lookup(-2076297956));
} else
{
context.eofa().SkipToEnd();
}
}
}
}
