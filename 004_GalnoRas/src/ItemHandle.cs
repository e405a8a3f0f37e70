/*
 * Disposable document handle that also reports a directory and a document name.
 */
using System;

internal interface ItemHandle : IDocumentHandle, IDisposable
{
	string Directory();

	string DocumentName();
}
