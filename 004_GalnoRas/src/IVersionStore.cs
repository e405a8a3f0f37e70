/*
 * Handles annotation versions. It saves a document and its version list to a stream, with or
 * without save options, loads the versions for a document, and writes them to a stream.
 */
using System.IO;
using GalnoRas.Annotation;
using GalnoRas.Annotation.Models;
using GalnoRas.Annotation.Options;
using Newtonsoft.Json;

internal interface IVersionStore
{
	void SaveVersion(Stream stream, Document document, VersionsList versions, SaveOptions options);

	void SaveVersion(Stream stream, Document document, VersionsList versions);

	VersionsList LoadVersions(Document document);

	void WriteVersions(Stream stream, Document document, VersionsList versions);
}
