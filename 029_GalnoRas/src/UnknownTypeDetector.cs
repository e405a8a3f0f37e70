/*
 * A document factory that reports every input as unknown without invoking either factory delegate,
 * so no stream is opened and no load options are built.
 */
using GalnoRas.Viewer.Options;
using System;
using System.IO;

internal sealed class UnknownTypeDetector : IDocumentFactory
{
	public UnknownTypeDetector()
	{
	}
	public FileTypePair CreateDocument(Func<Stream> streamFactory, Func<LoadOptions> loadOptionsFactory)
	{
		return new FileTypePair(GalnoRas.Viewer.FileType.Unknown);
	}
}
