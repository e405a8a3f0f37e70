/*
 * Loads watermark content from either a file path or a stream, using load options and watermarker
 * settings.
 */
using System.IO;
using GalnoRas.Watermark;
using GalnoRas.Watermark.Contents;
using GalnoRas.Watermark.Options;

internal interface IContentLoader2
{
	Content Load(string path, LoadOptions options, WatermarkerSettings settings);

	Content Load(Stream stream, LoadOptions options, WatermarkerSettings settings);
}
