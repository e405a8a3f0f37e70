/*
 * Saves a document's version list into a stream.
 */
using System.IO;
using GalnoRas.Annotation;
using GalnoRas.Annotation.Models;

internal interface IVersionSaver
{
	void SaveVersion(Document document, Stream stream, VersionsList versions);
}
