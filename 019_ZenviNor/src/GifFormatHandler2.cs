/*
 * Matches images for GIF output. Accepts is true only for RenderSettings8 instances, GetFormat
 * reports ImageFormat5.Gif, and GetOwner hands out a GifFrameEncoder.
 */
using ZenviNor.Blip;
using ZenviNor.Exceptions;
using ZenviNor.FileFormats.Dwg;
using ZenviNor.FileFormats.Wmf.Core;
using ZenviNor.FileFormats.Ps.Decode;
using ZenviNor.FileFormats.Jpg.Segments.JpegMarkers;
using ZenviNor.FileFormats.Wmf.Schema;
using ZenviNor.FileFormats.Cgm.Commands;
using ZenviNor.FileFormats.Dwg.Objects.DataTypes;
using ZenviNor.Internal.Ionic.Zlib;
using ZenviNor.FileFormats.Dwg.DwgObjects.ExtendedData;
using ZenviNor.FileFormats.Dwg.DwgObjects;
using ZenviNor.CADApp;
using ZenviNor.FileFormats.Dwg;
using ZenviNor.PngJpegMultilayer;
using ZenviNor.Extensions;
using Point = ZenviNor.NonSerializableTypes.Point;
using ZenviNor.Interface;
using pdf = ZenviNor.FileFormats.Pdf;
using ZenviNor.FileFormats.Cdr.DrawCommands;
using ZenviNor.FileFormats.Cgm.Generators.ImageGenerator;


internal sealed class GifFormatHandler2 : ICadMatchable, IDataProvider
{

    [System.Runtime.CompilerServices.SpecialName]
    public ImageFormat5 GetFormat()
    {
        return ImageFormat5.Gif;
    }

	public bool Accepts(ImageBase a)
	{
		// This is a type test, so null input returns false and subclasses of RenderSettings8 are
		// accepted.
		return a is RenderSettings8;
	}

	public IEntityFactory2 GetOwner()
	{
		// Each call creates a new encoder, and nothing is cached between calls.
		return new GifFrameEncoder();
	}
}
