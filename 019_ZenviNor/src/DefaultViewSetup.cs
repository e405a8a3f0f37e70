/*
 * Replaces the header-extras step inherited from SortEntsTableObject. Instead of calling the base,
 * it emits a single true flag whenever header extras are written.
 */
using ZenviNor.FileFormats.Dwg;
using ZenviNor.FileFormats.Wmf.Core;
using ZenviNor.FileFormats.Ps.Decode;
using ZenviNor.FileFormats.Svg.Paths;
using ZenviNor.FileFormats.Jpg.Segments.JpegMarkers;
using ZenviNor.FileFormats.Wmf.Schema;
using ZenviNor.FileFormats.Swf;
using ZenviNor.FileFormats.Cgm.Commands;
using ZenviNor.FileFormats.Dwg.Objects.DataTypes;
using ZenviNor.Internal.Ionic.Zlib;
using ZenviNor.FileFormats.Dwg.DwgObjects.ExtendedData;
using ZenviNor.CADApp;
using ZenviNor.FileFormats.Dwg;
using ZenviNor.PngJpegMultilayer;
using ZenviNor.Extensions;
using ZenviNor.FileFormats.Dwg.Objects;
using Point = ZenviNor.NonSerializableTypes.Point;
using ZenviNor.FileFormats.Cgm.Generators.ImageGenerator;


internal class DefaultViewSetup : SortEntsTableObject
{
	protected override void WriteHeaderExtras()
	{
		WriteFlag(true);
	}
}
