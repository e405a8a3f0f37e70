/*
 * Holds a clip region as a bounds rectangle plus an integer point array, set through the
 * constructor or the setters.
 */
using SelneNo;
using SelneNo.FileFormats.Emf.EmfPlus.Records;
using SelneNo.FileFormats.Wmf;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class ClipRegionData {
	Rectangle bounds;

	public ClipRegionData() { }

	public ClipRegionData(int[] points, Rectangle bounds) {
		SetBounds(bounds);

		SetPoints(points);
	}

	public Rectangle GetBounds() {
		return bounds;
	}

	public void SetBounds(Rectangle value) {
		bounds = value;
	}

	int[] points;

	public int[] GetPoints() {
		return points;
	}

	/// <summary>
	/// The array is stored by reference, so later changes the caller makes to it show through
	/// GetPoints.
	/// </summary>
	public void SetPoints(int[] value) {
		points = value;
	}
}
