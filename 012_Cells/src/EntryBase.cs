/*
 * Abstract base for an entry whose child fields live in Children and whose elements may arrive as
 * raw bytes that are decoded only when needed. RawData holds the undecoded bytes: NeedsDecode and
 * GetElements call Decode, which picks one of two readers by the first byte and clears RawData on
 * success. UpdateAll and GetOwnedItems walk every worksheet of the owning document to find
 * graphics whose Source is this entry. AddColumn builds grouped fields with their label tables.
 * Subclasses supply loading state, counts and range edits through the abstract members.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;

internal abstract class EntryBase : IDisposable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool IsPending;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool IsShared;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool HasData = true;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int StartIndex = -1;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int EndIndex = -1;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal string Label;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Tracked]
	internal EntryList4 Document;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal CellStore Code;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal ushort Options;

	/// <summary>
	/// When set, NeedsDecode decodes raw bytes even if IsLoaded() is true.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool ForceDecode;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal RowSet Elements;

	/// <summary>
	/// Undecoded element bytes, null once Decode has succeeded; the first byte chooses the reader.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal byte[] RawData;

	/// <summary>
	/// Length handed to whichever reader Decode uses.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int DataLength;

	/// <summary>
	/// Holds PivotField items: FindColumn, GetNullFlags and AddColumn cast entries to PivotField,
	/// and AddColumn appends new fields here.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal ArrayList Children;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal DateTime Timestamp;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal double Ratio = -1.0;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal string FileName = StringPool.Lookup(-187908899);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal FilterList Metadata;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal string FileExtension = StringPool.Lookup(-187771430);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal string Key;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal string Description;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int Version = 2730;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal Notifier Layout;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int Anchor = -1;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal byte Level;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal byte Priority;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal byte[] Signature;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal Hashtable Properties;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool IsVisible;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool IsEnabled;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool IsSelected;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool IsLocked;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal byte[] Checksum;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal ArrayList Rows;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int TargetIndex = -1;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal PivotField RootColumn;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal FilterList ParentMetadata;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int Revision = -1;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal List<Candidate> Notes;

	protected EntryBase()
	{
	}

	public abstract void Dispose();

	internal abstract BuiltinKind CreateNode();

	internal abstract bool IsLoaded();

	internal abstract ValueFormat GetStorage();

	internal abstract int GetCount();

	internal abstract int GetDepth();

	internal abstract string[] GetNamesFor(FormatOptions2 options);

	internal abstract bool Contains(SheetGraphic graphic);

	internal abstract bool HasChanges();

	internal abstract bool Includes(Worksheet3 sheet);

	internal abstract void CopyFrom(EntryBase source, CopyContext context);

	internal abstract int IndexOfName(string name);

	internal abstract int GetPosition();

	internal abstract void SetPosition(int position);

	internal abstract void SetRange(int start, int count, Worksheet3 sheet);

	internal abstract void ReplaceRange(int start, int count, Worksheet3 sheet);

	internal abstract void RemoveRange(int start, int count, Worksheet3 sheet);

	internal abstract string GetLabel(int index);

	internal abstract void AppendTo(StringBuilder builder, int indent);

	internal abstract void SetChildren(ArrayList children);

	internal abstract void Rename(string oldName, string newName);

	internal abstract void Attach(PivotView view);

	internal abstract void Detach(PivotView view);

	internal abstract void Refresh(PivotView view);

	internal abstract bool CanEdit();

	internal abstract void SetVisible(bool visible);

	internal abstract void SetEnabledAt(bool enabled, int index);

	internal abstract bool HasIndex(int index);

	internal abstract void Accept(Visitor visitor);

	/// <summary>
	/// Treats a null Children list as empty.
	/// </summary>
	internal int CountChildren()
	{
		if (Children != null)
		{
			return Children.Count;
		}
		return 0;
	}

	/// <summary>
	/// Decodes pending raw bytes when the requested format allows it, then reports whether anything
	/// is left to process: raw bytes that stayed undecoded or a non-empty Elements set.
	/// </summary>
	internal bool NeedsDecode(DocumentFormat2 format)
	{
		// A loaded entry that is not forced only reports whether raw bytes remain, without
		// decoding.
		if (IsLoaded() && !ForceDecode)
		{
			return RawData != null;
		}
		if (RawData != null)
		{
			// Any format value not listed here skips decoding and falls through to the Elements
			// check.
			switch (format)
			{
			// Auto decodes the bytes whichever reader they need.
			case DocumentFormat2.Auto:
				Decode();
				break;
			case DocumentFormat2.Binary:
				// Binary decodes only bytes starting with 193; other bytes stay raw and are
				// reported as pending.
				if (RawData[0] == 193)
				{
					Decode();
				}
				else
				{
					return true;
				}
				break;
			case DocumentFormat2.Text:
				// Text is the reverse: bytes starting with 193 stay raw and count as pending.
				if (RawData[0] != 193)
				{
					Decode();
				}
				else
				{
					return true;
				}
				break;
			}
		}
		if (Elements != null && Elements.Count > 0)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Does nothing when already loaded or when no raw bytes exist. If a reader throws, RawData is
	/// kept.
	/// </summary>
	[Toggle(false)]
	private void Decode()
	{
		if (IsLoaded() || RawData == null)
		{
			return;
		}
		// A first byte of 193 routes the bytes to PartFixer, and anything else is read as a token
		// stream by ValueWriter, so RawData must be non-empty.
		if (RawData[0] == 193)
		{
			PartFixer fixer = new PartFixer(this);
			ByteSource source = ByteSource.FromBytes(RawData);
			fixer.ovx(source, DataLength);
		}
		else
		{
			using (MemoryStream stream = new MemoryStream(RawData))
			{
				ValueWriter writer = new ValueWriter(this, DataLength);
				// When this context check is true the method returns before reading, RawData stays
				// set, and a later call tries again.
				if (Document.Context.bcwg().apmv.zne())
				{
					return;
				}
				writer.ypo(new TokenReader(stream));
			}
		}
		// Clearing RawData is what stops NeedsDecode and GetElements from decoding again.
		RawData = null;
	}

	/// <summary>
	/// Decodes on first demand; may still return null if decoding yields nothing, and throws if decoding fails.
	/// </summary>
	internal RowSet GetElements()
	{
		if (Elements == null && !IsLoaded() && RawData != null)
		{
			Decode();
		}
		return Elements;
	}

	/// <summary>
	/// Only a loaded entry can be published. Code is cast through object, so a non-null Code of
	/// another type throws InvalidCastException. The answer comes from the looked-up item's aijs
	/// when both exist.
	/// </summary>
	internal bool IsPublished()
	{
		if (IsLoaded())
		{
			LinkedNameTarget target = (LinkedNameTarget)(object)Code;
			BaseItem item = Document.Context.bcwg().appc().also(target.aiuf);
			if (item != null && item.aijs != null)
			{
				return item.aijs.bemq();
			}
		}
		return false;
	}

	/// <summary>
	/// The array length comes from GetCount(), not Children.Count, so Children must hold at least
	/// that many PivotField items; flag i is child i's IsDirty().
	/// </summary>
	internal bool[] GetNullFlags()
	{
		bool[] array = new bool[GetCount()];
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = ((PivotField)Children[i]).IsDirty();
		}
		return array;
	}

	/// <summary>
	/// Returns the first child whose Name equals name by ordinal comparison, or null; Children must
	/// not be null.
	/// </summary>
	internal PivotField FindColumn(string name)
	{
		PivotField result = null;
		foreach (PivotField item in Children)
		{
			if (item.Name == name)
			{
				result = item;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// For a shared entry without rebuild nothing is refreshed, and matching graphics are only
	/// repainted if repaint is set. In every other case one view is built from this entry and
	/// applied to each graphic, on any worksheet, whose Source is this entry.
	/// </summary>
	internal void UpdateAll(bool rebuild, bool repaint)
	{
		Workbook3 sheets = Document.Context;
		if (IsShared)
		{
			if (!rebuild)
			{
				if (repaint)
				{
					foreach (Worksheet3 item in sheets)
					{
						foreach (SheetGraphic item2 in item.opl())
						{
							if (item2.Source == this)
							{
								// Repainting always wraps ampm between amqh(true) and amqh(false),
								// here and in the loop below.
								item2.amqh(true);
								item2.ampm();
								item2.amqh(false);
							}
						}
					}
				}
				return;
			}
		}
		PivotCacheRefresher refresher = new PivotCacheRefresher();
		// The view is built once and shared by all matching graphics.
		PivotView view = refresher.CreateSheetView(rebuild, this);
		foreach (Worksheet3 item3 in sheets)
		{
			foreach (SheetGraphic item4 in item3.opl())
			{
				if (item4.Source == this)
				{
					refresher.ApplyView(item4, false, view);
					if (repaint)
					{
						item4.amqh(true);
						item4.ampm();
						item4.amqh(false);
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns matching graphics in worksheet order, then graphic order within each sheet, or an
	/// empty array when none match.
	/// </summary>
	internal SheetGraphic[] GetOwnedItems()
	{
		List<SheetGraphic> list = new List<SheetGraphic>();
		foreach (Worksheet3 item in Document.Context)
		{
			foreach (SheetGraphic item2 in item.opl())
			{
				if (item2.Source == this)
				{
					list.Add(item2);
				}
			}
		}
		SheetGraphic[] array = new SheetGraphic[list.Count];
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = list[i];
		}
		return array;
	}

	/// <summary>
	/// With createNew, adds a new locked field to Children; otherwise it regroups source itself.
	/// Either way the field gets a fresh ReportSettings whose range, interval and label table come
	/// from the arguments.
	/// </summary>
	internal PivotField AddColumn(PivotField source, DatePart part, double start, double end, double interval, bool createNew, LookupEntry2[] entries)
	{
		TextResources resources = Document.Context.bcwg().apni()
			.bsns()
			.auej();
		PivotField field = source;
		ReportSettings settings = null;
		PlaybackWindow window = null;
		if (createNew)
		{
			field = new PivotField(this, (string)null, true);
			field.SetLocked(true);
			string text;
			// Without entries the name comes from the part, and on a clash the source name is
			// wrapped in two pooled strings and appended.
			if (entries == null)
			{
				text = CellLinker.njy(part, resources);
				field.Name = text;
				if (FindColumn(field.Name) != null)
				{
					field.Name = field.Name + StringPool.Lookup(-187836612) + source.Name + StringPool.Lookup(-187749573);
				}
			}
			else
			{
				// With entries the name is the source name plus the first free number from 2. For
				// example, source Region with Region2 taken becomes Region3.
				for (int i = 2; ; i++)
				{
					string candidate = source.Name + i.ToString();
					if (FindColumn(candidate) == null)
					{
						field.Name = candidate;
						break;
					}
				}
			}
			Children.Add(field);
			if (source.Grouping == null)
			{
				source.Grouping = new ReportSettings(source);
			}
			// The source's SelectedIndex is set to the new field's index only while it is still
			// -1, so it keeps the first field derived from it.
			if (source.Grouping.SelectedIndex == -1)
			{
				source.Grouping.SelectedIndex = Children.Count - 1;
			}
			settings = new ReportSettings(field);
			field.Grouping = settings;
			window = settings.EnsureFilter();
		}
		else
		{
			settings = new ReportSettings(field);
			field.Grouping = settings;
			window = settings.EnsureFilter();
		}
		settings.Revision = source.GetIndexInTable();
		window.bdea = part;
		// Parts for which CellLinker.njy(part) holds store bounds converted by
		// DateConverter3.bbyy; other parts store the raw numbers.
		if (CellLinker.njy(part))
		{
			window.StartTime = DateConverter3.bbyy(start, false);
			window.bdec = DateConverter3.bbyy(end, false);
		}
		else
		{
			window.bded = start;
			window.bdee = end;
		}
		window.bdef = interval;
		settings.Entries = new ColumnDefs();
		if (entries != null)
		{
			// array maps each source point to the entry that claims it, or -1. When several
			// entries list the same index the last one wins, and indices outside the point range
			// are ignored.
			int[] array = new int[source.Points.Count];
			for (int j = 0; j < array.Length; j++)
			{
				array[j] = -1;
			}
			for (int k = 0; k < entries.Length; k++)
			{
				LookupEntry2 entry = entries[k];
				for (int l = 0; l < entry.Indices.Length; l++)
				{
					int index = entry.Indices[l];
					if (index >= 0 && index < array.Length)
					{
						array[index] = k;
					}
				}
			}
			// array2 gives each point a label slot. An unclaimed point gets its own label, and a
			// claimed point shares one label added at the entry's first use, with Offset recording
			// the slot. Entries must arrive with Offset -1, and the written offsets stay in the
			// caller's objects. With four points and one entry claiming 1 and 3, the slots are 0,
			// 1, 2, 1.
			int[] array2 = new int[array.Length];
			for (int m = 0; m < array.Length; m++)
			{
				if (array[m] < 0)
				{
					string label = source.Points[m].syl();
					array2[m] = settings.Entries.Count;
					settings.Entries.aqgh(label);
					continue;
				}
				LookupEntry2 entry2 = entries[array[m]];
				if (entry2.Offset == -1)
				{
					entry2.Offset = settings.Entries.Count;
					settings.Entries.aqgh(entry2.Text);
				}
				array2[m] = entry2.Offset;
			}
			settings.Layout = new IntList(array2);
		}
		else
		{
			// Without entries the labels are built from the range, and a top-level source first
			// gets an argument-less aqgh() call.
			string[] collection = ReportSettings.BuildLabels(part, start, end, interval, resources);
			if (source.IsTopLevel())
			{
				settings.Entries.aqgh();
			}
			foreach (string label in collection)
			{
				settings.Entries.aqgh(label);
			}
		}
		// Only a newly created field has its Points cleared; a regrouped source keeps them.
		if (createNew)
		{
			field.Points = null;
		}
		return field;
	}
}
