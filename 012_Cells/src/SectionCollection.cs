/*
 * Holds the ListenerHub items tied to one workbook, along with section settings and a property
 * list. InitializeDefaults seeds one default hub and a matching property entry. Render walks the
 * listeners of every hub with one configured visitor, and does so at most once. Export builds a
 * listing sheet that the hubs fill in turn and, when asee is set, notifies every hub.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal sealed class SectionCollection : CollectionBase
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool isCompressed = false;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool isEncrypted = false;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool isWritable = true;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool isReadable = true;

	/// <summary>
	/// This value is read and set through GetTimeout and SetTimeout; SetTimeout stores any value
	/// without a check, including zero or negatives.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int timeoutSeconds = 30;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool isSigned;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int sectionCount;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool isEnabled = true;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool isVisible = true;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int majorVersion = 1;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int minorVersion = 6;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal byte[] sectionId;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal byte[] sectionKey;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal string defaultTitle = "DELETE_ROW";

	/// <summary>
	/// The first Render call sets this, so every later call returns at once.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool rendered = false;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal ItemList8 properties;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Tracked]
	internal Workbook workbook;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int formatId;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal string codePage;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool isHidden;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal long byteLength;

	[IndexerName("Item")]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public ListenerHub this[int a] => (ListenerHub)base.InnerList[a];

	internal SectionCollection(Workbook a)
	{
		properties = new ItemList8();
		workbook = a;
	}

	public int GetTimeout()
	{
		return timeoutSeconds;
	}

	public void SetTimeout(int a)
	{
		timeoutSeconds = a;
	}

	/// <summary>
	/// Returns the position of the new item, which is Count minus one after the append; for
	/// example, the first item gets 0.
	/// </summary>
	internal int AddItem(ListenerHub a)
	{
		base.InnerList.Add(a);
		return base.InnerList.Count - 1;
	}

	internal void InitializeDefaults()
	{
		// Each call replaces sectionId and appends another hub and another property entry; nothing
		// here checks for an earlier call.
		Guid guid = Guid.NewGuid();
		sectionId = guid.ToByteArray();
		ListenerHub hub = new ListenerHub(this);
		AddItem(hub);
		guid = Guid.NewGuid();
		hub.items.bgep = guid.ToByteArray();
		hub.items.bgeo = DateTime.Now;
		// bges is one more than the sheet count and bgeu lists 1 through count: 3 sheets give 4
		// and {1, 2, 3}, and no sheets give 1 and an empty array.
		int count = workbook.GetWorksheets().Count;
		hub.items.bges = count + 1;
		hub.items.bget = "DEFAULT";
		hub.items.bgeu = new int[count];
		for (int i = 1; i <= count; i++)
		{
			hub.items.bgeu[i - 1] = i;
		}
		CachedEntry entry = new CachedEntry();
		properties.AddItem(entry);
		guid = Guid.NewGuid();
		entry.Data = guid.ToByteArray();
		entry.Key = "DEFAULT";
		entry.Version = -524803953;
		// Reuses the DateTime.Now value of the hub, so both records carry the same timestamp.
		entry.Timestamp = hub.items.bgeo;
	}

	internal void Render(FormulaParser a)
	{
		if (rendered)
		{
			return;
		}
		// One visitor, configured once, is shared by the listeners of every hub in list order.
		jww visitor = new jww(a);
		visitor.rpm(Context2.BY_VIEWOPTION);
		foreach (ListenerHub item in this)
		{
			item.listeners.wrs(visitor);
		}
		rendered = true;
	}

	public void Export(ExportRequest a)
	{
		if (!a.asee && !a.ased)
		{
			return;
		}
		if (a.asee)
		{
			// The value read here is restored once the sheet is built, so the bsoh(false) change
			// lasts only for the export.
			bool flag = workbook.GetSettings().bspx();
			workbook.GetSettings().bsoh(false);
			Worksheet3 sheet = workbook.GetWorksheets().bcwt("mt_SystemInfoThumbnail");
			PageSetup pageSetup = sheet.oqm();
			pageSetup.bmns("mt_SystemInfoThumbnail");
			pageSetup.bmnq(ElementKind2.None);
			Worksheet2 cells = sheet.opj();
			string[] array = new string[11]
			{
				"Rows", "Version", "ProductVersion", "ProductBuildVersion", "ProductName", "DBMS", "ServerVariables", "UserAccount", "FileAccess", "ViewOptions",
				"Remarks"
			};
			CellRange4 range = cells.aifk(StringPool.Lookup(-188064379));
			range.SetValue(array);
			CellFormat7 format = new CellFormat7(sheet.workbook);
			format.bmkp().tig(System.Drawing.Color.FromArgb(0, 0, 128));
			format.bmkp().tip(true);
			format.bmkn(true);
			FlagSet4 flags = new FlagSet4();
			flags.Flag8(true);
			flags.Flag19(true);
			flags.Flag9(true);
			range.arlx(format, flags);
			range.SetWidth(range.RowHeight() * 2.0);
			// j starts at 1, and each hub receives it and returns the value the next hub starts
			// from, so a j still at 1 means no hub advanced it.
			int j = 1;
			foreach (ListenerHub item in this)
			{
				j = item.ApplyBottomBorder(cells, j, a);
			}
			if (j != 1)
			{
				sheet.opc("Links", 1, 0);
				sheet.oqn().bnjm(StringPool.Lookup(-188064379));
				sheet.oqk();
				j++;
				// After the increment, j - 2 is the row just before the value the hubs returned;
				// for example, j = 5 becomes 6, and the text quotes row 4, columns 1 and 2.
				cells[j, 0].SetText("Delete the linked items via selecting \"" + cells[j - 2, 1].GetDisplayText() + "\" then \"" + cells[j - 2, 2].GetDisplayText() + "\"");
			}
			workbook.GetSettings().bsoh(flag);
		}
		// NotifyAll runs only when asee is set.
		if (!a.asee)
		{
			return;
		}
		foreach (ListenerHub item2 in this)
		{
			item2.NotifyAll(a);
		}
	}
}
