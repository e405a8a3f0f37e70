/*
 * Viewer factory that ignores its stream and options and always reports FileType.Unknown.
 */
using GalnoRas.Viewer.Options;
using System;
using System.IO;

internal sealed class UnknownFileLoader : IViewerFactory
{
	public FileTypeDetection Create(Func<Stream> getStream, Func<LoadOptions> getLoadOptions)
	{
		return new FileTypeDetection(GalnoRas.Viewer.FileType.Unknown);
	}
}
