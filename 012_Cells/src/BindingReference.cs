/*
 * Pairs an object identifier target with an optional UTF-8 string extension that comes first in
 * the sequence form.
 */
using System;

sealed class BindingReference : SerializableBase
{
	private readonly DerUtf8String extension;

	private readonly ObjectIdentifier target;

	private BindingReference(ElementSet set)
	{
		CurrentItem first = set[0];
		// A leading UTF-8 string is the extension, and the target follows at index 1. Otherwise
		// index 0 is the target and the extension stays null.
		if (first.ktd() is DerUtf8String)
		{
			extension = DerUtf8String.GetInstance(first);
			target = ObjectIdentifier.FromObject(set[1]);
			return;
		}
		target = ObjectIdentifier.FromObject(set[0]);
	}

	public BindingReference(ObjectIdentifier target)
	{
		this.target = target;
		extension = null;
	}

	public BindingReference(ObjectIdentifier target, DerUtf8String extension)
	{
		this.target = target;
		this.extension = extension;
	}

	public static BindingReference FromObject(object value)
	{
		// Null and existing instances pass through unchanged, and an element set is parsed. Any
		// other type raises ArgumentException naming that type.
		if (value == null || value is BindingReference)
		{
			return (BindingReference)value;
		}
		if (value is ElementSet)
		{
			return new BindingReference((ElementSet)value);
		}
		throw new ArgumentException(StringPool.Lookup(-188334576) + StreamUtil.GetTypeName(value) + StringPool.Lookup(-187749589));
	}

	public ObjectIdentifier GetTarget()
	{
		return this.target;
	}

	public DerUtf8String GetExtension()
	{
		return this.extension;
	}

	public override Asn1Object GetIdentity()
	{
		ElementCollection collection = new ElementCollection();
		// The extension goes before the target, in the order the parsing constructor reads them.
		collection.xha(new SerializableBase[1]
		{
			this.extension
		});
		collection.xgz(this.target);
		return new DerSequence(collection);
	}
}
