/*
 * Loads a document from a path and a stream store, then gathers its streams into a name-keyed
 * dictionary. The table model built over the store parses the header when Load runs an
 * XmlWriterVisitor through it. Load then attaches a reader from the handler factory to each
 * segment. ReadStreams uses those readers to add per-segment and font streams after the main
 * stream. Dispose releases only the store.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class ArchiveLoader : IStreamProvider, IDisposable
{
	/// <summary>
	/// Only the store is null-checked; path is kept as given and used by every visitor this class
	/// creates.
	/// </summary>
	internal ArchiveLoader(string path, IStreamStore drawingInstance)
	{
		if (drawingInstance == null)
		{
			throw new ArgumentNullException("drawingInstance");
		}
		this.path = path;
		this.resolver = new HandlerFactory();
		this.opener = new ResourceFactory();
		this.table = new TableModel(drawingInstance);
		this.SetDocument(drawingInstance);
	}

	public IStreamStore GetDocument()
	{
		return this.document;
	}

	private void SetDocument(IStreamStore value)
	{
		this.document = value;
	}

	public string[] GetNames()
	{
		return this.table.GetNames();
	}

	public IDrawingSurface2[] GetItems()
	{
		return this.table.GetSegments();
	}

	public IEditableStream GetResources()
	{
		return this.table;
	}

	/// <summary>
	/// Returns false if the table reports CanWrite after parsing or has no names. Otherwise it
	/// returns true, whether or not any segment got a reader.
	/// </summary>
	public bool Load()
	{
		this.table.Add15(new XmlWriterVisitor(this.path, this.GetDocument()));
		if (this.table.CanWrite())
		{
			return false;
		}
		if (this.table.GetNames() == null)
		{
			return false;
		}
		foreach (IDrawingSurface2 surface in this.GetItems())
		{
			// A null reader leaves that segment's transform unchanged, so ReadStreams skips it
			// unless it already had one.
			IDocumentReader reader = this.resolver.CreateCell(surface.GetPath(), this.GetDocument());
			if (reader != null)
			{
				surface.SetTransform(reader);
			}
		}
		return true;
	}

	public Dictionary<string, Stream> ReadStreams(Dictionary<string, Stream> streams)
	{
		IVisitor5 visitor = new XmlWriterVisitor(this.path, this.GetDocument());
		this.table.Add14(visitor);
		Stream stream = visitor.OpenStream();
		if (stream == null)
		{
			throw new Exception("Header's main stream is null");
		}
		string text = visitor.GetStreamName();
		// The dictionary owns its streams, so a replaced entry is closed and disposed before being
		// overwritten.
		if (streams.ContainsKey(text))
		{
			streams[text].Close();
			streams[text].Dispose();
		}
		streams[text] = stream;
		foreach (IDrawingSurface2 surface in this.GetItems())
		{
			if (surface.GetTransform() != null)
			{
				Stream stream2 = surface.GetTransform().GetStream();
				if (stream2 != null)
				{
					// Segment keys drop leading slashes, so "/a/b" and "a/b" collide and the later
					// stream replaces the earlier.
					string text2 = surface.GetIdentifier().TrimStart(new char[]
					{
						'/'
					});
					if (streams.ContainsKey(text2))
					{
						streams[text2].Close();
						streams[text2].Dispose();
					}
					streams[text2] = stream2;
				}
				foreach (IFontFaceList fontList in surface.GetTransform().GetFontLists())
				{
					foreach (IDocumentContainer container in fontList)
					{
						string text3 = container.GetSource();
						text3 = text3.TrimStart(new char[]
						{
							'/'
						});
						// Example: "/fonts/x.ttf?v=2" becomes "fonts/x.ttf" after the trim and the
						// cut at the first '?'.
						int num = text3.IndexOf('?');
						if (num != -1)
						{
							text3 = text3.Substring(0, num);
						}
						// For fonts the first stream under a name wins, and later duplicates are
						// neither stored nor disposed.
						if (!streams.ContainsKey(text3))
						{
							streams[text3] = container.GetStream();
						}
					}
				}
			}
		}
		return streams;
	}

	/// <summary>
	/// Only the store is disposed, and only when it implements IDisposable; streams handed out by
	/// ReadStreams stay open.
	/// </summary>
	public void Dispose()
	{
		IDisposable disposable;
		if ((disposable = (this.GetDocument() as IDisposable)) != null)
		{
			disposable.Dispose();
		}
	}

	private IEditableStream table;

	private IResolver3 resolver;

	private IFileOpener opener;

	private string path;

	private IStreamStore document;
}
