/*
 * Describes TIFF export: it answers for FileFormat.Tiff, accepts any image whose options are
 * TiffOptions, and hands out a new TiffExporter on each request.
 */
using SelneNo;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.ImageOptions;

internal sealed class TiffExporterDescriptor : IImageExporterDescriptor, IImageDescriptor
{
	public FileFormat SupportedFormat
	{
		get
		{
			return FileFormat.Tiff;
		}
	}

	internal TiffExporterDescriptor()
	{
		// Each construction registers default TiffOptions for an extension string under
		// FileFormat.Tiff.
		ImageOptionsRegistry.RegisterExtensionOptions(StringTable.GetString(1522905671), new TiffOptions(TiffExpectedFormat.Default), FileFormat.Tiff);
	}

	public bool CanExport(Image image, ImageOptionsBase options)
	{
		return options is TiffOptions;
	}

	public IImageExporter CreateInstance()
	{
		return new TiffExporter();
	}
}
