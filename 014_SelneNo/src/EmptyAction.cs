/*
 * A PdfAction whose ActionType is always RegionOperation.MakeEmpty and which carries no state, so
 * equality treats any two EmptyAction instances as equal.
 */
using System;

[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
[Serializable()]
internal sealed class EmptyAction : PdfAction
{
	#region Overrided Properties

	/// <summary>
	/// Gets action type
	/// </summary>
	public override RegionOperation ActionType
	{
		get { return RegionOperation.MakeEmpty; }
	}

	#endregion

	public override bool Equals(object obj)
	{
		if (ReferenceEquals(this, obj)) 
		{
			return true;
		}
		EmptyAction objFilter = obj as EmptyAction;
		return objFilter != null && Equals(objFilter);
	}

	/// <summary>
	/// Every instance hashes the same constant ActionType, which keeps hashing consistent with all
	/// instances being equal.
	/// </summary>
	public override int GetHashCode()
	{
		return this.ActionType.GetHashCode();
	}
	private bool Equals(EmptyAction otherImageFilter)
	{
		return true;
	}
}
