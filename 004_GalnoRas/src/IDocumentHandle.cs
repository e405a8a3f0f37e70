/*
 * Disposable handle to one document, exposing a key, fields, metadata fields, images, a text
 * reader and a record reader.
 */
using System;
using GalnoRas.Search.Common;

internal interface IDocumentHandle : IDisposable
{
	string DocumentKey();

	DocumentField[] GetFields();

	DocumentField[] GetMetadataFields();

	DocumentImage[] GetImages();

	CharSource GetText(string fileName, bool fileProvided);

	IRecordReader GetRecordReader();
}
