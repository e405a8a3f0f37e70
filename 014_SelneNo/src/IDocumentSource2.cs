/*
 * Disposable document source that opens its content as a TextReader or a Stream and lets the
 * stream be replaced. It also carries title, author, subject, keywords, creator and an enabled
 * flag, each read and written through a method pair.
 */
using System;
using System.IO;

internal interface IDocumentSource2 : IDisposable
{
	TextReader OpenReader();

	Stream OpenStream();

	void SetStream(Stream stream);

	string Title();

	void SetTitle(string value);

	string Author();

	void SetAuthor(string value);

	string Subject();

	void SetSubject(string value);

	string Keywords();

	void SetKeywords(string value);

	string Creator();

	void SetCreator(string value);

	bool IsEnabled();

	void SetEnabled(bool value);
}
