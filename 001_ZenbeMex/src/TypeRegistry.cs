/*
 * Records types with an insertion order and an optional target, and throws when a type that is
 * already present is checked. The exception message lists every registration sorted by order, then
 * repeats the checked type at the end.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal sealed class TypeRegistry
{
	public TypeRegistry()
	{
		this.registrations = new Dictionary<Type, TypeRegistry.Registration>();
	}

	public void ThrowIfRegistered(Type type)
	{
		if (this.registrations.ContainsKey(type))
		{
			throw new InvalidOperationException(this.BuildMessage(type));
		}
	}

	public void Unregister(Type type)
	{
		this.registrations.Remove(type);
	}

	public void Register(Type type, Type target)
	{
		// Order is the entry count at call time, so replacing an existing key, or registering
		// after Unregister, can give an order another entry already holds; with entries A and B,
		// re-registering A gives it 2.
		this.registrations[type] = new TypeRegistry.Registration(this.registrations.Count, target);
	}

	private string BuildMessage(Type type)
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append(ResourceFormatter.Format(ResourceFormatter.GetTypeAlreadyRegistered(), TypeNameFormatter.GetTypeName(type, true, false, true, '+')));
		stringBuilder.AppendLine();
		this.AppendRegistrations(stringBuilder, type);
		return stringBuilder.ToString();
	}

	private void AppendRegistrations(StringBuilder builder, Type type)
	{
		// A snapshot of the dictionary is sorted by Order, since dictionary enumeration order is
		// not the registration order.
		List<KeyValuePair<Type, TypeRegistry.Registration>> entries = new List<KeyValuePair<Type, TypeRegistry.Registration>>(this.registrations);
		Comparison<KeyValuePair<Type, TypeRegistry.Registration>> comparison =
			delegate(KeyValuePair<Type, TypeRegistry.Registration> first, KeyValuePair<Type, TypeRegistry.Registration> second)
			{
				return first.Value.Order.CompareTo(second.Value.Order);
			}
		;
		entries.Sort(comparison);
		foreach (KeyValuePair<Type, TypeRegistry.Registration> entry in entries)
		{
			Type registeredType = entry.Key;
			Type targetType = entry.Value.Target;
			// An entry with no target, or with a target equal to its own type, prints just the
			// type name; otherwise both names go through a format string.
			if (targetType == null || registeredType == targetType)
			{
				builder.Append(TypeNameFormatter.GetTypeName(registeredType, true, false, true, '+'));
			}
			else
			{
				builder.AppendFormat(StringTable2.Lookup(-2077083822), TypeNameFormatter.GetTypeName(registeredType, true, false, true, '+'), TypeNameFormatter.GetTypeName(targetType, true, false, true, '+'));
			}
			builder.Append(StringTable2.Lookup(-2076530613));
		}
		builder.Append(TypeNameFormatter.GetTypeName(type, true, false, true, '+'));
	}

	private readonly Dictionary<Type, TypeRegistry.Registration> registrations;

	private readonly struct Registration
	{
		public Registration(int order, Type target)
		{
			this.Order = order;
			this.Target = target;
		}

		public int Order { get; }

		public Type Target { get; }
	}
}
