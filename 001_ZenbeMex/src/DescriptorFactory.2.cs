/*
 * Builds Argument2 descriptors for a type and picks the subclass by which of an optional value and
 * an optional tag are non-null. Both entry points funnel into Create, and the nested subclasses
 * only store the extra fields.
 */
using System;
using ZenbeMex.Lists;

internal static class DescriptorFactory
{
	internal static Argument2 CreateDescriptor(Type type, object value)
	{
		return CreateDescriptorEx(type, value, null);
	}

	internal static Argument2 CreateDescriptorEx(Type type, object value, object tag)
	{
		return Create(type, value, tag);
	}

	private static Argument2 Create(Type type, object value, object tag)
	{
		// The combined case is tested first, so a value plus a tag never falls into the value-only
		// branch. With both null, a plain Argument2 is returned.
		if (value != null && tag != null)
		{
			return new ValuedTaggedDescriptor(type, value, tag);
		}
		if (value != null)
		{
			return new ValuedDescriptor(type, value);
		}
		if (tag != null)
		{
			return new TaggedDescriptor(type, tag);
		}
		return new Argument2(type);
	}

	private sealed class ValuedDescriptor : Argument2
	{
		private readonly object value;

		internal ValuedDescriptor(Type type, object value)
			: base(type)
		{
			this.value = value;
		}
	}

	/// <summary>
	/// It derives from TaggedDescriptor, so the tag is stored by the base constructor and only the
	/// value is kept here.
	/// </summary>
	private sealed class ValuedTaggedDescriptor : TaggedDescriptor
	{
		private readonly object value;

		internal ValuedTaggedDescriptor(Type type, object value, object tag)
			: base(type, tag)
		{
			this.value = value;
		}
	}

	private class TaggedDescriptor : Argument2
	{
		private readonly object tag;

		internal TaggedDescriptor(Type type, object tag)
			: base(type)
		{
			this.tag = tag;
		}
	}
}
