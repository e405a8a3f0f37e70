/*
 * Serializes a ShapeLayout with a BinaryWriter. Six scalar fields go first in a fixed order, then
 * the anchor through RgbaSerializer, then every span through BlockWriter. No span count is written
 * before the spans.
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


internal sealed class EntryArrayWriter : EntityWriterBase
{

	internal override void WriteTo(System.IO.BinaryWriter a, ShallowCloneable b)
	{
		ShapeLayout c;
		int g;
		// The cast throws InvalidCastException when b is not a ShapeLayout.
		c = (ShapeLayout)b;
		a.Write(c.GetOriginX());
		a.Write(c.GetOriginY());
		a.Write(c.GetSequenceNumber());
		a.Write(c.GetWidthUnits());
		a.Write(c.GetHeightUnits());
		a.Write(c.GetDepth());
		// Fields are written back to back, so a reader depends on this exact order.
		new RgbaSerializer().WriteTo(a, c.GetAnchor());
		g = 0;
		while (g < c.GetSpans().Length)
		{
			new BlockWriter().WriteTo(a, c.GetSpans()[g]);
			g++;
			continue;
		}
	}
}
