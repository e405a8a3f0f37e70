/*
 * Writes a four-value short record to a stream. The record is cast to ShortQuad3, and its first
 * through fourth values are written in that order with a BinaryWriter. Success is then reported.
 */
using System.IO;
using ZenviNor.Exceptions;
using ZenviNor.FileFormats.Tga;
using ZenviNor.fonts;
using ZenviNor.FileFormats.VisioDrawing.Core;
using ZenviNor.FileFormats.Wmf.Core;
using ZenviNor.Sources;
using ZenviNor.System.Drawing;
using ZenviNor.FileFormats.STL;
using ZenviNor.Volume;
using ZenviNor.FileFormats.Svg;
using ZenviNor.FileFormats.Cdr.Binary;
using ZenviNor.FileFormats.SVG.Text;
using ZenviNor.FileFormats.Core.ProgressMonitoring;
using ZenviNor.FileFormats.Cgm.Generators;
using ZenviNor.FileFormats.Core.Image;
using ZenviNor.Fonts.TrueType.Tables;
using ZenviNor.FileFormats.Cgm.Elements;
using ZenviNor.FileFormats.Cgm;
using ZenviNor.Internal.Colors;
using ZenviNor.Internal.Dgn.Models.DgnEnums;
using ZenviNor.FileFormats.Core.FileTypeResolver;
using ZenviNor.Fonts.TrueType;
using ZenviNor.FileFormats.Cdr.Const;
using ZenviNor.FileFormats.Cdr.Types;
using ZenviNor.FileFormats.Gif.InternalRasterization;
using ZenviNor.FileFormats.Dwf.FileStructure.InnerStructures;
using ZenviNor.FileFormats.Wmf.Escapes;
using ZenviNor.FileFormats.Psd.Blocks.Chunks;
using ZenviNor.Internal.Ps.Core.Common.Setup;
using ZenviNor.FileFormats.Cfb;
using ZenviNor.FileFormats.Tiff.Enums;
using ZenviNor.Fonts.Enums;
using ZenviNor.FileFormats.Cgm.Enumerations;
using ZenviNor.Fonts;
using ZenviNor.FileFormats.Cdr.Types.Tiff.TiffDecoders;
using ZenviNor.FileFormats.Cdr.Enums;
using ZenviNor.Fonts.TrueType.Glyphs;
using System.Drawing;
using System.Security.Cryptography;
using ZenviNor.FileFormats.Cdr;
using ZenviNor.FileFormats.Psd.Blocks.Infrastructure;
using Path = System.IO.Path;
using Pen = ZenviNor.Pen;
using Point = ZenviNor.NonSerializableTypes.Point;
using Font = ZenviNor.Font;
using Brush = ZenviNor.Brush;
using Color = ZenviNor.Color;
using Size = ZenviNor.Size;
using ZenviNor.FileFormats.Psd;
using ZenviNor.FileFormats.Psd.Blocks;
using ZenviNor.FileFormats.Cdr.DrawCommands;
using ZenviNor.ImageOptions;
using ZenviNor.Internal.Ps.Core;
using System.IO.Compression;
using System.Security.Cryptography.X509Certificates;


internal sealed class StreamWriterAdapter : EntityWriter4
{

	internal override bool WriteContent(ShapeRecord5 a, System.IO.Stream b)
	{
		ShortQuad3 c;
		System.IO.BinaryWriter g;
		// The cast throws InvalidCastException for any other ShapeRecord5, before anything is
		// written to the stream.
		c = (ShortQuad3)a;
		// BinaryWriter writes integers little-endian, so each value's low byte comes first; with
		// 16-bit values 1 and 2 the stream gets 01 00 02 00. The writer is left undisposed,
		// because disposing it would also close b.
		g = new System.IO.BinaryWriter(b);
		g.Write(c.GetFirstShort());
		g.Write(c.GetSecondShort());
		g.Write(c.GetThirdShort());
		g.Write(c.GetFourthShort());
		// Always true, because an I/O failure surfaces as an exception from Write rather than as a
		// false result.
		return true;
	}
}
