/*
 * Action whose data is a previous region and whose type is always XorVsOtherRegion. Equality and
 * hashing depend only on that region, so two actions holding equal regions compare equal.
 */
using System;
using SelneNo;
using Newtonsoft.Json;

[Serializable]
[JsonObject(MemberSerialization.OptIn)]
internal sealed class RegionAction : PdfAction
{
	[JsonProperty]
	private Region previousRegion;

	public RegionAction(Region previousRegion)
	{
		this.previousRegion = previousRegion;
	}

	public override object ActionData
	{
		get
		{
			return previousRegion;
		}
	}

	public override RegionOperation ActionType
	{
		get
		{
			return RegionOperation.XorVsOtherRegion;
		}
	}

	public override bool Equals(object obj)
	{
		if (this != obj)
		{
			RegionAction other = obj as RegionAction;
			if (other != null)
			{
				return EqualsCore(other);
			}
			return false;
		}
		return true;
	}

	public override int GetHashCode()
	{
		// A null region hashes to 0. It equals only another action whose region is also null.
		if (previousRegion != null)
		{
			return previousRegion.GetHashCode();
		}
		return 0;
	}

	private bool EqualsCore(RegionAction other)
	{
		return object.Equals(previousRegion, other.previousRegion);
	}
}
