/*
 * Holds a collection of paired parts, each giving a curve source and an affine transform, and
 * lazily merges them into one CurvePoints source. GetSource builds the merged arrays once under a
 * lock and caches them in Source. SetSource replaces the cached value directly. CreateCopy
 * produces a plain DrawingModel carrying the shapes and view settings, but not the item
 * collection.
 */
using System.Runtime.CompilerServices;
using System.Threading;

internal sealed class CloneableItemSet : DrawingModel
{
	private EdvCollection items;

	private bool isSourceBuilt;

	private object syncRoot = new object();

	public CloneableItemSet()
	{
		items = new EdvCollection();
	}

	internal DrawingModel CreateCopy()
	{
		DrawingModel copy = new DrawingModel();
		foreach (IGeometry item in GetShapes().fbdv())
		{
			copy.GetShapes().fbdv().akfh(item);
		}
		copy.SetMinX(GetMinX());
		copy.SetMaxY(GetMaxY());
		copy.SetBounds(GetBounds());
		copy.SetPrecision(GetPrecision());
		copy.SetOffsetX(GetOffsetX());
		copy.SetOffsetY(GetOffsetY());
		return copy;
	}

	public EdvCollection GetItems()
	{
		return items;
	}

	[SpecialName]
	internal override AbbsFactory GetSource()
	{
		// The unlocked check skips locking once the merge exists. The second check inside the lock
		// stops a thread that was waiting on it from merging again.
		if (!isSourceBuilt)
		{
			object obj = syncRoot;
			bool lockTaken = false;
			try
			{
				Monitor.Enter(obj, ref lockTaken);
				if (!isSourceBuilt)
				{
					// This first pass only totals the sizes, so the second pass can fill the
					// merged arrays without resizing them.
					int segmentTotal = 0;
					int pointTotal = 0;
					foreach (ResourcePair2 item in GetItems())
					{
						segmentTotal += ((CurvePoints)item.GetPrimary().GetSource()).segmentCount;
						pointTotal += ((CurvePoints)item.GetPrimary().GetSource()).pointCount;
					}
					// The merged counts serve as running offsets while filling, so they must start
					// at zero; each part's data lands after all earlier parts.
					CurvePoints merged = CurvePoints.CreateEmpty();
					merged.xValues = new double[segmentTotal];
					merged.eblo = new double[segmentTotal];
					merged.ebll = new byte[segmentTotal];
					merged.eblp = new bool[segmentTotal];
					merged.hasClose = new bool[segmentTotal];
					merged.eblk = new ushort[pointTotal];
					foreach (ResourcePair2 item2 in GetItems())
					{
						AffineMatrix transform = item2.GetSecondary();
						CurvePoints part = (CurvePoints)item2.GetPrimary().GetSource();
						for (int i = 0; i < part.segmentCount; i++)
						{
							transform.TransformPoint(part.xValues[i], part.eblo[i], out var x, out var y);
							merged.xValues[i + merged.segmentCount] = x;
							merged.eblo[i + merged.segmentCount] = y;
							merged.ebll[i + merged.segmentCount] = part.ebll[i];
							merged.eblp[i + merged.segmentCount] = part.eblp[i];
							merged.hasClose[i + merged.segmentCount] = part.hasClose[i];
						}
						for (int j = 0; j < part.eblk.Length; j++)
						{
							// Point entries index segments, so they are shifted by the number of
							// segments already merged. With parts of 3 and 2 segments, the second
							// part's entry 1 becomes 4. The ushort cast keeps only the low 16 bits
							// of the sum.
							merged.eblk[j + merged.pointCount] = (ushort)(merged.segmentCount + part.eblk[j]);
						}
						merged.segmentCount += part.segmentCount;
						merged.pointCount += part.pointCount;
					}
					Source = merged;
					isSourceBuilt = true;
				}
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(obj);
				}
			}
		}
		return Source;
	}

	/// <summary>
	/// This does not set the built flag. A value stored before the first GetSource call is
	/// therefore replaced by the merge.
	/// </summary>
	[SpecialName]
	internal override void SetSource(AbbsFactory source)
	{
		Source = source;
	}
}
