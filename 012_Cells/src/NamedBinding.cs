/*
 * Binds a non-null string name to a ConnectionOptions target with value semantics. Equals requires
 * a NamedBinding with equal base state, an equal name and an equal target. GetHashCode combines
 * those same three parts, so equal bindings hash alike.
 */
using System;

internal sealed class NamedBinding : KeyBase
{
	private readonly string name;

	private ConnectionOptions target;

	internal string GetName()
	{
		return name;
	}

	internal ConnectionOptions GetTarget()
	{
		return target;
	}

	internal void SetTarget(ConnectionOptions value)
	{
		if (target == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-187773135));
		}
		target = value;
	}

	internal NamedBinding(string key, ConnectionOptions tri)
		: base(default(KeyKind))
	{
		if (key == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-187773093));
		}
		if (tri == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-187773140));
		}
		// The constructor checks both arguments before either field is assigned, so a failed call
		// leaves no half-built state.
		name = key;
		target = tri;
	}

	protected override void Accept(Visitor2 visitor)
	{
		visitor.ackl(this);
	}

	protected override bool Equals(object other)
	{
		NamedBinding binding = other as NamedBinding;
		if (binding != null && base.Equals(binding) && name.Equals(binding.name))
		{
			return target.Equals((object)binding.target);
		}
		return false;
	}

	protected override int GetHashCode()
	{
		int hash = HashCombiner.Combine2(base.GetHashCode(), (object)name);
		return HashCombiner.Combine2(hash, (object)target);
	}

	public override string ToString()
	{
		// The same pooled string is placed both before and after the name.
		return StringPool.Lookup(-187750150) + name + StringPool.Lookup(-187750150);
	}
}
