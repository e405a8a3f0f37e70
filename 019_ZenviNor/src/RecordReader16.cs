/*
 * Reads an arc record from a stream. A DrawArcRecord is built over the incoming header, and start
 * and sweep angles are read as two little-endian 32-bit floats. The shape is then read in short or
 * float form depending on IsCompact. The new record replaces the caller's header.
 */
using ZenviNor.FileFormats.Dwg;
using ZenviNor.FileFormats.Wmf.Core;
using ZenviNor.FileFormats.Ps.Decode;
using ZenviNor.FileFormats.Jpg.Segments.JpegMarkers;
using ZenviNor.FileFormats.Wmf.Schema;
using ZenviNor.FileFormats.Cgm.Commands;
using ZenviNor.FileFormats.Dwg.Objects.DataTypes;
using ZenviNor.Internal.Ionic.Zlib;
using ZenviNor.FileFormats.Dwg.DwgObjects.ExtendedData;
using System.IO;
using ZenviNor.CADApp;
using ZenviNor.FileFormats.Dwg;
using ZenviNor.PngJpegMultilayer;
using ZenviNor.Extensions;
using Point = ZenviNor.NonSerializableTypes.Point;
using ZenviNor.FileFormats.Cgm.Generators.ImageGenerator;


internal sealed class RecordReader16 : StreamHeaderCodec
{
	internal override bool ReadInto(ref PacketHeader3 a, System.IO.Stream b)
	{
		DrawArcRecord c;
		BinaryReader g;
		DrawingLayerBase i;
		c = new DrawArcRecord(a);
		g = new System.IO.BinaryReader(b);
		c.SetStartAngle(g.ReadSingle());
		c.SetSweepAngle(g.ReadSingle());
		if (c.IsCompact())
		{
			i = (ShortVector4)new ShortRectangleReader().ReadPayload(g);
		}
		else
		{
			i = (FloatRect3)new Vector3Reader().ReadPayload(g);
		}
		c.SetPen(i);
		// Assigning through ref hands the caller the arc record in place of the header it passed
		// in.
		a = c;
		return true;
	}
}
