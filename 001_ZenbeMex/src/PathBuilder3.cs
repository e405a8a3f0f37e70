using System;
using System.Drawing;

/// <summary>
/// A geometry that is built by combining regions within given bounds.
/// </summary>
internal sealed class PathBuilder3 : DrawableShape
{
	#region Private members

	/// <summary>
	/// Region that is being built
	/// </summary>
	private Region3 mCurrent;

	/// <summary>
	/// Region that holds all committed parts
	/// </summary>
	private Region3 mCombined;

	#endregion

	/// <summary>
	/// Creates empty geometry
	/// </summary>
	public PathBuilder3(RectangleF pGeom) : base(pGeom)
	{
	}

	#region Public Interface

	/// <summary>
	/// Drops the region that is being built
	/// </summary>
	public void Reset()
	{
		// Only the region being built is dropped, and committed parts remain in the geometry.
		mCurrent = null;
		ClearCache();
		NotifyListeners();
	}

	/// <summary>
	/// Combines the region with the one that is being built
	/// </summary>
	public void Apply(Region3 region, PathOperation operation)
	{
		Region3 previous = mCurrent;
		EnsureCurrent(operation);
		switch (operation)
		{
			case PathOperation.Intersect:
				mCurrent = mCurrent.Intersect(region);
				break;
			case PathOperation.Union:
				mCurrent = mCurrent.Union(region);
				break;
			case PathOperation.Xor:
				mCurrent = mCurrent.Xor(region);
				break;
			case PathOperation.Exclude:
				mCurrent = mCurrent.Exclude(region);
				break;
			case PathOperation.Replace:
				mCurrent = region;
				break;
		}

		// Combining can add points, so the region is capped at 15000 points, checked after the
		// combination.
		if (mCurrent.GetPointCount() > 15000)
		{
			mCurrent = previous;
			throw new InvalidOperationException(StringTable.GetString(1247095783));
		}

		ClearCache();
		NotifyListeners();
	}

	/// <summary>
	/// Moves the region that is being built
	/// </summary>
	public void AddPoint(PointF pPoint)
	{
		// A zero offset changes nothing, and with no region being built there is nothing to move.
		// Both cases return before the cache is cleared.
		if (pPoint.IsEmpty)
			return;

		if (mCurrent == null)
			return;

		mCurrent = mCurrent.Offset(pPoint.X, pPoint.Y);
		ClearCache();
		NotifyListeners();
	}

	/// <summary>
	/// Adds the region that is being built to the committed parts
	/// </summary>
	public void Commit()
	{
		if (mCombined == null || mCurrent == null)
			mCombined = mCurrent;
		else
			mCombined = mCombined.Union(mCurrent);

		// The next Apply starts again from EnsureCurrent.
		mCurrent = null;
	}

	public PathSnapshot Snapshot()
	{
		return new PathSnapshot(mCurrent, mCombined, GetCache());
	}

	public void Restore(PathSnapshot pSnapshot)
	{
		mCurrent = pSnapshot.GetCurrent();
		mCombined = pSnapshot.GetCombined();
		// The cache is put back rather than cleared because it matches the restored regions.
		SetCache(pSnapshot.GetCache());
		NotifyListeners();
	}

	#endregion

	/// <summary>
	/// Creates the starting region for the operation when nothing is built yet
	/// </summary>
	private void EnsureCurrent(PathOperation operation)
	{
		if (mCurrent != null)
			return;

		// Union starts from an empty region, while Intersect, Xor and Exclude start from the full
		// bounds, so a first Intersect with R gives R clipped to the bounds. Replace needs no
		// start because it assigns the region directly.
		switch (operation)
		{
			case PathOperation.Union:
				mCurrent = Region3.CreateEmpty();
				break;
			case PathOperation.Intersect:
			case PathOperation.Xor:
			case PathOperation.Exclude:
				mCurrent = new RectRegion(Bounds);
				break;
		}
	}

	protected override Region3 BuildGeometry()
	{
		// Null means nothing has been built or committed. Otherwise, the committed parts and the
		// current region are united.
		if (mCombined == null && mCurrent == null)
			return null;

		if (mCombined == null)
			return mCurrent;

		if (mCurrent == null)
			return mCombined;

		return mCombined.Union(mCurrent);
	}
}
