/*
 * Pairs a type with field bindings; FromObject captures one from an object and AttachTo hands it
 * and an object to the snapshotter's Restore.
 */
using System;

internal sealed class TypeEntry
{
	private readonly Type targetType;

	private readonly FieldBinding[] entries;

	public TypeEntry(Type targetType, FieldBinding[] entries)
	{
		this.targetType = targetType;
		this.entries = entries;
	}

	public Type GetTargetType()
	{
		return targetType;
	}

	public FieldBinding[] GetEntries()
	{
		return entries;
	}

	public static TypeEntry FromObject(object value)
	{
		return ObjectSnapshotter.Capture(value);
	}

	public void AttachTo(object value)
	{
		ObjectSnapshotter.Restore(value, this);
	}
}
