/*
 * Suspends updates on a document for the object's lifetime: the constructor calls SuspendUpdates
 * with the flags, and Dispose or Close calls ResumeUpdates with the same flags, so it fits a using
 * block.
 */
using System;
using System.Diagnostics;
using ZenbeMex;

internal sealed class DocumentScope : IDisposable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly DocumentBase document;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly UpdateFlags flags;

	internal DocumentScope(DocumentBase document)
		: this(document, UpdateFlags.None)
	{
	}

	internal DocumentScope(DocumentBase document, UpdateFlags flags)
	{
		this.document = document;
		this.document.SuspendUpdates(flags);
		this.flags = flags;
	}

	public void Close()
	{
		Dispose();
	}

	public void Dispose()
	{
		document.ResumeUpdates(flags);
	}
}
