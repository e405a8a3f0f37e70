/*
 * Identifies a source by its name and node, passing the node's start and end to the base helper.
 * Two keys are equal when their names match and their nodes' children are equal as sequences.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal sealed class SourceKey : EqualityHelper
{
	private readonly string sourceName;

	private readonly Node3 sourceInfo;

	public SourceKey(string name, Node3 info)
		: base(info.GetStart(), info.GetEnd())
	{
		sourceName = name;
		sourceInfo = info;
	}

	[SpecialName]
	public override ItemKind4 GetKind()
	{
		return ItemKind4.Source;
	}

	public string GetSourceName()
	{
		return sourceName;
	}

	public Node3 GetSourceInfo()
	{
		return sourceInfo;
	}

	public override IEnumerable<IndexRange2> GetRanges()
	{
		// Range enumeration is not supported for this kind of key and always throws.
		throw new NotSupportedException();
	}

	public override bool Equals(EqualityHelper other)
	{
		if (ReferenceEquals(this, other))
		{
			return true;
		}
		SourceKey sourceKey = other as SourceKey;
		// A key of another type, or one with a different name, is unequal without the children
		// being compared.
		if (sourceKey == null || !GetSourceName().Equals(sourceKey.GetSourceName()))
		{
			return false;
		}
		return EqualityHelper.SequenceEquals(GetSourceInfo().GetChildren(), sourceKey.GetSourceInfo().GetChildren());
	}
}
