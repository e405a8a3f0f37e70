/*
 * Holds a list of CellEntry listeners and passes export requests to each of them in list order; a
 * null or empty list makes both passes do nothing.
 */
using System;
using System.Collections;
namespace Aspose.Cells.GridDesktop
{
	internal sealed class ListenerHub
	{
		[Tracked]
		internal SectionCollection sections;
		internal FileMetadata items;
		internal CellCollection listeners;
		internal ListenerHub(SectionCollection sections)
		{
			this.sections = sections;
			items = new FileMetadata();
			listeners = new CellCollection(this);
		}
		public FileMetadata GetItems()
		{
			return items;
		}
		public CellCollection GetListeners()
		{
			return listeners;
		}
		internal void NotifyAll(ExportRequest request)
		{
			if (listeners == null || listeners.Count == 0)
			{
				return;
			}
			IEnumerator enumerator = listeners.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					((CellEntry)enumerator.Current).paa(request);
				}
			}
			finally
			{
				IDisposable disposable = enumerator as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
		}
		internal int ApplyBottomBorder(Worksheet2 sheet, int id, ExportRequest request)
		{
			if (listeners == null || listeners.Count == 0)
			{
				return id;
			}
			// Each listener gets the row index returned by the one before it, e.g. 10 may become
			// 13.
			int original = id;
			foreach (CellEntry current in listeners)
			{
				id = current.paa(sheet, id, request);
			}
			// If any listener moved the index, the row just before it, at id - 1, gets a thin
			// bottom border.
			if (original != id)
			{
				Row row = sheet.aify()[id - 1];
				CellFormat7 format = row.GetStyleOrDefault();
				format.bmju()[BorderSide.BottomBorder].uvw(BorderStyle2.Thin);
				FlagSet4 flags = new FlagSet4();
				flags.Flag3 = true;
				row.ApplyBorders(format, flags);
			}
			return id;
		}
	}
}
