/*
 * Pairs a non-null handle key with a non-null target, checked once in the constructor. Unless
 * allowOtherType is set, the target's runtime type must equal the key descriptor's dimg type
 * exactly, so subclasses are rejected. The setters are private, so both values stay fixed after
 * construction.
 */
using System;

/// <summary>
/// Links a handle key to the object it refers to
/// </summary>
internal sealed class ObjectReference
{
	private HandleKey owner;
	private object target;

	public ObjectReference(HandleKey key, object value, bool allowOtherType)
	{
		if (key == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923664203));
		}

		if (value == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923664198));
		}

		if (!allowOtherType && key.descriptor.dimg != value.GetType())
		{
			throw new ArgumentException(string.Format(ResourceStrings2.GetString(-923557462), key.descriptor.dimg.FullName), ResourceStrings2.GetString(-923664241));
		}

		SetOwner(key);
		SetTarget(value);
	}

	public HandleKey GetOwner()
	{
		return owner;
	}

	private void SetOwner(HandleKey value)
	{
		owner = value;
	}

	public object GetTarget()
	{
		return target;
	}

	private void SetTarget(object value)
	{
		target = value;
	}
}
