/*
 * Renders a record of two shorts as a move of the device context's current position. The record's
 * second value becomes x and its first becomes y. When a selected region exists, a connection from
 * the old position to the new point is added to it. The new point becomes current in either case.
 */
using ZenviNor.Exceptions;
using ZenviNor.Exceptions.FileFormats;
using ZenviNor.FileFormats.Ai;
using ZenviNor.FileFormats.Cgm.CgmImplementation;
using ZenviNor.FileFormats.Core;
using ZenviNor.FileFormats.Wmf.Core;
using ZenviNor.FileFormats.Ps.Decode;
using ZenviNor.FileFormats.Jpg.Segments.JpegMarkers;
using ZenviNor.FileFormats.Dgn.Elements;
using ZenviNor.FileFormats.Wmf.Schema;
using ZenviNor.FileFormats.Gerber.Apertures;
using ZenviNor.FileFormats.Cgm.Commands;
using ZenviNor.FileFormats.Gerber;
using ZenviNor.FileFormats.Dst.DstObjects;
using ZenviNor.FileFormats.Collada.FileParser.Elements;
using ZenviNor.Internal.Eps;
using ZenviNor.FileFormats.Core.Direction;
using ZenviNor.FileFormats.Dwg.Objects.DataTypes;
using ZenviNor.Internal.Ionic.Zlib;
using ZenviNor.Exceptions;
using ZenviNor.Internal.Evaluation;
using ZenviNor.FileFormats.Dwg.DwgObjects.ExtendedData;
using ZenviNor.FileFormats.Dwg;
using ZenviNor.PngJpegMultilayer;
using ZenviNor.Extensions;
using ZenviNor.FileFormats.Cgm.Generators.ImageGenerator;
using ZenviNor.FileFormats.Dwg.Objects;
using ZenviNor.Fonts.TrueType;
using Point = ZenviNor.NonSerializableTypes.Point;
using System.Drawing;
using System.Drawing.Imaging;
using System.Security.Cryptography;
using ZenviNor.FileFormats.Piet;
using ZenviNor.FileFormats.Cdr.Objects;
using ZenviNor.FileFormats.Pce;
using ZenviNor.FileFormats.Renrilio;
using ZenviNor.FileFormats.Dwf.FileStructure.InnerStructures.Primitives;
using ZenviNor.Integrations.DwgDiff.Core;
using ZenviNor.FileFormats.DocumentSolutions;

internal sealed class ExtentApplier : RasterOperationRenderer
{

	internal override void RenderCore(ShapeRecord5 a, RenderBridge b, DeviceContext2 c)
	{
		ShortPair2 g;
		IntPoint i;
		g = (ShortPair2)a;
		// The order is swapped: a record with first 10 and second 20 yields the point (20, 10).
		i = new IntPoint(((int)g.GetSecond()), ((int)g.GetFirst()));
		if (c.GetSelectedRegion() != null)
		{
			b.Connect(c.GetSelectedRegion(), c.GetCurrentPosition(), i);
		}
		// Runs even without a selected region, so later records continue from this point.
		c.SetCurrentPosition(i);
	}
}
