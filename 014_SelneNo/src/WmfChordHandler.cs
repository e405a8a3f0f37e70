/*
 * Reads and writes a chord record as two radial points followed by its bounding rectangle, using
 * the reader's and writer's swapped-order helpers. Write keeps Read's field order, so a record
 * round-trips. An object of any other type raises ArgumentException naming both the handler type
 * and the object type.
 */
using System;
/// <summary>
/// Defines <see cref="SelneNo.FileFormats.Wmf.Objects.WmfChord"/> WMF record handler.
/// </summary>
internal sealed class WmfChordHandler : WmfRecordHandler2
{
	public override void Read(SelneNo.FileFormats.Wmf.Objects.WmfObject wmfObject, WmfReader reader, SelneNo.FileFormats.Wmf.Objects.WmfRecord record)
	{
		SelneNo.FileFormats.Wmf.Objects.WmfChord chord = wmfObject as SelneNo.FileFormats.Wmf.Objects.WmfChord;
		if (chord == null)
		{
			throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312920616) + wmfObject.GetType().Name);
		}
		// Radial2 comes before Radial1 in the stream.
		chord.Radial2 = reader.ReadSwappedPoint();
		chord.Radial1 = reader.ReadSwappedPoint();
		chord.Rectangle = reader.ReadBoundsFromEdges();
	}
	public override void Write(SelneNo.FileFormats.Wmf.Objects.WmfObject wmfObject, BinaryStreamWriter writer)
	{
		SelneNo.FileFormats.Wmf.Objects.WmfChord chord = wmfObject as SelneNo.FileFormats.Wmf.Objects.WmfChord;
		if (chord == null)
		{
			throw new System.ArgumentException(GetType().Name + StringDecoder.DecodeString(312920581) + wmfObject.GetType().Name);
		}
		writer.WritePointYFirst(chord.Radial2);
		writer.WritePointYFirst(chord.Radial1);
		writer.WriteRectangleSwapped(chord.Rectangle);
	}
}
