/*
 * Presents a workbook's embedded OLE objects as named container items. The constructor scans every
 * worksheet once, gives each non-linked object a unique file name and maps that name to the
 * object. GetItemStream later looks the name up and returns the object's bytes as a stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Aspose.Cells;
using Aspose.Cells.Drawing;

internal sealed class WorkbookContainer : IDisposable, IContainerStream
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private Workbook workbook;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private List<GalnoRas.Parser.Data.ContainerItem> items;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private Dictionary<string, OleObject> oleObjects;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private ContainerContext context;

	/// <summary>
	/// Items are loaded eagerly here, so later changes to the workbook are not reflected.
	/// </summary>
	public WorkbookContainer(Workbook document, ContainerContext dataReader)
	{
		workbook = document;
		SetContext(dataReader);
		LoadItems();
	}

	public IEnumerable<GalnoRas.Parser.Data.ContainerItem> GetItems()
	{
		return items;
	}

	public ContainerContext GetContext()
	{
		return context;
	}

	private void SetContext(ContainerContext value)
	{
		context = value;
	}

	/// <summary>
	/// Disposing only drops the workbook reference; the item list and name map remain usable.
	/// </summary>
	public void Dispose()
	{
		if (workbook != null)
		{
			workbook = null;
		}
	}

	/// <summary>
	/// Unknown names return null. Each call makes a new stream positioned at 0, which the caller
	/// must dispose.
	/// </summary>
	public Stream GetItemStream(GalnoRas.Parser.Data.ContainerItem item)
	{
		if (oleObjects.ContainsKey(item.Name))
		{
			byte[] objectData = oleObjects[item.Name].ObjectData;
			MemoryStream memoryStream = new MemoryStream();
			memoryStream.Write(objectData, 0, objectData.Length);
			memoryStream.Position = 0L;
			return memoryStream;
		}
		return null;
	}

	private void LoadItems()
	{
		items = new List<GalnoRas.Parser.Data.ContainerItem>();
		oleObjects = new Dictionary<string, OleObject>();
		foreach (Worksheet worksheet in workbook.Worksheets)
		{
			foreach (OleObject oleObject in worksheet.OleObjects)
			{
				// Linked objects are skipped, so only embedded data becomes items.
				if (oleObject.IsLink)
				{
					continue;
				}
				// The name is the file-name part of the normalized source path, or, with no source
				// path, the object name plus its file format type.
				string text = oleObject.ObjectSourceFullName;
				if (string.IsNullOrEmpty(text))
				{
					text = $"{oleObject.Name}.{oleObject.FileFormatType}";
				}
				else
				{
					text = AreaFilter.NormalizePath(text);
					text = Path.GetFileName(text);
				}
				int index = 0;
				string extension = Path.GetExtension(text);
				text = Path.GetFileNameWithoutExtension(text);
				string name;
				// Repeated names get a counter before the extension: a second "chart.xlsx" becomes
				// "chart (1).xlsx" and a third "chart (2).xlsx".
				do
				{
					name = text + ((index == 0) ? "" : string.Format(" ({0})", index)) + extension;
					index++;
				}
				while (oleObjects.ContainsKey(name));
				// Items are added with size 0 and no metadata; the name is the only key back to
				// the object.
				items.Add(new GalnoRas.Parser.Data.ContainerItem(this, name, 0L, (IEnumerable<GalnoRas.Parser.Data.MetadataItem>)null));
				oleObjects[name] = oleObject;
			}
		}
	}
}
