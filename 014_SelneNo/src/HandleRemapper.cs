/*
 * Keeps WMF object indexes compact and remaps EMF record handles. AssignIndex gives each graphic
 * object the lowest index freed by an earlier delete, or else the next value of a running counter,
 * and each delete returns its index to the free list. The two RemapHandles overloads drive it,
 * either over a whole list or one object at a time, with the counter and free list kept in a
 * HandleState. NextGraphicIndex finds one past the highest graphic index, and RemapPaletteHandles
 * rewrites the handle fields of known EMF record types through a lookup array.
 */
#pragma warning disable
using SelneNo.FileFormats.Emf;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Records;
using SelneNo.FileFormats.Wmf.Objects;
using System;
using System.Collections;
using System.Collections.Generic;

static class HandleRemapper
{
	/// <summary>
	/// Carries the counter and free list across calls, so objects fed one at a time are numbered as
	/// they would be in a single list.
	/// </summary>
	internal sealed class HandleState
	{
		public int NextIndex;

		public List<int> FreeHandles = new List<int>();
	}

	private sealed class FreeHandleFinder
	{
		public int LowestFree;

		internal bool IsLowestFree(int handle)
		{
			return handle == LowestFree;
		}
	}

	public static void RemapHandles(MetaObject metaObject, HandleState state)
	{
		state.NextIndex = AssignIndex((WmfObject)metaObject, state.NextIndex, state.FreeHandles);
	}

	/// <summary>
	/// Each call starts at index 0 with no free handles, and nothing carries over to later calls.
	/// </summary>
	public static void RemapHandles(IList objects)
	{
		List<int> freeHandles = new List<int>();
		int nextIndex = 0;
		foreach (MetaObject metaObject in objects)
		{
			nextIndex = AssignIndex((WmfObject)metaObject, nextIndex, freeHandles);
		}
	}

	public static int NextGraphicIndex(IList objects)
	{
		WmfGraphicObject wmfGraphicObject = null;
		int maxIndex = 0;
		for (int i = 0; i < objects.Count; i++)
		{
			wmfGraphicObject = objects[i] as WmfGraphicObject;
			// Items that are not graphic objects are skipped. An empty list, or one whose indexes
			// are all at or below 0, yields 1; indexes 0, 3 and 1 give 4.
			if (wmfGraphicObject == null)
			{
				continue;
			}
			if (wmfGraphicObject.Index > maxIndex)
			{
				maxIndex = wmfGraphicObject.Index;
			}
		}
		return maxIndex + 1;
	}

	public static void RemapPaletteHandles(MetaObjectList records, int[] handleMap)
	{
		foreach (EmfRecord emfRecord in records)
		{
			EmfRecordType type = emfRecord.Type;
			// Types at or below 50 and types above 50 go to separate switches; any type not listed
			// keeps its handles unchanged.
			if ((int)type <= 50)
			{
				switch (type)
				{
				case EmfRecordType.EMR_SETPALETTEENTRIES:
				{
					EmfSetPaletteEntries emfSetPaletteEntry = emfRecord as EmfSetPaletteEntries;
					emfSetPaletteEntry.IhPal = MapHandle(handleMap, emfSetPaletteEntry.IhPal);
					continue;
				}
				case EmfRecordType.EMR_CREATEPALETTE:
				{
					EmfCreatePalette emfCreatePalette = emfRecord as EmfCreatePalette;
					emfCreatePalette.IhPal = MapHandle(handleMap, emfCreatePalette.IhPal);
					continue;
				}
				case EmfRecordType.EMR_CREATEPEN:
				{
					EmfCreatePen emfCreatePen = emfRecord as EmfCreatePen;
					emfCreatePen.IhPen = MapHandle(handleMap, emfCreatePen.IhPen);
					continue;
				}
				case EmfRecordType.EMR_CREATEBRUSHINDIRECT:
				{
					EmfCreateBrushIndirect emfCreateBrushIndirect = emfRecord as EmfCreateBrushIndirect;
					emfCreateBrushIndirect.IhBrush = MapHandle(handleMap, emfCreateBrushIndirect.IhBrush);
					continue;
				}
				case EmfRecordType.EMR_DELETEOBJECT:
				{
					EmfDeleteObject emfDeleteObject = emfRecord as EmfDeleteObject;
					emfDeleteObject.ObjectHandle = MapHandle(handleMap, emfDeleteObject.ObjectHandle);
					continue;
				}
				case EmfRecordType.EMR_SELECTOBJECT:
				{
					EmfSelectObject emfSelectObject = emfRecord as EmfSelectObject;
					emfSelectObject.ObjectHandle = MapHandle(handleMap, emfSelectObject.ObjectHandle);
					continue;
				}
				default:
				{
					continue;
				}
				}
			}
			else
			{
				switch (type)
				{
				case EmfRecordType.EMR_CREATEDIBPATTERNBRUSHPT:
				{
					EmfCreateDibPatternBrushPt emfCreateDibPatternBrushPt = emfRecord as EmfCreateDibPatternBrushPt;
					emfCreateDibPatternBrushPt.IhBrush = MapHandle(handleMap, emfCreateDibPatternBrushPt.IhBrush);
					continue;
				}
				case EmfRecordType.EMR_EXTCREATEFONTINDIRECTW:
				{
					EmfExtCreateFontIndirectW emfExtCreateFontIndirectW = emfRecord as EmfExtCreateFontIndirectW;
					emfExtCreateFontIndirectW.IhFonts = MapHandle(handleMap, emfExtCreateFontIndirectW.IhFonts);
					continue;
				}
				case EmfRecordType.EMR_EXTCREATEPEN:
				{
					EmfExtCreatePen emfExtCreatePen = emfRecord as EmfExtCreatePen;
					emfExtCreatePen.IhPen = MapHandle(handleMap, emfExtCreatePen.IhPen);
					continue;
				}
				case EmfRecordType.EMR_FILLRGN:
				{
					EmfFillRgn emfFillRgn = emfRecord as EmfFillRgn;
					emfFillRgn.IhBrush = MapHandle(handleMap, emfFillRgn.IhBrush);
					continue;
				}
				default:
				{
					continue;
				}
				}
			}
		}
	}

	private static int MapHandle(int[] handleMap, int handle)
	{
		// An in-range handle is looked up and then shifted by one, e.g. map {4, 0, 2} turns handle
		// 2 into 3; negative or too-large handles pass through unchanged.
		if (handle >= 0 && handle < (int)handleMap.Length)
		{
			return handleMap[handle] + 1;
		}
		return handle;
	}

	private static int AssignIndex(WmfObject wmfObject, int nextIndex, List<int> freeHandles)
	{
		int index;
		WmfGraphicObject wmfGraphicObject = wmfObject as WmfGraphicObject;
		if (wmfGraphicObject != null)
		{
			FreeHandleFinder finder = new FreeHandleFinder()
			{
				LowestFree = -1
			};
			// Finds the smallest free handle, with -1 meaning none found yet. With free handles 5,
			// 2 and 7, the object gets 2 and 2 leaves the list.
			foreach (int handle in freeHandles)
			{
				if (handle >= finder.LowestFree && finder.LowestFree != -1)
				{
					continue;
				}
				finder.LowestFree = handle;
			}
			// Remove drops only one occurrence, so an index freed twice can be handed out twice.
			freeHandles.Remove(freeHandles.Find(new Predicate<int>(finder.IsLowestFree)));
			FreeHandleFinder target = finder;
			if (finder.LowestFree != -1)
			{
				index = finder.LowestFree;
			}
			else
			{
				// With no free handle, the object takes the counter's current value and the
				// returned counter is one higher.
				int current = nextIndex;
				nextIndex = current + 1;
				index = current;
			}
			target.LowestFree = index;
			wmfGraphicObject.Index = finder.LowestFree;
		}
		else
		{
			WmfDeleteObject wmfDeleteObject = wmfObject as WmfDeleteObject;
			if (wmfDeleteObject != null)
			{
				freeHandles.Add(wmfDeleteObject.ObjectIndex);
			}
		}
		return nextIndex;
	}
}
