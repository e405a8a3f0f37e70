/*
 * Builds a list of display containers from device data exposed through native pointers, and
 * defines a few small document types and helpers. TableLoader collects settings blocks for a
 * device, pairs each with a matching record and a stat record, and turns each valid triple into a
 * NativeRecord2. Each record then becomes a ControlContainer that holds its header layouts.
 * Evaluate later passes a chosen header back to the device through Apply. SdtContentUpdater
 * rewrites the visible content of a mapped structured tag from its checkbox, list or date value.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ZenbeMex;
using ZenbeMex.Markup;

internal sealed class TableLoader : ItemCollectionBase
{
	/// <summary>
	/// Device handle used for every native call, including the later Apply calls in Evaluate.
	/// </summary>
	private readonly int deviceId;

	/// <summary>
	/// Maps a record's ReadCount to its slot in items, so a repeated key replaces the existing
	/// container instead of adding another.
	/// </summary>
	private readonly Dictionary<int, int> indexMap = new Dictionary<int, int>();

	public TableLoader(int deviceId)
	{
		Logger.Log(StringTable2.Lookup(-2077896247), new object[1] { deviceId });
		Logger.Log();
		try
		{
			this.deviceId = deviceId;
			Load(deviceId);
		}
		finally
		{
			Logger.LogError();
		}
	}

	/// <summary>
	/// Returns true if at least one record was created, even when records is null. Exceptions from
	/// record creation are logged and counted as failure. A settings block is freed unless a record
	/// was built from it and added to the list, in which case that record owns it.
	/// </summary>
	internal unsafe static bool CollectSubtrees(int deviceId, List<NativeRecord2> records)
	{
		bool result = false;
		if (records != null)
		{
			records.Clear();
		}
		NativeBufferPointers* ptr = (NativeBufferPointers*)(void*)NativeMethods3.GetPointers(deviceId);
		if ((IntPtr)(void*)ptr == IntPtr.Zero)
		{
			Logger.LogWarning(StringTable2.Lookup(-2077896674));
			return false;
		}
		Logger.Log(StringTable2.Lookup(-2077896651), new object[1] { ptr->OffsetCount });
		NativeSettings* ptr2 = null;
		for (int i = 0; i < ptr->OffsetCount; i++)
		{
			ptr2 = (NativeSettings*)(void*)NativeMethods3.GetSettings(deviceId, ptr->OffsetPointer[i]);
			if ((IntPtr)(void*)ptr2 != IntPtr.Zero)
			{
				bool flag = false;
				NativeRecord2 record = null;
				try
				{
					// Only active entries with a positive Kind are tried; any other entry goes
					// straight to the free below.
					if (ptr2->Mode == CellKind.Active && ptr2->Kind > 0)
					{
						flag = TryCreateRecord(deviceId, ptr2, out record);
						result |= flag;
					}
				}
				catch (Exception ex)
				{
					Logger.Log(StringTable2.Lookup(-2077896632), new object[1] { ex });
				}
				if (flag && records != null)
				{
					records.Add(record);
				}
				else
				{
					NativeMethods3.FreeSettings((IntPtr)(void*)ptr2);
					ptr2 = null;
				}
			}
		}
		return result;
	}

	private void Load(int deviceId)
	{
		// Rebuilds everything under the lock, so readers holding the same lock never see a
		// half-filled collection.
		lock (this)
		{
			base.items.Clear();
			indexMap.Clear();
			List<NativeRecord2> list = new List<NativeRecord2>();
			if (CollectSubtrees(deviceId, list))
			{
				foreach (NativeRecord2 item in list)
				{
					AddRecord(item);
				}
			}
			if (base.items.Count == 0)
			{
				Logger.LogWarning(StringTable2.Lookup(-2077896550));
			}
		}
	}

	/// <summary>
	/// Tries at most settings-&gt;Index cursors and stops at the first record whose MatchId equals
	/// settings-&gt;Height. Non-matching records are freed at once. The returned record belongs to
	/// the caller, and null means there was no match.
	/// </summary>
	private unsafe static FiveIntRecord* FindMatchingRecord(int deviceId, NativeSettings* settings)
	{
		FiveIntRecord* ptr = null;
		for (int i = 0; i < settings->Index && (IntPtr)(void*)ptr == IntPtr.Zero; i++)
		{
			FiveIntRecord* ptr2 = (FiveIntRecord*)(void*)NativeMethods3.GetRecord(deviceId, settings->Cursor[i]);
			if ((IntPtr)(void*)ptr2 != IntPtr.Zero)
			{
				if (ptr2->MatchId == settings->Height)
				{
					ptr = ptr2;
					continue;
				}
				NativeMethods3.FreeRecord((IntPtr)(void*)ptr2);
			}
		}
		if ((IntPtr)(void*)ptr != IntPtr.Zero)
		{
			Logger.Log(StringTable2.Lookup(-2077896533), new object[2] { ptr->MatchId, settings->Width });
		}
		else
		{
			Logger.Log(StringTable2.Lookup(-2077896453), new object[1] { settings->Width });
		}
		return ptr;
	}

	private unsafe static NativeStatRecord* GetStatRecord(int deviceId, FiveIntRecord* record)
	{
		NativeStatRecord* ptr = (NativeStatRecord*)(void*)NativeMethods3.GetStat(deviceId, record->StatId);
		if ((IntPtr)(void*)ptr != IntPtr.Zero)
		{
			Logger.Log(StringTable2.Lookup(-2077895922), new object[2] { record->StatId, record->MatchId });
		}
		else
		{
			Logger.Log(StringTable2.Lookup(-2077895845), new object[2] { record->StatId, record->MatchId });
		}
		return ptr;
	}

	/// <summary>
	/// Fills layouts[0..Kind-1] from the frame's header array, so layouts must hold at least Kind
	/// entries; AddRecord sizes it to exactly Kind. current comes from the stat header when
	/// StatSeven is nonzero, and from the first frame header otherwise.
	/// </summary>
	private unsafe static void ReadLayouts(NativeRecord2 record, PageLayout4[] layouts, out PageLayout4 current)
	{
		int kind = (*record.GetFrameRecord()).Kind;
		Logger.Log(StringTable2.Lookup(-2077895825), new object[1] { kind });
		for (int i = 0; i < kind; i++)
		{
			NativeHeaderRecord* ptr = (*record.GetFrameRecord()).Handle + i;
			if ((IntPtr)(void*)ptr != IntPtr.Zero)
			{
				Logger.Log(StringTable2.Lookup(-2077895802), new object[4]
				{
					i,
					ptr->HeaderWidthA,
					ptr->HeaderPlanesB,
					ptr->HeaderScale
				});
				PageLayout4 layout = CreateLayout(ptr);
				layouts[i] = layout;
			}
		}
		if ((*record.GetHeaderRecord()).StatSeven != 0)
		{
			NativeHeaderRecord header = (*record.GetHeaderRecord()).StatHeader;
			current = CreateLayout(&header);
		}
		else
		{
			current = CreateLayout((*record.GetFrameRecord()).Handle);
		}
		Logger.Log(StringTable2.Lookup(-2077895775), new object[1] { current.ToString() });
	}

	/// <summary>
	/// The first argument is the right edge of the last stored item, or 0 when items is empty. The
	/// layout's GetLeft and GetTop fill the last two arguments.
	/// </summary>
	private Rectangle2 ComputeBounds(PageLayout4 layout)
	{
		int num;
		if (items.Count == 0)
		{
			num = 0;
		}
		else
		{
			Rectangle2 obj = items[items.Count - 1].GetBounds();
			num = obj.GetRight();
		}
		int height = num;
		return new Rectangle2(height, 0, layout.GetLeft(), layout.GetTop());
	}

	/// <summary>
	/// Example: keys 5, 7, 5 get slots 0 and 1, and the third call overwrites slot 0 rather than
	/// appending.
	/// </summary>
	private void StoreItem(NativeRecord2 record, ControlContainer container)
	{
		if (!indexMap.ContainsKey(record.ReadCount()))
		{
			Logger.Log(StringTable2.Lookup(-2077895735), new object[2] { record.ReadCount(), items.Count });
			indexMap.Add(record.ReadCount(), items.Count);
		}
		int num = indexMap[record.ReadCount()];
		if (num >= items.Count)
		{
			items.Add(container);
		}
		else
		{
			items[num] = container;
		}
	}

	/// <summary>
	/// On success the record takes all three pointers. If the stat lookup fails, only the matched
	/// record is freed here, and the settings block is left for the caller to free.
	/// </summary>
	private unsafe static bool TryCreateRecord(int deviceId, NativeSettings* settings, out NativeRecord2 record)
	{
		record = null;
		FiveIntRecord* ptr = FindMatchingRecord(deviceId, settings);
		if ((IntPtr)(void*)ptr == IntPtr.Zero)
		{
			return false;
		}
		NativeStatRecord* ptr2 = GetStatRecord(deviceId, ptr);
		if ((IntPtr)(void*)ptr2 == IntPtr.Zero)
		{
			NativeMethods3.FreeRecord((IntPtr)(void*)ptr);
			return false;
		}
		record = new NativeRecord2(deviceId, (IntPtr)settings, (IntPtr)ptr, (IntPtr)ptr2);
		return true;
	}

	private unsafe void AddRecord(NativeRecord2 record)
	{
		PageLayout4[] array = new PageLayout4[(*record.GetFrameRecord()).Kind];
		ReadLayouts(record, array, out var current);
		// The first container added becomes currentItem. Bounds are computed before StoreItem, so
		// they are based on the items already stored.
		bool flag = items.Count == 0;
		ControlContainer container = new ControlContainer(current, flag, array, ComputeBounds(current), record);
		if (flag)
		{
			currentItem = container;
		}
		StoreItem(record, container);
		Logger.Log(StringTable2.Lookup(-2077895709), new object[1] { container });
	}

	private unsafe static PageLayout4 CreateLayout(NativeHeaderRecord* header)
	{
		// Position is always 0,0; width, planes and scale come from the header, and 32 is passed
		// as given.
		return new PageLayout4(0, 0, (int)(*header).HeaderWidthA, (int)(*header).HeaderPlanesB, 32, (float)(*header).HeaderScale);
	}

	/// <summary>
	/// Linear search for the frame header whose HeaderWidthA and HeaderPlanesB equal the layout's
	/// left and top values. Returns null when none match.
	/// </summary>
	private unsafe static NativeHeaderRecord* FindHeader(NativeRecord2 record, PageLayout4 layout)
	{
		for (int i = 0; i < (*record.GetFrameRecord()).Kind; i++)
		{
			NativeHeaderRecord* ptr = (*record.GetFrameRecord()).Handle + i;
			if ((IntPtr)(void*)ptr != IntPtr.Zero && (*ptr).HeaderWidthA == layout.GetLeft() && (*ptr).HeaderPlanesB == layout.GetTop())
			{
				return ptr;
			}
		}
		return null;
	}

	public unsafe override bool Evaluate(ControlContainer container, PageLayout4 layout)
	{
		NativeRecord2 record = (NativeRecord2)container.State;
		NativeHeaderRecord* ptr = FindHeader(record, layout);
		int width = (*record.GetFrameRecord()).Width;
		// Returns false without calling Apply when no header matches. Width is copied to a local
		// so that its address can be passed with a count of 1, and a result of 0 from Apply means
		// success.
		return (IntPtr)(void*)ptr != IntPtr.Zero && NativeMethods3.Apply(deviceId, record.ReadCount(), 0, 0, 0, &width, 1, ptr) == 0;
	}

	public unsafe override bool Evaluate(ControlContainer container)
	{
		NativeRecord2 record = (NativeRecord2)container.State;
		// Passes a local copy of the record's stored header rather than searching the frame's
		// header array.
		NativeHeaderRecord header = record.header;
		int width = (*record.GetFrameRecord()).Width;
		return NativeMethods3.Apply(deviceId, record.ReadCount(), 0, 0, 0, &width, 1, &header) == 0;
	}
}
internal sealed class ImageShape : DisplayInfo
{
	private readonly byte[] data;

	private readonly string label;

	private readonly string alternativeText;

	public override ObjectKind Kind()
	{
		return ObjectKind.Image;
	}

	public byte[] GetData()
	{
		return data;
	}

	public string GetLabel()
	{
		return label;
	}

	public string GetAlternativeText()
	{
		return alternativeText;
	}

	/// <summary>
	/// The clone shares the same data array reference and copies the transform.
	/// </summary>
	public override DisplayInfo Clone()
	{
		ImageShape shape = new ImageShape(GetBounds(), GetData(), GetLabel(), GetAlternativeText());
		shape.SetTransform(GetTransform());
		return shape;
	}

	public ImageShape(RectangleF bounds, byte[] data, string label, string alternativeText) : base(bounds)
	{
		this.label = label;
		this.alternativeText = alternativeText;
		this.data = data;
	}
}
internal sealed class PlaceholderShape : ElementNode3
{
	internal override NodeKind3 Kind()
	{
		return NodeKind3.Placeholder;
	}
}
internal static class DisabledFeature
{
	/// <summary>
	/// Always returns false.
	/// </summary>
	internal static bool IsDisabled()
	{
		return false;
	}
}
internal sealed class SdtContentUpdater
{
	internal static void RefreshSdtContent(StructuredDocumentTag tag)
	{
		// Tags that are not mapped, and tags inside a glossary document, are left unchanged.
		if (!tag.XmlMapping.IsMapped() || tag.Document.NodeType == NodeType.GlossaryDocument)
		{
			return;
		}
		switch (tag.SdtType)
		{
		case SdtType.Checkbox:
			// Checkbox leaves the switch through break and reaches SetCheckboxState. Date and list
			// types return after updating, and every other type returns without changes.
			break;
		case SdtType.Date:
			UpdateDateContent(tag);
			return;
		default:
			return;
		case SdtType.ComboBox:
		case SdtType.DropDownList:
			UpdateListContent(tag);
			return;
		}
		StructuredTagHelpers.SetCheckboxState(tag);
	}

	private static void UpdateListContent(StructuredDocumentTag tag)
	{
		SdtListItemCollection listItems = tag.ListItems;
		// With no selected value the current content stays as it is. Otherwise the placeholder
		// flag is cleared and the content becomes a run holding the display text.
		if (listItems.SelectedValue != null)
		{
			tag.IsShowingPlaceholderText = false;
			StructuredTagHelpers.SetContent(tag, new Run(tag.GetDocumentBase(), listItems.SelectedValue.DisplayText), true);
		}
	}

	private static void UpdateDateContent(StructuredDocumentTag tag)
	{
		// Does nothing unless the date properties report a change.
		if (!((SdtDateProperties)tag.GetDateProperties()).IsChanged())
		{
			return;
		}
		string text = IdentifierLookup.GetPrimaryName(tag.DateDisplayLocale);
		// The culture is pushed only for a valid locale name, and the finally block pops it under
		// the same flag so the push and pop stay paired even if formatting throws.
		bool flag = StringHelper.IsValid(text);
		try
		{
			if (flag)
			{
				CultureLookup.Initialize();
				CultureLookup.PushCulture(text);
			}
			// DateTime.MinValue counts as no date, so the placeholder is shown instead of
			// formatted text.
			if (tag.FullDate != DateTime.MinValue)
			{
				string value = DocumentHelpers.FormatDate(tag.FullDate, tag.DateDisplayFormat, tag.DateDisplayLocale);
				StructuredTagHelpers.SetText(tag, value);
			}
			else
			{
				StructuredTagHelpers.ShowPlaceholder(tag);
			}
		}
		finally
		{
			if (flag)
			{
				CultureLookup.PopCulture();
			}
		}
	}
}
