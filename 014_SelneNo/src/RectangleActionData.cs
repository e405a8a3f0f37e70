/*
 * Wraps one RectangleF as an action whose data is that rectangle. Json.NET serializes it only
 * through the JsonProperty field, and equality and hashing both use the rectangle alone.
 */
using System;
using Newtonsoft.Json;
using SelneNo;

#pragma warning disable

[JsonObject(MemberSerialization.OptIn)]

[Serializable]
internal sealed class RectangleActionData : PdfAction
{
	[JsonProperty]
	RectangleF bgvr;
	
	public RectangleActionData(RectangleF r) 
	{
		bgvr = r;
	}

	public override object ActionData => bgvr;

	public override RegionOperation ActionType => RegionOperation.CreateFromRectangle;

	public override bool Equals(object obj)
	{
		if (obj == null) return false;
		if (this == obj) return true;
		// Compares runtime types, so only another RectangleActionData reaches the cast below.
		if (obj.GetType() != this.GetType()) return false;
		return MatchesRectangle((RectangleActionData)obj);
	}
	
	public override int GetHashCode()
	{
		return bgvr.GetHashCode();
	}

	protected bool MatchesRectangle(RectangleActionData other)
	{
		return this.bgvr.Equals(other.bgvr);
	}
}
