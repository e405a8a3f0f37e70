/*
 * Loaded document ready for conversion. It exposes its loader, file type, content as a
 * MemoryStream, load options, document info, length and page count, and declares Dispose3
 * alongside Dispose.
 */
using System;
using System.IO;
using GalnoRas.Conversion.Contracts;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Convert;
using GalnoRas.Conversion.Options.Load;

internal interface IConvertibleDocument : IDisposable, IConvertTask
{
	ConversionLoader Loader();

	FileType FileType();

	MemoryStream Content();

	LoadOptions LoadOptions();

	IDocumentInfo DocumentInfo();

	long Length();

	int PageCount();

	void Dispose3();
}
