/*
 * Base class for replaying metafile records. Subclasses supply every drawing, state and transform
 * primitive. The base keeps the current pen position and a table of graphics objects. It records,
 * per object, the record index at which it was added and the record index at which it was
 * released. ReorderObjects walks those creation and release times in order to give each object the
 * lowest handle number free at its creation. It reports each release through RelocateObject, and
 * the resulting object-to-handle map goes to ApplyHandleMap.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Emf;
using SelneNo.FileFormats.Wmf.Objects;

internal abstract class MetafilePlayer
{
	/// <summary>
	/// Incremented only when AddObject stores a new object, not for repeats.
	/// </summary>
	private int objectCount;

	private int positionX;

	private int positionY;

	/// <summary>
	/// Slots are held in creation order, so a slot's list position equals its object index.
	/// </summary>
	private List<ObjectSlot> slots = new List<ObjectSlot>();

	/// <summary>
	/// Looks up an object's index by the MetaObject's own equality, so an equal object added twice
	/// shares one slot.
	/// </summary>
	private Dictionary<MetaObject, int> objectIndices = new Dictionary<MetaObject, int>();

	protected MetafilePlayer()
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

	public abstract void DrawChord(Rectangle bounds, float startAngle, float sweepAngle);

	public abstract void DrawEllipse(Rectangle bounds);

	public abstract void DrawPie(Rectangle bounds, float startAngle, float sweepAngle);

	public abstract void DrawPolygon(Point[] points, Rectangle bounds);

	public abstract void DrawPolyline(Point[] points, Rectangle bounds);

	public abstract void FillPolyPolygon(Point[][] polygons, Rectangle bounds);

	public abstract void DrawBeziers(Point[] points);

	public abstract void DrawLines(Point[] points);

	public abstract void BeginPath();

	public abstract void EndPath();

	public abstract void DrawRectangle(Rectangle bounds);

	public abstract void DrawStrings(string[] texts, Point[] positions);

	public abstract void DrawText(string text, Point position, float angle);

	public abstract void DrawBitmap(WmfDeviceIndependentBitmap bitmap, Rectangle destination, Rectangle source);

	public abstract bool TryDrawImage(Stream stream, Rectangle destination);

	public abstract void FillRegion(Region region);

	public abstract void SaveState();

	public abstract void RestoreState();

	public abstract void SetPolyFillMode(int mode);

	public abstract void SetBackgroundMode(int mode);

	public abstract void SetWorldTransform(Matrix transform);

	public abstract void ModifyWorldTransform(Matrix transform, MatrixOrder order);

	public abstract void SetMapMode(int mode);

	public abstract void SetStretchMode(int mode);

	public abstract void SetDrawMode(int mode);

	public abstract void DeleteObject(int index);

	public abstract void FillPath(GraphicsPath path);

	public abstract void CloseFigure();

	public abstract void StrokePath();

	public abstract int GetRecordIndex();

	public abstract void OnObjectAdded(object obj, int index);

	protected abstract void ApplyHandleMap(int[] handleMap);

	protected abstract void RelocateObject(int recordIndex, int objectIndex);

	public int GetPositionX()
	{
		return positionX;
	}

	private void SetPositionX(int value)
	{
		positionX = value;
	}

	public int GetPositionY()
	{
		return positionY;
	}

	private void SetPositionY(int value)
	{
		positionY = value;
	}

	public int GetObjectCount()
	{
		return objectCount;
	}

	internal PointF GetPositionF()
	{
		return new PointF(GetPositionX(), GetPositionY());
	}

	/// <summary>
	/// Rounds to the nearest integer, unlike the float MoveTo and LineTo overloads, which truncate:
	/// 2.7 becomes 3 here but 2 there.
	/// </summary>
	internal void SetPosition(PointF point)
	{
		SetPositionX((int)Math.Round(point.X));
		SetPositionY((int)Math.Round(point.Y));
	}

	internal Point GetPoint()
	{
		return new Point(GetPositionX(), GetPositionY());
	}

	internal void SetPosition(Point point)
	{
		SetPositionX(point.X);
		SetPositionY(point.Y);
	}

	/// <summary>
	/// Clears the object table and position. Subclasses that override this should call the base so
	/// the slots and index map start empty.
	/// </summary>
	public virtual void ResetState()
	{
		slots = new List<ObjectSlot>();
		objectIndices = new Dictionary<MetaObject, int>();
		SetPositionX(0);
		SetPositionY(0);
	}

	public void SetWindow(Rectangle window)
	{
		SetWindowOrigin(window.X, window.Y);
		SetWindowExtent(window.Width, window.Height);
	}

	public void SetViewport(Rectangle viewport)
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

	public virtual void ReorderObjects()
	{
		int[] handleMap = BuildHandleMap();
		ApplyHandleMap(handleMap);
	}

	/// <summary>
	/// Returns the existing index for a repeated object without updating its creation record or
	/// calling OnObjectAdded again.
	/// </summary>
	public int AddObject(MetaObject metaObject)
	{
		int existingIndex;
		if (objectIndices.TryGetValue(metaObject, out existingIndex))
		{
			return existingIndex;
		}
		int index = slots.Count;
		ObjectSlot slot = new ObjectSlot(metaObject, index);
		// The value stored through SetHandle is the current record index, which BuildHandleMap
		// later uses as the creation time.
		slot.SetHandle(GetRecordIndex());
		slots.Add(slot);
		objectIndices[metaObject] = index;
		OnObjectAdded(metaObject, index);
		objectCount++;
		return index;
	}

	/// <summary>
	/// Throws KeyNotFoundException from the dictionary indexer if the object was never added.
	/// </summary>
	public void ReleaseObject(MetaObject metaObject)
	{
		int index = objectIndices[metaObject];
		GetSlot(index).SetReleaseTime(GetRecordIndex());
	}

	public void ReleaseObject(int index)
	{
		GetSlot(index).SetReleaseTime(GetRecordIndex());
	}

	protected void SetCurrentPosition(int x, int y)
	{
		SetPositionX(x);
		SetPositionY(y);
	}

	protected void SetCurrentPosition(Point point)
	{
		SetPositionX(point.X);
		SetPositionY(point.Y);
	}

	protected MetaObject GetObject(int index)
	{
		return slots[index].GetMetaObject();
	}

	private ObjectSlot GetSlot(int index)
	{
		return slots[index];
	}

	/// <summary>
	/// Merges creation order with release order to simulate a handle table whose slot 0 is unused.
	/// Example: A made at record 0 and released at 5, B made at 2 and released at 3, C made at 4
	/// and never released (-1). C sorts first and is skipped. A gets handle 1 and B gets 2. B is
	/// released, and RelocateObject(3, B) frees handle 2. C then reuses 2, and at the end A is
	/// released with RelocateObject(5+1, A).
	/// </summary>
	private int[] BuildHandleMap()
	{
		// Length slots.Count + 1, because handles start at 1 and at most slots.Count objects are
		// live at once.
		int[] handleMap = new int[slots.Count + 1];
		int relocatedCount = 0;
		List<ObjectSlot> byReleaseTime = new List<ObjectSlot>(slots);
		byReleaseTime.Sort(new ObjectSlotComparer());
		int created = 0;
		int released = 0;
		ObjectSlot[] handleTable = new ObjectSlot[slots.Count + 1];
		while (created < slots.Count && released < byReleaseTime.Count)
		{
			ObjectSlot next = GetSlot(created);
			ObjectSlot toRelease = byReleaseTime[released];
			// Strict comparison: when an object is created at the same record where another is
			// released, the release is handled first and its handle becomes reusable.
			if (next.GetHandle() < toRelease.GetReleaseTime())
			{
				created++;
				for (int handle = 1; handle < handleTable.Length; handle++)
				{
					if (handleTable[handle] == null)
					{
						handleTable[handle] = next;
						handleMap[next.GetObjectIndex()] = handle;
						break;
					}
				}
			}
			else
			{
				for (int handle = 1; handle < handleTable.Length; handle++)
				{
					if (handleTable[handle] == toRelease)
					{
						// Each relocation target is shifted by the number of relocations already
						// issued, so later release points move along with earlier ones.
						RelocateObject(toRelease.GetReleaseTime() + relocatedCount++, toRelease.GetObjectIndex());
						handleTable[handle] = null;
						break;
					}
				}
				released++;
			}
		}
		// Creations left after the release list is used up each take the lowest free handle.
		while (created < slots.Count)
		{
			ObjectSlot next = GetSlot(created);
			for (int handle = 1; handle < handleTable.Length; handle++)
			{
				if (handleTable[handle] == null)
				{
					handleTable[handle] = next;
					handleMap[next.GetObjectIndex()] = handle;
					break;
				}
			}
			created++;
		}
		// Releases left after every object is created are freed in release-time order.
		for (; released < slots.Count; released++)
		{
			ObjectSlot toRelease = byReleaseTime[released];
			for (int handle = 0; handle < handleTable.Length; handle++)
			{
				if (handleTable[handle] == toRelease)
				{
					RelocateObject(toRelease.GetReleaseTime() + relocatedCount++, toRelease.GetObjectIndex());
					handleTable[handle] = null;
					break;
				}
			}
		}
		return handleMap;
	}

	/// <summary>
	/// Orders slots by ascending release time, so slots never released (-1) come first. List.Sort
	/// is not stable, so the order of equal times is not fixed.
	/// </summary>
	private sealed class ObjectSlotComparer : IComparer<ObjectSlot>
	{
		public int Compare(ObjectSlot x, ObjectSlot y)
		{
			if (x.GetReleaseTime() < y.GetReleaseTime())
			{
				return -1;
			}
			return x.GetReleaseTime() != y.GetReleaseTime() ? 1 : 0;
		}
	}

	private sealed class ObjectSlot
	{
		private MetaObject metaObject;

		private int objectIndex;

		private int handle;

		private int releaseTime;

		private bool released;

		public ObjectSlot(MetaObject metaObject, int objectIndex)
		{
			SetMetaObject(metaObject);
			SetObjectIndex(objectIndex);
			// Minus one marks a slot with no recorded creation or release yet.
			SetHandle(-1);
			SetReleaseTime(-1);
			SetReleased(false);
		}

		public MetaObject GetMetaObject()
		{
			return metaObject;
		}

		public void SetMetaObject(MetaObject value)
		{
			metaObject = value;
		}

		public int GetObjectIndex()
		{
			return objectIndex;
		}

		public void SetObjectIndex(int value)
		{
			objectIndex = value;
		}

		public int GetHandle()
		{
			return handle;
		}

		public void SetHandle(int value)
		{
			handle = value;
		}

		public int GetReleaseTime()
		{
			return releaseTime;
		}

		public void SetReleaseTime(int value)
		{
			releaseTime = value;
		}

		public bool IsReleased()
		{
			return released;
		}

		public void SetReleased(bool value)
		{
			released = value;
		}
	}
}
