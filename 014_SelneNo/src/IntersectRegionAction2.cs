/*
 * Region action holding one rectangle, reported as its action data with type IntersectRegion; only
 * the rectangle is serialized because the JSON object is opt-in. Equality and hashing both depend
 * on the rectangle alone, so equal actions share a hash code.
 */
using System;
using SelneNo;
using Newtonsoft.Json;

[Serializable]
[JsonObject(MemberSerialization.OptIn)]
internal sealed class IntersectRegionAction2 : PdfAction
{
	[JsonProperty]
	private RectangleF rectangle;

	public override object ActionData => rectangle;

	public override RegionOperation ActionType => RegionOperation.IntersectRegion;

	public IntersectRegionAction2(RectangleF rectangle)
	{
		this.rectangle = rectangle;
	}

	public bool IsEqualTo(IntersectRegionAction2 other)
	{
		if (other == null)
		{
			return false;
		}
		// The same instance short-circuits to true; otherwise the rectangles decide.
		if (this != other)
		{
			return rectangle.Equals(other.rectangle);
		}
		return true;
	}

	public override bool Equals(object obj)
	{
		if (this == obj)
		{
			return true;
		}
		if (obj is IntersectRegionAction2 other)
		{
			return IsEqualTo(other);
		}
		return false;
	}

	public override int GetHashCode()
	{
		return rectangle.GetHashCode();
	}
}
