/*
 * Wraps one UUE archive whose bytes live in the base Content stream. Dispose3 loads brsu from
 * Content, or creates a new archive when Content is empty. The replacing method writes a new
 * source into that stream and reloads brsu from it, and the enumerating method extracts the data
 * as one entry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using Aspose.Zip.Uue;
using GalnoRas.Conversion.Contracts;
using GalnoRas.Conversion.FileTypes;

internal sealed class UueDocument : ArchiveDocumentBase<UueArchive>, IStreamSet, IWritableConversion, IConvertibleDocument, IDisposable, IConvertTask
{
	public override void Dispose3()
	{
		base.brsu = ((base.Content().Length == 0L) ? LoaderFactory2.CreateUueArchive() : LoaderFactory2.LoadUueArchive(base.Content()));
	}

	[SpecialName]
	public override IDocumentInfo DocumentInfo()
	{
		return new UueDocumentInfo(this.FileType(), this.Length());
	}

	public void __nee020182782deca2b363d184(string name, Stream source)
	{
		base.brsy().SetSource(source);
		// Truncating first stops the bytes of a longer old archive from trailing after the new
		// one.
		base.Content().SetLength(0L);
		base.brsy().Save(base.Content(), null);
		base.brsu = LoaderFactory2.LoadUueArchive(base.Content());
	}

	[SpecialName]
	public override int PageCount()
	{
		return 1;
	}

	public IEnumerable<INamedStream> __nf476305c8cdec977b14c355c()
	{
		MemoryStream memoryStream;
		memoryStream = new MemoryStream();
		this.brsy().Extract(memoryStream);
		memoryStream.Position = 0;
		yield return new NamedStreamEntry("", memoryStream);
	}
}
