/*
 * Tracks a node's feature state in two independent forms: eight named boolean switches and a
 * private integer bitmask that SetFlag and TestFlag manage without touching the booleans. CopyFrom
 * and Equals both cover the mask and all eight booleans, then defer to the base node.
 */
using System;

internal sealed class FeatureFlagSet : LayoutNode
{
	internal bool HasSignature;

	internal bool HasChecksum;

	internal bool HasTimestamp;

	internal bool HasNonce;

	internal bool HasPadding;

	internal bool IsCompressed;

	internal bool IsEncrypted;

	internal bool IsSigned;

	private int flags;

	internal FeatureFlagSet(Workbook workbook, LayoutNode parent, ConfigSource config)
		: base(workbook, parent, config)
	{
		HasSignature = false;
		HasChecksum = false;
		HasTimestamp = false;
		HasNonce = false;
		HasPadding = false;
		IsCompressed = false;
		IsEncrypted = false;
		IsSigned = false;
	}

	/// <summary>
	/// Returns true when any bit of flag is set in the mask. For example, 0b101 matches if bit 1 or
	/// bit 4 is present, and a flag of 0 always gives false.
	/// </summary>
	internal bool TestFlag(int flag)
	{
		return (flags & flag) != 0;
	}

	/// <summary>
	/// Bits are only ever added here; nothing in this class clears a set bit.
	/// </summary>
	internal void SetFlag(int flag)
	{
		flags |= flag;
	}

	internal override void CopyFrom(LayoutNode source, CopyContext context)
	{
		// The cast throws if source is not a FeatureFlagSet.
		FeatureFlagSet other = (FeatureFlagSet)source;
		flags = other.flags;
		HasSignature = other.HasSignature;
		HasChecksum = other.HasChecksum;
		HasTimestamp = other.HasTimestamp;
		HasNonce = other.HasNonce;
		HasPadding = other.HasPadding;
		IsCompressed = other.IsCompressed;
		IsEncrypted = other.IsEncrypted;
		IsSigned = other.IsSigned;
		base.CopyFrom(source, context);
	}

	public override bool Equals(object obj)
	{
		FeatureFlagSet other;
		// Null or any other type returns false before the base comparison runs.
		if ((other = obj as FeatureFlagSet) == null)
		{
			return false;
		}
		if (base.Equals(obj) && flags == other.flags && HasSignature == other.HasSignature && HasChecksum == other.HasChecksum && HasTimestamp == other.HasTimestamp && HasNonce == other.HasNonce && HasPadding == other.HasPadding && IsCompressed == other.IsCompressed && IsEncrypted == other.IsEncrypted && IsSigned == other.IsSigned)
		{
			return true;
		}
		return false;
	}
}
