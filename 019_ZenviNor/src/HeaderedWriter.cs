/*
 * Writes a payload holder in two parts: the common header through BinaryPayloadWriter.WriteHeader,
 * then the payload through Vector2Serializer3.
 */
using ZenviNor.FileFormats.Dwg;
using ZenviNor.FileFormats.Wmf.Core;
using ZenviNor.FileFormats.Ps.Decode;
using ZenviNor.FileFormats.Jpg.Segments.JpegMarkers;
using ZenviNor.FileFormats.Wmf.Schema;
using ZenviNor.FileFormats.Gerber.Apertures;
using ZenviNor.FileFormats.Dst.DstObjects;
using ZenviNor.Internal.Eps;
using ZenviNor.FileFormats.Dwg.DwgObjects;
using ZenviNor.FileFormats.Dwg.DwgObjects.ExtendedData;
using ZenviNor.FileFormats.Cgm.Commands;
using ZenviNor.FileFormats.Dwg.Objects.DataTypes;
using ZenviNor.Internal.Ionic.Zlib;
using System.IO;
using ZenviNor.FileFormats.Dwg;
using ZenviNor.Extensions;
using ZenviNor.FileFormats.Cgm.Generators.ImageGenerator;


internal sealed class HeaderedWriter : BinaryPayloadWriter
{

	internal override bool WriteBody(FileCacheKey a, System.IO.BinaryWriter b)
	{
		PayloadHolder2 c;
		// The cast runs after the header is written. A wrong type therefore throws
		// InvalidCastException with header bytes already in the stream.
		BinaryPayloadWriter.WriteHeader(a, b);
		c = (PayloadHolder2)a;
		new Vector2Serializer3().WriteBinary(b, c.GetPayload());
		// Always reports success, so failures surface only as exceptions.
		return true;
	}
}
