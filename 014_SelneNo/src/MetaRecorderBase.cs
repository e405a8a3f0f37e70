/*
 * Base for metafile recorders. Subclasses emit records for the abstract drawing and state calls,
 * while this class tracks the current position and a table of graphics objects. AddObject
 * registers each distinct object once and notes the record count at creation, and SelectObject
 * notes the record count at each selection. FlushObjectTable then works out which object-table
 * entry each object can reuse. It asks the subclass to insert a delete record after each object's
 * last selection and passes the resulting index map to ReorderRecords.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Emf;

internal abstract class MetaRecorderBase
{
	private int objectCount;
	private int x;
	private int y;
	/// <summary>
	/// Slots are kept in creation order, so a slot's position in the list equals its index;
	/// objectIndexes maps each object back to that index so it is added only once.
	/// </summary>
	private List<MetaObjectSlot> slots = new List<MetaObjectSlot>();
	private Dictionary<MetaObject, int> objectIndexes = new Dictionary<MetaObject, int>();

	protected MetaRecorderBase()
	{
		objectCount = 0;
	}

	public abstract void SetWindowOrigin(int x, int y);

	public abstract void SetWindowExtent(int width, int height);

	public abstract void SetViewportOrigin(int x, int y);

	public abstract void SetViewportExtent(int width, int height);

	public abstract void MoveTo(int x, int y);

	public abstract void LineTo(int x, int y);

	public abstract void DrawArc(Rectangle bounds, float startAngle, float sweepAngle);

	public abstract void ArcTo(Rectangle bounds, float startAngle, float sweepAngle);

	public abstract void DrawEllipse(Rectangle bounds);

	public abstract void DrawPie(Rectangle bounds, float startAngle, float sweepAngle);

	public abstract void DrawPolygon(Point[] points, Rectangle bounds);

	public abstract void DrawPolyline(Point[] points, Rectangle bounds);

	public abstract void DrawPolyPolygon(Point[][] polygons, Rectangle bounds);

	public abstract void DrawBezier(Point[] points);

	public abstract void BezierTo(Point[] points);

	public abstract void StrokePath();

	public abstract void StrokeAndFillPath();

	public abstract void DrawRectangle(Rectangle bounds);

	public abstract void DrawText(string[] lines, Point[] positions);

	public abstract void DrawString(string text, Point position, float angle);

	public abstract void DrawBitmap(SelneNo.FileFormats.Wmf.Objects.WmfDeviceIndependentBitmap bitmap, Rectangle source, Rectangle destination);

	public abstract bool TryAddPngImage(Stream stream, Rectangle destination);

	public abstract void SetClipRegion(Region region);

	public abstract void SetClipPath();

	public abstract void ClearClipRegion();

	public abstract void SelectObject(int index);

	public abstract void SetMiterLimit(int limit);

	public abstract void SetWorldTransform(Matrix matrix);

	public abstract void ModifyWorldTransform(Matrix matrix, MatrixOrder order);

	public abstract void SetPolyFillMode(int mode);

	public abstract void SetBkColor(int color);

	public abstract void SetBkMode(int mode);

	public abstract void SetTextColor(int color);

	public abstract void CapturePathBounds(GraphicsPath path);

	public abstract void SaveDc();

	public abstract void RestoreDc();

	public abstract int GetRecordCount();

	public abstract void CreateObject(object value, int index);

	protected abstract void ReorderRecords(int[] indexMap);

	protected abstract void InsertDeleteRecord(int position, int index);

	public int GetX()
	{
		return x;
	}

	private void SetX(int value)
	{
		x = value;
	}

	public int GetY()
	{
		return y;
	}

	private void SetY(int value)
	{
		y = value;
	}

	public int GetRecordCount2()
	{
		return objectCount;
	}

	internal PointF GetPosition()
	{
		return new PointF(GetX(), GetY());
	}

	/// <summary>
	/// Coordinates are rounded with Math.Round, which rounds halves to even (2.5 gives 2, 3.5 gives
	/// 4). The float MoveTo and LineTo instead truncate toward zero (2.7 gives 2, -2.7 gives -2).
	/// </summary>
	internal void SetPosition(PointF position)
	{
		SetX((int)Math.Round((double)position.X));
		SetY((int)Math.Round((double)position.Y));
	}

	internal Point GetPointPosition()
	{
		return new Point(GetX(), GetY());
	}

	internal void SetPointPosition(Point position)
	{
		SetX(position.X);
		SetY(position.Y);
	}

	/// <summary>
	/// objectCount is left unchanged, so GetRecordCount2 keeps counting objects added before the
	/// reset.
	/// </summary>
	public virtual void Reset()
	{
		slots = new List<MetaObjectSlot>();
		objectIndexes = new Dictionary<MetaObject, int>();
		SetX(0);
		SetY(0);
	}

	public void SetOrigin(Rectangle window)
	{
		SetWindowOrigin(window.X, window.Y);
		SetWindowExtent(window.Width, window.Height);
	}

	public void SetViewportOrigin(Rectangle viewport)
	{
		SetViewportOrigin(viewport.X, viewport.Y);
		SetViewportExtent(viewport.Width, viewport.Height);
	}

	public void MoveTo(float x, float y)
	{
		MoveTo((int)x, (int)y);
	}

	public void LineTo(float x, float y)
	{
		LineTo((int)x, (int)y);
	}

	public virtual void FlushObjectTable()
	{
		int[] indexMap = BuildObjectIndexMap();
		ReorderRecords(indexMap);
	}

	/// <summary>
	/// An object added a second time returns its first index without a new CreateObject call. A new
	/// slot's last-use value is the record count at creation, which BuildObjectIndexMap compares
	/// with release points.
	/// </summary>
	public int AddObject(MetaObject metaObject)
	{
		int index;
		if (objectIndexes.TryGetValue(metaObject, out index))
		{
			return index;
		}
		index = slots.Count;
		MetaObjectSlot slot = new MetaObjectSlot(metaObject, index);
		slot.SetLastUse(GetRecordCount());
		slots.Add(slot);
		objectIndexes[metaObject] = index;
		CreateObject(metaObject, index);
		objectCount++;
		return index;
	}

	/// <summary>
	/// Each call overwrites the release index, so after several selections it holds the record
	/// count of the last one. An object never passed to AddObject makes the dictionary lookup throw
	/// KeyNotFoundException.
	/// </summary>
	public void SelectObject(MetaObject metaObject)
	{
		int index = objectIndexes[metaObject];
		GetSlot(index).SetReleaseIndex(GetRecordCount());
	}

	public void SelectObject2(int index)
	{
		GetSlot(index).SetReleaseIndex(GetRecordCount());
	}

	protected void SetPosition(int x, int y)
	{
		SetX(x);
		SetY(y);
	}

	protected void SetPosition(Point position)
	{
		SetX(position.X);
		SetY(position.Y);
	}

	protected MetaObject GetObject(int index)
	{
		return slots[index].GetMetaObject();
	}

	private MetaObjectSlot GetSlot(int index)
	{
		return slots[index];
	}

	/// <summary>
	/// Simulates an object table whose entries start at 1 and are reused once freed. An object goes
	/// into the first free entry if it was created before the earliest pending release; otherwise
	/// that release frees its entry first. Example: A made at 0 and released at 5, B made at 2 and
	/// released at 3, C made at 6 and released at 8. A gets entry 1 and B entry 2. B is deleted at
	/// 3 and A at 6, then C reuses entry 1 and is deleted at 10, giving the map 1, 2, 1.
	/// </summary>
	private int[] BuildObjectIndexMap()
	{
		int[] indexMap = new int[slots.Count + 1];
		MetaObjectSlot[] table = new MetaObjectSlot[slots.Count + 1];
		List<MetaObjectSlot> released = new List<MetaObjectSlot>(slots);
		released.Sort(new SlotComparer());
		int insertedRecords = 0;
		int next = 0;
		int releasedIndex = 0;

		while (next < slots.Count && releasedIndex < released.Count)
		{
			MetaObjectSlot slot = GetSlot(next);
			MetaObjectSlot releasedSlot = released[releasedIndex];
			if (slot.GetLastUse() < releasedSlot.GetReleaseIndex())
			{
				next++;
				for (int i = 1; i < table.Length; i++)
				{
					if (table[i] == null)
					{
						table[i] = slot;
						indexMap[slot.GetIndex()] = i;
						break;
					}
				}
			}
			else
			{
				for (int i = 1; i < table.Length; i++)
				{
					if (table[i] == releasedSlot)
					{
						// Each inserted delete record shifts later records by one, so the release
						// position is offset by the count already inserted.
						InsertDeleteRecord(releasedSlot.GetReleaseIndex() + insertedRecords++, releasedSlot.GetIndex());
						table[i] = null;
						break;
					}
				}
				releasedIndex++;
			}
		}

		// Once every release is handled, the remaining objects are placed. This loop searches from
		// slot 1, like the first loop.
		for (; next < slots.Count; next++)
		{
			MetaObjectSlot slot = GetSlot(next);
			for (int i = 1; i < table.Length; i++)
			{
				if (table[i] == null)
				{
					table[i] = slot;
					indexMap[slot.GetIndex()] = i;
					break;
				}
			}
		}

		// Releases still pending after every object is placed become delete records, in release
		// order.
		for (; releasedIndex < slots.Count; releasedIndex++)
		{
			MetaObjectSlot releasedSlot = released[releasedIndex];
			for (int i = 0; i < table.Length; i++)
			{
				if (table[i] == releasedSlot)
				{
					InsertDeleteRecord(releasedSlot.GetReleaseIndex() + insertedRecords++, releasedSlot.GetIndex());
					table[i] = null;
					break;
				}
			}
		}

		return indexMap;
	}

	/// <summary>
	/// Per-object bookkeeping: lastUse holds the record count when the object was added, and
	/// releaseIndex the record count at its last selection. Both start at -1.
	/// </summary>
	private sealed class MetaObjectSlot
	{
		private MetaObject metaObject;
		private int index;
		private int lastUse;
		private int releaseIndex;
		private bool deleted;

		public MetaObjectSlot(MetaObject metaObject, int index)
		{
			SetMetaObject(metaObject);
			SetIndex(index);
			SetLastUse(-1);
			SetReleaseIndex(-1);
			SetDeleted(false);
		}

		public MetaObject GetMetaObject()
		{
			return metaObject;
		}

		public void SetMetaObject(MetaObject value)
		{
			metaObject = value;
		}

		public int GetIndex()
		{
			return index;
		}

		public void SetIndex(int value)
		{
			index = value;
		}

		public int GetLastUse()
		{
			return lastUse;
		}

		public void SetLastUse(int value)
		{
			lastUse = value;
		}

		public int GetReleaseIndex()
		{
			return releaseIndex;
		}

		public void SetReleaseIndex(int value)
		{
			releaseIndex = value;
		}

		public bool IsDeleted()
		{
			return deleted;
		}

		public void SetDeleted(bool value)
		{
			deleted = value;
		}
	}

	/// <summary>
	/// Orders slots by ascending release index. List.Sort is not stable, so slots with equal
	/// release indexes may come out in any order.
	/// </summary>
	private sealed class SlotComparer : IComparer<MetaObjectSlot>
	{
		public SlotComparer()
		{
		}

		public int Compare(MetaObjectSlot first, MetaObjectSlot second)
		{
			return first.GetReleaseIndex().CompareTo(second.GetReleaseIndex());
		}
	}
}
