/*
 * Collects type bindings in one dictionary and passes it to three helper registries, a mapping
 * table, an instance cache and a graph resolver, all created in the constructor. Map records a
 * source-to-target mapping and, when the binder was built with registerOnMap, also registers the
 * target. RegisterType asks the graph resolver to create a handler and only then registers with
 * the instance cache, either the resolver's handler or a generic one. The built flag is only
 * stored here; callers set and read it.
 */
using System;
using System.Collections.Generic;

internal sealed class TypeBinder
{
	private readonly Dictionary<Type, Binding> bindings = new Dictionary<Type, Binding>();

	/// <summary>
	/// AddPending also writes each entry to bindings, so GetRegistrations includes it; adding the
	/// same type again overwrites it in both.
	/// </summary>
	private readonly Dictionary<Type, Binding> pendingBindings = new Dictionary<Type, Binding>();

	private readonly bool registerOnMap;

	private readonly HandlerRegistry14 mappingTable;

	private readonly TypeHandlerRegistry4 instanceCache;

	private readonly TypeHandlerRegistry2 graphResolver;

	private bool built;

	internal TypeBinder(bool registerOnMap)
	{
		this.registerOnMap = registerOnMap;
		graphResolver = new TypeHandlerRegistry2();
		instanceCache = new TypeHandlerRegistry4();
		mappingTable = new HandlerRegistry14();
	}

	internal HandlerRegistry14 GetMappingTable()
	{
		return mappingTable;
	}

	internal TypeHandlerRegistry4 GetInstanceCache()
	{
		return instanceCache;
	}

	internal TypeHandlerRegistry2 GetGraphResolver()
	{
		return graphResolver;
	}

	internal bool IsBuilt()
	{
		return built;
	}

	internal void SetBuilt(bool value)
	{
		built = value;
	}

	internal IEnumerable<Binding> GetRegistrations()
	{
		return bindings.Values;
	}

	internal void RegisterType(Type type)
	{
		if (!GetGraphResolver().CreateHandler(type, bindings))
		{
			return;
		}
		if (GetGraphResolver().HasHandler(type))
		{
			// The as cast gives null when the resolver's handler is not a Binding3.
			GetInstanceCache().RegisterHandler(type, (object)GetGraphResolver().GetHandler(type) as Binding3);
			return;
		}
		GetInstanceCache().RegisterGenericHandler(type, bindings);
	}

	internal void Map(Type source, Type target)
	{
		GetMappingTable().epxy(source, target, bindings);
		if (registerOnMap)
		{
			RegisterType(target);
		}
	}

	internal void AddPending(Type type, Binding binding)
	{
		pendingBindings[type] = binding;
		bindings[type] = binding;
	}

	[Serializable]
	private sealed class SelectorSet
	{
		public static Converter2<KeyValuePair<Type, Binding>, Type> KeySelector;

		public static Converter2<KeyValuePair<Type, Binding>, Type> TypeSelector;

		public static Converter2<KeyValuePair<Type, Binding>, Type> KeyTypeSelector;

		public static Converter2<KeyValuePair<Type, Binding>, Binding> ValueSelector;

		public static readonly SelectorSet Instance = new SelectorSet();

		internal Type SelectKey(KeyValuePair<Type, Binding> pair)
		{
			return pair.Key;
		}

		internal Type SelectValueType(KeyValuePair<Type, Binding> pair)
		{
			return pair.Value.GetType();
		}

		internal Type SelectKeyType(KeyValuePair<Type, Binding> pair)
		{
			return pair.Key;
		}

		internal Binding SelectValue(KeyValuePair<Type, Binding> pair)
		{
			return pair.Value;
		}
	}
}
