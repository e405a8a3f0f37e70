/*
 * Holds a Z archive loaded from the document's content bytes and presents it to conversion as a
 * single page with a single stream.
 */
using System.Collections.Generic;
using System.IO;
using GalnoRas.Conversion.Contracts;

internal sealed class ZipDocument : ArchiveDocumentBase<global::Aspose.Zip.Z.ZArchive>, IStreamSet, IWritableConversion, IConvertibleDocument, global::System.IDisposable, IConvertTask
{
	public override void Dispose3()
	{
		// Creates an empty archive when the content has no bytes. Otherwise it loads the archive
		// from the content.
		if (Content().Length == 0L) {
			archive = LoaderFactory2.CreateZArchive();
		}
		else {
			archive = LoaderFactory2.LoadZArchive(Content());
		}
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public override IDocumentInfo DocumentInfo()
	{
		global::GalnoRas.Conversion.FileTypes.FileType type = FileType();
		return new ZDocumentInfo(type, Length());
	}

	public void SetEntry(string name, global::System.IO.Stream source)
	{
		// Replaces the archive's source, rewrites the content from scratch and reloads the archive
		// from it, so the archive and the content stay in step.
		GetArchive().SetSource(source);
		Content().SetLength(0L);
		GetArchive().Save(Content(), null);
		archive = LoaderFactory2.LoadZArchive(Content());
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public override global::System.Int32 PageCount()
	{
		return 1;
	}

	public IEnumerable<INamedStream> GetStreams()
	{
		// Extraction runs lazily, when the sequence is enumerated. The buffer is rewound so
		// readers start at the first extracted byte.
		MemoryStream memoryStream = new MemoryStream();
		GetArchive().Extract(memoryStream);
		memoryStream.Position = 0;
		yield return new NamedStreamEntry("", memoryStream);
	}
}
