/*
 * Chooses a camera-specific maker note reader from the EXIF make and returns the package it reads,
 * disposing of the reader afterwards. An unrecognised make yields null, and a null make throws.
 */
using System;
using System.Globalization;
using GalnoRas.Metadata.Standards.Exif.MakerNote;

internal sealed class MakerNoteFactory
{
public MakerNotePackage CreateMakerNote(bool littleEndian, string make, byte[] data, uint offset, uint baseOffset)
{
Guard.ThrowIfNull((object)data, "data");
IMakerNoteReader reader = CreateReader(littleEndian, make, data, offset, baseOffset);
if (reader == null)
{
return null;
}
using (reader)
{
return reader.GetMakerNotePackage();
}
}
private IMakerNoteReader CreateReader(bool littleEndian, string make, byte[] data, uint offset, uint baseOffset)
{
if (make == null)
{
throw new InvalidOperationException();
}
// Matching ignores case but is otherwise exact, so "NIKON CORPORATION" selects the Nikon reader
// while "Nikon Corp." falls through to null.
string normalizedMake = make.ToLower(CultureInfo.InvariantCulture);
switch (normalizedMake)
{
case "sony":
return new SonyMakerNoteHandler(littleEndian, data, offset);
case "nikon":
case "nikon corporation":
return new NikonMakerNote(littleEndian, data, offset);
case "canon":
return new CanonMakerNoteReader(littleEndian, data, offset, baseOffset);
case "panasonic":
return new PanasonicMakerNoteParser(littleEndian, data, offset);
default:
return null;
}
}
}
