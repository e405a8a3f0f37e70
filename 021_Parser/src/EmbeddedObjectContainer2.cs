/*
 * Lists the embedded, non-linked OLE objects in a document's shapes as container items and serves
 * each one as a stream. The constructor walks every shape node once, gives each object a unique
 * file name and stores its OleFormat under that name. OpenItem looks the name up and saves the
 * object into a new memory stream. Dispose only clears the document reference; the item list and
 * name map are kept.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using GalnoRas.Parser.Data;
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class EmbeddedObjectContainer2 : IDisposable, IContainerReader
{
	public EmbeddedObjectContainer2(Document document, ByteCounter root)
	{
		this.document = document;
		SetRoot(root);
		LoadItems();
	}

	public IEnumerable<ContainerItem> GetItems()
	{
		return items;
	}

	public ByteCounter GetRoot()
	{
		return root;
	}

	private void SetRoot(ByteCounter value)
	{
		root = value;
	}

	public void Dispose()
	{
		if (document != null)
		{
			document = null;
		}
	}

	public Stream OpenItem(ContainerItem item)
	{
		// Names not produced by LoadItems return null rather than throwing.
		if (oleObjects.ContainsKey(item.Name))
		{
			Stream stream = new MemoryStream();
			oleObjects[item.Name].Save(StreamHelpers.PassThroughStream(stream));
			// Rewound so the caller reads the saved bytes from the start.
			stream.Position = 0L;
			return stream;
		}
		return null;
	}

	private void LoadItems()
	{
		items = new List<ContainerItem>();
		oleObjects = new Dictionary<string, OleFormat>();
		foreach (Shape shape in document.GetChildNodes(NodeType.Shape, true))
		{
			if (shape.OleFormat != null && !shape.OleFormat.IsLink)
			{
				// The icon caption, reduced to a file name without extension, is preferred; the
				// ProgId is used when the caption is null or empty.
				string baseName = shape.OleFormat.IconCaption;
				if (string.IsNullOrEmpty(baseName))
				{
					baseName = shape.OleFormat.ProgId;
				}
				else
				{
					baseName = DocumentUtilities.NormalizeSeparators(baseName);
					baseName = Path.GetFileNameWithoutExtension(baseName);
				}
				int counter = 0;
				string name;
				// The first try has no suffix, and on a clash the counter is formatted in. Two
				// objects with base "chart" and extension ".xlsx" give "chart.xlsx", then "chart"
				// plus the suffix for 1 plus ".xlsx".
				do
				{
					name = baseName + (counter == 0 ? string.Empty : string.Format(ResourceStrings.azv(844078442), counter)) + shape.OleFormat.SuggestedExtension;
					counter++;
				}
				while (oleObjects.ContainsKey(name));
				items.Add(new ContainerItem(this, name, 0L, null));
				oleObjects[name] = shape.OleFormat;
			}
		}
	}

	private Document document;

	private List<ContainerItem> items;

	private Dictionary<string, OleFormat> oleObjects;

	private ByteCounter root;
}
