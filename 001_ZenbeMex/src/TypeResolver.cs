/*
 * Resolves the registered derived types of a polymorphic root type for serialization. The
 * constructor checks the root and each type and discriminator pair from options, filling
 * typeEntries by type and objectEntries by discriminator, and reports mismatches and duplicates
 * through ErrorReporter3. TryGetEntry maps a runtime type to its entry and caches results for
 * unregistered types according to ResolverKind, while TryGetObjectEntry maps a discriminator back.
 * The static helpers search base classes and interfaces for factories that carry an elba() value.
 */
using System.Web;

internal sealed partial class TypeResolver
{
	/// <summary>
	/// Concurrent because TryGetEntry adds entries for unregistered types after construction.
	/// </summary>
	private readonly System.Collections.Concurrent.ConcurrentDictionary<System.Type, TypeResolver.TypeEntry> typeEntries = new System.Collections.Concurrent.ConcurrentDictionary<System.Type, TypeResolver.TypeEntry>();

	/// <summary>
	/// Stays null when no registration has a discriminator.
	/// </summary>
	private readonly System.Collections.Generic.Dictionary<object, TypeResolver.TypeEntry> objectEntries;

	private readonly SerializationContext context;

	private readonly System.Type rootType;

	private readonly ResolverKind resolverKind;

	private readonly bool hasObjectEntries;

	private readonly bool allowsExtraTypes;

	private readonly byte[] encodedName;

	private readonly System.Nullable<NameKey2> nameKey;

	public TypeResolver(SerializationContext context, TypeOptions options, System.Type rootType, bool allowObjectEntries)
	{
		this.resolverKind = options.alpc();
		this.allowsExtraTypes = options.alpa();
		this.rootType = rootType;
		this.context = context;
		// The root must be a non-sealed class or interface that is neither a generic type
		// definition, a pointer nor DelegateFactories.ekyn, so a struct or a sealed class is
		// reported.
		if (!TypeResolver.IsBindableType(this.GetRootType()))
		{
			ErrorReporter3.epjk(this.GetRootType());
		}
		bool hasEntries = false;
		System.Collections.Generic.IEnumerator<TypeObjectPair> enumerator = options.aloz().GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				System.Type derivedType;
				object discriminator;
				enumerator.Current.dbgo(out derivedType, out discriminator);
				// Each derived type must be assignable to the root and must not be an open generic
				// definition; abstract types are accepted only for ResolverKind.IFC.
				if (!TypeResolver.IsAssignableNonGeneric(this.GetRootType(), derivedType) || (derivedType.IsAbstract && this.GetResolverKind() != ResolverKind.IFC))
				{
					ErrorReporter3.epiy(this.GetRootType(), derivedType);
				}
				TypeResolver.TypeEntry entry = new TypeResolver.TypeEntry(derivedType, discriminator);
				// TryAdd fails for a type listed twice, and that is reported.
				if (!this.typeEntries.TryAdd(derivedType, entry))
				{
					ErrorReporter3.epiz(this.GetRootType(), derivedType);
				}
				if (discriminator != null)
				{
					if (this.objectEntries == null)
					{
						this.objectEntries = new System.Collections.Generic.Dictionary<object, TypeResolver.TypeEntry>();
					}
					// A discriminator used by two types is reported in the same way.
					if (!DictionaryHelper.dlua(this.objectEntries, discriminator, entry))
					{
						ErrorReporter3.epit(this.GetRootType(), discriminator);
					}
					this.hasObjectEntries = true;
				}
				hasEntries = true;
			}
		}
		finally
		{
			enumerator.Dispose();
		}
		// An empty registration list is reported.
		if (!hasEntries)
		{
			ErrorReporter3.epjl(this.GetRootType());
		}
		if (this.HasObjectEntries())
		{
			// Discriminators are rejected unless the caller allows object entries.
			if (!allowObjectEntries)
			{
				ErrorReporter3.epjh(this.GetRootType());
			}
			string name = options.alpd();
			// A name equal to the string-table value leaves encodedName and nameKey unset. Any
			// other name is encoded as UTF-8, checked by ByteChecker.bsjf against the mask, and
			// kept both as bytes and as a NameKey2.
			if (!name.Equals(StringTable.cgza(1247190693), System.StringComparison.Ordinal))
			{
				byte[] nameBytes = System.Text.Encoding.UTF8.GetBytes(name);
				if ((ByteChecker.bsjf((ReadOnlyBuffer<byte>)nameBytes, null) & (ByteFlags)247) != 0)
				{
					ErrorReporter3.epjt();
				}
				this.encodedName = nameBytes;
				this.nameKey = new System.Nullable<NameKey2>(NameKey2.eoef(name, context.fjtk));
			}
		}
	}

	public System.Type GetRootType()
	{
		return this.rootType;
	}

	public ResolverKind GetResolverKind()
	{
		return this.resolverKind;
	}

	public bool HasObjectEntries()
	{
		return this.hasObjectEntries;
	}

	public bool AllowsExtraTypes()
	{
		return this.allowsExtraTypes;
	}

	public byte[] GetEncodedName()
	{
		return this.encodedName;
	}

	public System.Nullable<NameKey2> GetNameKey()
	{
		return this.nameKey;
	}

	public bool TryGetEntry(System.Type type, [ParameterOptions(true)] out DelegateFactories factories, out object discriminator)
	{
		TypeResolver.TypeEntry entry;
		// A hit can still hold a null entry cached by an earlier miss, which returns false without
		// searching again.
		if (!this.typeEntries.TryGetValue(type, out entry))
		{
			switch (this.GetResolverKind())
			{
			case ResolverKind.IFC:
			{
				// The inherited result is cached even when null, so each unregistered type is
				// searched once. For example, with Cat registered under root IAnimal, Tabby : Cat
				// resolves to Cat's entry.
				entry = this.FindInheritedEntry(type);
				this.typeEntries[type] = entry;
				break;
			}
			case ResolverKind.PRNT:
			{
				// Every unregistered type shares the root's entry, or null when the root itself
				// was not registered.
				this.typeEntries.TryGetValue(this.GetRootType(), out entry);
				this.typeEntries[type] = entry;
				break;
			}
			default:
			{
				// Only the root is accepted unregistered here; any other type is reported, and
				// entry stays null so the method returns false.
				if (type != this.GetRootType())
				{
					ErrorReporter3.epix(this.GetRootType(), type);
				}
				break;
			}
			}
		}
		if (entry == null)
		{
			factories = null;
			discriminator = null;
			return false;
		}
		factories = entry.GetFactories(this.context);
		discriminator = entry.GetDiscriminator();
		return true;
	}

	public bool TryGetObjectEntry(object discriminator, [ParameterOptions(true)] out DelegateFactories factories)
	{
		TypeResolver.TypeEntry entry;
		// Call this only when HasObjectEntries() is true, since objectEntries is null otherwise.
		if (this.objectEntries.TryGetValue(discriminator, out entry))
		{
			factories = entry.GetFactories(this.context);
			return true;
		}
		// Unknown discriminators are reported unless extra types are allowed, in which case false
		// is returned.
		if (!this.AllowsExtraTypes())
		{
			ErrorReporter3.epis(discriminator);
		}
		factories = null;
		return false;
	}

	public static bool IsBindableType(System.Type type)
	{
		if (type != null)
		{
			if (type.IsClass || type.IsInterface)
			{
				if (!type.IsSealed && !type.IsGenericTypeDefinition && !type.IsPointer)
				{
					return type != DelegateFactories.ekyn;
				}
			}
		}
		return false;
	}

	public static bool IsAssignableNonGeneric(System.Type baseType, System.Type type)
	{
		return baseType.IsAssignableFrom(type) && !type.IsGenericTypeDefinition;
	}

	[Metadata("ReflectionAnalysis", "IL2070:UnrecognizedReflectionPattern", Label = "The call to GetInterfaces will cross-reference results with interface types already declared as derived types of the polymorphic base type.")]
	private TypeResolver.TypeEntry FindInheritedEntry(System.Type type)
	{
		// The root itself never resolves to an inherited entry.
		if (type == this.GetRootType())
		{
			return null;
		}
		TypeResolver.TypeEntry entry = null;
		System.Type baseType = type.BaseType;
		// Walks base classes nearest first while they stay assignable to the root;
		// IsAssignableFrom(null) is false, so the walk also stops past object.
		while (this.GetRootType().IsAssignableFrom(baseType))
		{
			if (this.typeEntries.TryGetValue(baseType, out entry))
			{
				break;
			}
			baseType = baseType.BaseType;
		}
		// With an interface root, registered derived interfaces also match. A second match, from a
		// base class or another interface, replaces the first when more specific, is skipped when
		// less specific, and is otherwise reported as ambiguous.
		if (this.GetRootType().IsInterface)
		{
			System.Type[] interfaces = type.GetInterfaces();
			for (int i = 0; i < interfaces.Length; i++)
			{
				System.Type interfaceType = interfaces[i];
				if (interfaceType != this.GetRootType() && this.GetRootType().IsAssignableFrom(interfaceType))
				{
					TypeResolver.TypeEntry interfaceEntry;
					if (this.typeEntries.TryGetValue(interfaceType, out interfaceEntry) && interfaceEntry != null)
					{
						if (entry == null || entry.GetDerivedType().IsAssignableFrom(interfaceType))
						{
							entry = interfaceEntry;
						}
						else if (!interfaceType.IsAssignableFrom(entry.GetDerivedType()))
						{
							ErrorReporter3.epis(this.GetRootType(), type, entry.GetDerivedType(), interfaceEntry.GetDerivedType());
						}
					}
				}
			}
		}
		return entry;
	}

	[Metadata("ReflectionAnalysis", "IL2075:UnrecognizedReflectionPattern", Label = "The call to GetInterfaces will cross-reference results with interface types already declared as derived types of the polymorphic base type.")]
	internal static DelegateFactories ResolveInheritedTarget(DelegateFactories factories)
	{
		// Only factories without an elba() value are searched for; otherwise null is returned.
		if (factories.elba() != null)
		{
			return null;
		}
		DelegateFactories result = null;
		// The nearest base class whose factories carry an elba() value wins.
		for (System.Type baseType = factories.fkqb.BaseType; baseType != null; baseType = baseType.BaseType)
		{
			DelegateFactories candidate = TypeResolver.TryCreateTarget(baseType, factories.fkqa);
			if (candidate?.elba() != null)
			{
				result = candidate;
				break;
			}
		}
		System.Type[] interfaces = factories.fkqb.GetInterfaces();
		for (int i = 0; i < interfaces.Length; i++)
		{
			System.Type interfaceType = interfaces[i];
			// An interface match replaces the current one when it is more specific and is skipped
			// when it is less specific. An unrelated pair makes the whole result null: if a base
			// class yields IA, IB : IA takes over, but an unrelated IC gives null.
			DelegateFactories candidate = TypeResolver.TryCreateTarget(interfaceType, factories.fkqa);
			if (candidate?.elba() != null)
			{
				if (result != null)
				{
					if (result.fkqb.IsAssignableFrom(interfaceType))
					{
						result = candidate;
					}
					else if (!interfaceType.IsAssignableFrom(result.fkqb))
					{
						return null;
					}
				}
				else
				{
					result = candidate;
				}
			}
		}
		return result;
	}

	internal static DelegateFactories TryCreateTarget(System.Type type, SerializationContext context)
	{
		try
		{
			// Any exception while creating factories gives null, so a type that cannot be handled
			// is simply skipped by the searches.
			return context.awrh(type, true, null, false, false);
		}
		catch
		{
			return null;
		}
	}

	private sealed partial class TypeEntry
	{
		/// <summary>
		/// Volatile, so a value written by one thread is seen by other threads reading the same
		/// shared entry.
		/// </summary>
		private volatile DelegateFactories factories;

		private readonly System.Type derivedType;

		private readonly object discriminator;

		public TypeEntry(System.Type derivedType, object discriminator)
		{
			this.derivedType = derivedType;
			this.discriminator = discriminator;
		}
	}
}
