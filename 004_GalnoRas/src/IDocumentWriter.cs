/*
 * Document writer that exposes a payload, pages and a count, and can fork itself, save to streams
 * and close.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

internal interface IDocumentWriter
{
	object GetPayload();

	List<IFileInfo> GetPages();

	int GetCount();

	IDocumentWriter Fork();

	void Save(string name, Stream stream);

	void Save(Stream stream);

	void Close();
}
