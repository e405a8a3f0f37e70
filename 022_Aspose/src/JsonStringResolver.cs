/*
 * Builds and caches per-type JSON contract metadata (TypeMetadata) for the serializer. Resolve
 * hands each Type to contractCache, whose factory is CreateContract; the Create* methods each
 * build one contract kind and run InitializeContract on it, while CreateMemberProperty and
 * CreateConstructorParameters describe members and constructor parameters. The instance flags
 * (binding flags, null handling, reference preservation, default skipping) and NamingStrategy
 * steer how those members are described and named. Callback discovery walks the class hierarchy
 * from base to derived and validates each [OnSerializing]-style method before it is attached to a
 * contract. A shared instance with constructor defaults is available through GetDefault.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Runtime.Serialization;
using Newtonsoft.Json;

internal partial class JsonStringResolver : ITypeResolver
{
	/// <summary>
	/// Created once per resolver; GetContractCache returns this pool, not contractCache.
	/// </summary>
	private readonly StringPool stringPool;

	/// <summary>
	/// Keyed by Type; Resolve reads only through it, so per-type metadata comes from the
	/// CreateContract factory passed in the constructor.
	/// </summary>
	private readonly ContractCache<Type, TypeMetadata> contractCache;

	private BindingFlags memberBindingFlags;

	private bool constructorsNeedNames;

	private bool membersSerializable;

	private bool allowNullValues;

	/// <summary>
	/// When false, CreateMemberProperty attaches specified-accessors to each member property.
	/// </summary>
	private bool preserveReferences;

	/// <summary>
	/// When false, CreateMemberProperty gives each member property an item filter.
	/// </summary>
	private bool skipDefaults;

	/// <summary>
	/// Null by default; every Apply* naming method then returns the name unchanged.
	/// </summary>
	private StringFilterBase namingStrategy;

	/// <summary>
	/// Exposes typed key/value pairs as object pairs, boxing value-type keys and values; it is
	/// lazy, so each enumeration walks the source again and sees its current contents.
	/// </summary>
	internal sealed class KeyValueEnumerable<TKey, TValue> : System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<object, object>>, System.Collections.IEnumerable
	{
		private readonly System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<TKey, TValue>> items;

		public KeyValueEnumerable(System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<TKey, TValue>> source)
		{
			ArgumentCheck.NotNull(source, StringTable.DecodeString(2109493797));
			items = source;
		}

		public System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<object, object>> GetEnumerator()
		{
			foreach (System.Collections.Generic.KeyValuePair<TKey, TValue> current in items)
			{
				yield return new System.Collections.Generic.KeyValuePair<object, object>(current.Key, current.Value);
			}
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	/// <summary>
	/// Defaults: null values allowed and public instance members bound; the other flags stay false
	/// and NamingStrategy stays null.
	/// </summary>
	public JsonStringResolver()
	{
		stringPool = new StringPool();
		SetAllowNullValues(true);
		SetMemberBindingFlags(BindingFlags.Instance | BindingFlags.Public);
		contractCache = new ContractCache<Type, TypeMetadata>(CreateContract);
	}

	/// <summary>
	/// Created once with constructor defaults and shared by every caller of GetDefault.
	/// </summary>
	private static readonly ITypeResolver defaultInstance = new JsonStringResolver();

	private static readonly string[] reservedNames = new string[3]
	{
		StringTable.DecodeString(2109223690),
		StringTable.DecodeString(2109223712),
		StringTable.DecodeString(2109223769)
	};

	/// <summary>
	/// Fixed set of seven converter instances shared across all resolvers.
	/// </summary>
	private static readonly JsonConverterBase[] builtInConverters = new JsonConverterBase[7]
	{
		new BuiltInConverter(),
		new SqlBinaryConverter(),
		new DataSetConverter(),
		new DataTableConverter(),
		new KeyValuePairJsonConverter(),
		new BytesWrapperJsonConverter(),
		new RegexConverter()
	};

	internal static ITypeResolver GetDefault()
	{
		return defaultInstance;
	}

	/// <summary>
	/// True when ReflectionHelper reports dynamic code is allowed; CreateMemberWrapper uses it to
	/// choose MemberAccessor2 over MemberInfoValueProvider.
	/// </summary>
	public bool HasSpecialSettings()
	{
		return ReflectionHelper.IsDynamicCodeAllowed();
	}

	public BindingFlags GetMemberBindingFlags()
	{
		return memberBindingFlags;
	}

	public void SetMemberBindingFlags(BindingFlags value)
	{
		memberBindingFlags = value;
	}

	public bool GetConstructorsNeedNames()
	{
		return constructorsNeedNames;
	}

	public void SetConstructorsNeedNames(bool value)
	{
		constructorsNeedNames = value;
	}

	public bool GetMembersSerializable()
	{
		return membersSerializable;
	}

	public void SetMembersSerializable(bool value)
	{
		membersSerializable = value;
	}

	public bool GetAllowNullValues()
	{
		return allowNullValues;
	}

	public void SetAllowNullValues(bool value)
	{
		allowNullValues = value;
	}

	public bool GetPreserveReferences()
	{
		return preserveReferences;
	}

	public void SetPreserveReferences(bool value)
	{
		preserveReferences = value;
	}

	public bool GetSkipDefaults()
	{
		return skipDefaults;
	}

	public void SetSkipDefaults(bool value)
	{
		skipDefaults = value;
	}

	public StringFilterBase NamingStrategy
	{
		get
		{
			return namingStrategy;
		}
		set
		{
			namingStrategy = value;
		}
	}

	/// <summary>
	/// The type first goes to ArgumentCheck; the lookup then goes through contractCache, so a
	/// type's metadata is built by CreateContract rather than here.
	/// </summary>
	public virtual TypeMetadata Resolve(Type type)
	{
		ArgumentCheck.NotNull(type, StringTable.DecodeString(2109665649));
		return contractCache.Get(type);
	}

	/// <summary>
	/// Indexers are never plain, and neither is a field or property whose type has the marker
	/// attribute; any other member kind, such as a method, counts as plain.
	/// </summary>
	private static bool IsPlainMember(MemberInfo member)
	{
		if (!(member is PropertyInfo property))
		{
			if (member is FieldInfo field)
			{
				return !NullableHelper.HasMarkerAttribute(field.FieldType);
			}
			return true;
		}
		if (NullableHelper.IsIndexer(property))
		{
			return false;
		}
		return !NullableHelper.HasMarkerAttribute(property.PropertyType);
	}

	/// <summary>
	/// Has the shape of a serialization callback but always throws, naming the target's runtime
	/// type in the message.
	/// </summary>
	private static void ThrowUnsupportedCallback(object target, StreamingContext context)
	{
		throw new JsonSerializationException(KeyComparisons.Format(StringTable.DecodeString(2109223803), (IFormatProvider)CultureInfo.InvariantCulture, (object)target.GetType()));
	}

	/// <summary>
	/// Returns the constructor only when the type has exactly one public instance constructor, it
	/// takes at least one parameter, and every parameter matches a member property by name and
	/// exact type whose IsCompressed is false; e.g. a single (string name) constructor with a
	/// matching string property passes, while two constructors, a parameterless one, or an int
	/// parameter against a long property give null.
	/// </summary>
	private ConstructorInfo FindSingleParameterizedConstructor(Type type, JsonPropertyCollection memberProperties)
	{
		using (System.Collections.Generic.IEnumerator<ConstructorInfo> enumerator = ((System.Collections.Generic.IEnumerable<ConstructorInfo>)type.GetConstructors()).GetEnumerator())
		{
			if (enumerator.MoveNext())
			{
				ConstructorInfo current = enumerator.Current;
				if (!enumerator.MoveNext())
				{
					ParameterInfo[] array = current.GetParameters();
					if (array.Length != 0)
					{
						ParameterInfo[] array2 = array;
						foreach (ParameterInfo parameter in array2)
						{
							ConfigurationState val = FindPropertyOfType(memberProperties, parameter.Name, parameter.ParameterType);
							if (val == null || val.IsCompressed)
							{
								return null;
							}
						}
						return current;
					}
				}
			}
		}
		return null;
	}

	private ConstructorInfo GetSinglePublicConstructor(Type type)
	{
		// Counts parameterized and parameterless constructors alike; zero or several give null.
		ConstructorInfo[] constructors = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public);
		if (constructors.Length == 1)
		{
			return constructors[0];
		}
		return null;
	}

	/// <summary>
	/// Builds one parameter property per named parameter, in declaration order, into a collection
	/// for the declaring type; the matching member property may be null, leaving the parameter's
	/// own attributes to describe it, and null results are skipped.
	/// </summary>
	protected virtual System.Collections.Generic.IList<ConfigurationState> CreateConstructorParameters(ConstructorInfo constructor, JsonPropertyCollection memberProperties)
	{
		ParameterInfo[] parameters = constructor.GetParameters();
		JsonPropertyCollection val = new JsonPropertyCollection(constructor.DeclaringType);
		ParameterInfo[] array = parameters;
		foreach (ParameterInfo parameterInfo in array)
		{
			if (parameterInfo.Name != null)
			{
				ConfigurationState val2 = FindPropertyOfType(memberProperties, parameterInfo.Name, parameterInfo.ParameterType);
				if (val2 != null || parameterInfo.Name != null)
				{
					ConfigurationState val3 = CreateParameterProperty(val2, parameterInfo);
					if (val3 != null)
					{
						val.AddWithTypeCheck(val3);
					}
				}
			}
		}
		return val;
	}

	/// <summary>
	/// A name match is not enough: the member's CachedType must be the same Type object, so an int
	/// parameter never pairs with a long or int? member.
	/// </summary>
	private ConfigurationState FindPropertyOfType(JsonPropertyCollection properties, string name, Type type)
	{
		if (name == null)
		{
			return null;
		}
		ConfigurationState val = properties.FindByName(name);
		if (val == null || (object)val.CachedType != type)
		{
			return null;
		}
		return val;
	}

	/// <summary>
	/// Parameter attributes win and the matching member only fills gaps; the result is always
	/// marked IsHidden false and IsCompressed true.
	/// </summary>
	protected virtual ConfigurationState CreateParameterProperty(ConfigurationState matchingMemberProperty, ParameterInfo parameterInfo)
	{
		ConfigurationState val = new ConfigurationState();
		val.CachedType = parameterInfo.ParameterType;
		val.EncoderOptions = new MemberAttributeProvider(parameterInfo);
		ApplyMemberAttributes(val, parameterInfo, parameterInfo.Name, parameterInfo.Member.DeclaringType, ConfigSource.OptOut, out var _);
		val.IsHidden = false;
		val.IsCompressed = true;
		if (matchingMemberProperty != null)
		{
			// Keeps a SourcePath that attributes changed away from the parameter name; if it still
			// equals the parameter name, e.g. "id", the member's SourcePath is used instead.
			val.SourcePath = val.SourcePath != parameterInfo.Name ? val.SourcePath : matchingMemberProperty.SourcePath;
			val.FormatInfo = val.FormatInfo ?? matchingMemberProperty.FormatInfo;
			// Tests HasCachedValue rather than null, so the parameter's own cached value is never
			// overwritten and only a member value actually present is copied.
			if (!val.HasCachedValue && matchingMemberProperty.HasCachedValue)
			{
				val.CachedValue = matchingMemberProperty.CachedValue;
			}
			val.AnchorBox = val.AnchorBox ?? matchingMemberProperty.AnchorBox;
			val.OptionalFlag = val.OptionalFlag ?? matchingMemberProperty.OptionalFlag;
			val.Mode = val.Mode ?? matchingMemberProperty.Mode;
			val.Kind = val.Kind ?? matchingMemberProperty.Kind;
			val.Scope = val.Scope ?? matchingMemberProperty.Scope;
			val.Layout = val.Layout ?? matchingMemberProperty.Layout;
			val.Level = val.Level ?? matchingMemberProperty.Level;
		}
		return val;
	}

	protected virtual JsonConverterBase ResolveContractConverter(Type type)
	{
		return ReflectionHelper.GetConverter(type);
	}

	private void ResolveCallbackMethods(TypeMetadata contract, Type type)
	{
		// Each list comes back null when the hierarchy has no callback of that kind, so only found
		// kinds are appended; error callbacks go to the context-callback list.
		GetCallbackMethods(type, out var onSerializing, out var onSerialized, out var onDeserializing, out var onDeserialized, out var onError);
		if (onSerializing != null)
		{
			CollectionHelper.AddRange<SerializationCallback>(contract.GetOnSerializing(), onSerializing);
		}
		if (onSerialized != null)
		{
			CollectionHelper.AddRange<SerializationCallback>(contract.GetOnSerialized(), onSerialized);
		}
		if (onDeserializing != null)
		{
			CollectionHelper.AddRange<SerializationCallback>(contract.GetOnDeserializing(), onDeserializing);
		}
		if (onDeserialized != null)
		{
			CollectionHelper.AddRange<SerializationCallback>(contract.GetOnDeserialized(), onDeserialized);
		}
		if (onError != null)
		{
			CollectionHelper.AddRange<SerializationCallbackWithContext>(contract.GetContextCallbacks(), onError);
		}
	}

	private void GetCallbackMethods(Type type, out System.Collections.Generic.List<SerializationCallback> onSerializing, out System.Collections.Generic.List<SerializationCallback> onSerialized, out System.Collections.Generic.List<SerializationCallback> onDeserializing, out System.Collections.Generic.List<SerializationCallback> onDeserialized, out System.Collections.Generic.List<SerializationCallbackWithContext> onError)
	{
		onSerializing = null;
		onSerialized = null;
		onDeserializing = null;
		onDeserialized = null;
		onError = null;
		// The hierarchy is base-first, so within each list base-class callbacks precede derived
		// ones.
		foreach (Type item in GetClassHierarchy(type))
		{
			// Reset per type, so each class in the hierarchy may declare one method of each kind;
			// a second one in the same class throws.
			MethodInfo currentOnSerializing = null;
			MethodInfo currentOnSerialized = null;
			MethodInfo currentOnDeserializing = null;
			MethodInfo currentOnDeserialized = null;
			MethodInfo currentOnError = null;
			// For excluded generic types only the OnSerializing and OnDeserialized lookups are
			// skipped; OnSerialized and OnDeserializing are still collected.
			bool flag = SkipsSerializingCallbacks(item);
			bool flag2 = SkipsDeserializedCallbacks(item);
			foreach (MethodInfo methodInfo in item.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				// Methods with open generic parameters cannot be invoked, so they are never
				// callbacks.
				if (methodInfo.ContainsGenericParameters)
				{
					continue;
				}
				// Reset per method: IsValidCallback records the first attribute found here, and a
				// second callback attribute on the same method throws.
				Type val = null;
				ParameterInfo[] parameters = methodInfo.GetParameters();
				if (!flag && IsValidCallback(methodInfo, parameters, typeof(OnSerializingAttribute), currentOnSerializing, ref val))
				{
					if (onSerializing == null)
					{
						onSerializing = new System.Collections.Generic.List<SerializationCallback>();
					}
					onSerializing.Add(TypeMetadata.CreateCallback(methodInfo));
					currentOnSerializing = methodInfo;
				}
				if (IsValidCallback(methodInfo, parameters, typeof(OnSerializedAttribute), currentOnSerialized, ref val))
				{
					if (onSerialized == null)
					{
						onSerialized = new System.Collections.Generic.List<SerializationCallback>();
					}
					onSerialized.Add(TypeMetadata.CreateCallback(methodInfo));
					currentOnSerialized = methodInfo;
				}
				if (IsValidCallback(methodInfo, parameters, typeof(OnDeserializingAttribute), currentOnDeserializing, ref val))
				{
					if (onDeserializing == null)
					{
						onDeserializing = new System.Collections.Generic.List<SerializationCallback>();
					}
					onDeserializing.Add(TypeMetadata.CreateCallback(methodInfo));
					currentOnDeserializing = methodInfo;
				}
				if (!flag2 && IsValidCallback(methodInfo, parameters, typeof(OnDeserializedAttribute), currentOnDeserialized, ref val))
				{
					if (onDeserialized == null)
					{
						onDeserialized = new System.Collections.Generic.List<SerializationCallback>();
					}
					onDeserialized.Add(TypeMetadata.CreateCallback(methodInfo));
					currentOnDeserialized = methodInfo;
				}
				if (!IsValidCallback(methodInfo, parameters, typeof(OnErrorCallbackAttribute), currentOnError, ref val))
				{
					continue;
				}
				if (onError == null)
				{
					onError = new System.Collections.Generic.List<SerializationCallbackWithContext>();
				}
				onError.Add(TypeMetadata.CreateContextCallback(methodInfo));
				currentOnError = methodInfo;
			}
		}
	}

	/// <summary>
	/// Only generic types are checked, by comparing their generic definition's full name with five
	/// names from the string table; a non-generic type is never excluded.
	/// </summary>
	private static bool IsExcludedGenericType(Type type)
	{
		if (TypeReflectionExtensions.IsGenericType(type))
		{
			string fullName = type.GetGenericTypeDefinition().FullName;
			if (fullName == StringTable.DecodeString(2109223623) || fullName == StringTable.DecodeString(2109223449) || fullName == StringTable.DecodeString(2109223507) || fullName == StringTable.DecodeString(2109223527) || fullName == StringTable.DecodeString(2109223330))
			{
				return true;
			}
		}
		return false;
	}

	private static bool SkipsDeserializedCallbacks(Type type)
	{
		return IsExcludedGenericType(type);
	}

	private static bool SkipsSerializingCallbacks(Type type)
	{
		return IsExcludedGenericType(type);
	}

	private System.Collections.Generic.List<Type> GetClassHierarchy(Type type)
	{
		System.Collections.Generic.List<Type> list = new System.Collections.Generic.List<Type>();
		// Stops before object or at a null base; e.g. C : B : A gives [A, B, C] after the reverse.
		for (Type current = type; current != null && current != typeof(object); current = TypeReflectionExtensions.BaseTypeOf(current))
		{
			list.Add(current);
		}
		list.Reverse();
		return list;
	}

	protected virtual CollectionSerializationInfo CreateCollectionInfo(Type type)
	{
		CollectionSerializationInfo val = new CollectionSerializationInfo(type);
		InitializeContract(val);
		// When no collection constructor is found, the info keeps its defaults and no
		// CollectionInvoker is set.
		ConstructorInfo val2 = FindCollectionConstructor(val.ActualType);
		if (val2 != null)
		{
			ParameterInfo[] parameters = val2.GetParameters();
			// With a known item type, e.g. int, the constructor's parameter must be assignable to
			// IEnumerable<int>, such as List<int>; without one, to IEnumerable.
			Type enumerableType = val.ItemType != null ? typeof(System.Collections.Generic.IEnumerable<>).MakeGenericType(val.ItemType) : typeof(System.Collections.IEnumerable);
			if (parameters.Length == 0)
			{
				val.ForceCollection = false;
			}
			else
			{
				// Anything but a parameterless constructor or a single enumerable parameter, e.g.
				// (int capacity), throws JsonException.
				if (parameters.Length != 1 || !enumerableType.IsAssignableFrom(parameters[0].ParameterType))
				{
					throw new JsonException(KeyComparisons.Format(StringTable.DecodeString(2109223422), (IFormatProvider)CultureInfo.InvariantCulture, (object)val.GetOriginalType(), (object)enumerableType));
				}
				val.ForceCollection = true;
			}
			val.CollectionInvoker = ReflectionHelper.GetDelegateFactory().CreateConstructor(val2);
		}
		return val;
	}

	/// <summary>
	/// Like CreateFixedLengthWrapper and CreateTypedEntryList, only constructs the contract and
	/// runs InitializeContract.
	/// </summary>
	protected virtual MemberMapper CreateMemberMapper(Type type)
	{
		MemberMapper val = new MemberMapper(type);
		InitializeContract(val);
		return val;
	}

	protected virtual FixedLengthWrapper CreateFixedLengthWrapper(Type type)
	{
		FixedLengthWrapper val = new FixedLengthWrapper(type);
		InitializeContract(val);
		return val;
	}

	protected virtual TypedValueWrapper CreateTypedValueWrapper(Type type)
	{
		TypedValueWrapper val = new TypedValueWrapper(type);
		InitializeContract(val);
		// Only complex types look for a (SerializationInfo, StreamingContext) constructor, public
		// or not; if one exists its factory delegate is kept in Tag, otherwise Tag is left unset.
		if (val.IsComplex)
		{
			ConstructorInfo constructor = val.ActualType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, (Binder)null, new Type[2]
			{
				typeof(SerializationInfo),
				typeof(StreamingContext)
			}, (ParameterModifier[])null);
			if (constructor != null)
			{
				VariadicCallback<object> val2 = ReflectionHelper.GetDelegateFactory().CreateConstructor(constructor);
				val.Tag = val2;
			}
		}
		return val;
	}

	protected virtual TypedEntryList CreateTypedEntryList(Type type)
	{
		TypedEntryList val = new TypedEntryList(type);
		InitializeContract(val);
		return val;
	}

	/// <summary>
	/// Any descriptor other than Empty or Object counts, so the result depends on NumericHelper's
	/// mapping.
	/// </summary>
	internal static bool IsNonObjectKind(Type type)
	{
		TypeDescriptor val = NumericHelper.GetTypeCode(type);
		TypeDescriptor val2 = val;
		if (val2 == TypeDescriptor.Empty || val2 == TypeDescriptor.Object)
		{
			return false;
		}
		return true;
	}

	internal static bool IsConvertibleType(Type type)
	{
		// Nullable wrappers qualify through their underlying type, e.g. int? via int, but any type
		// assignable to EnumerationItem is excluded even if convertible.
		if ((typeof(IConvertible).IsAssignableFrom(type) || (NullableHelper.IsNullableType(type) && typeof(IConvertible).IsAssignableFrom(Nullable.GetUnderlyingType(type)))) && !typeof(EnumerationItem).IsAssignableFrom(type))
		{
			return true;
		}
		return false;
	}

	internal static bool HasTypeConverter(Type type)
	{
		if (ReflectionHelper.TryGetTypeConverter(type, out var _))
		{
			return true;
		}
		// Type itself and its runtime subclasses count even without a registered converter.
		if (type == typeof(Type) || type.IsSubclassOf(typeof(Type)))
		{
			return true;
		}
		return false;
	}

	private static bool IsValidCallback(MethodInfo method, ParameterInfo[] parameters, Type attributeType, MethodInfo currentCallback, ref Type prevAttributeType)
	{
		// Checked without inheritance, so an attribute on a base declaration does not carry over.
		if (!method.IsDefined(attributeType, false))
		{
			return false;
		}
		// The remaining checks throw rather than return false, in this order: duplicate kind in
		// the same class, a method already carrying another callback attribute, virtual, non-void,
		// then wrong parameters.
		if (currentCallback != null)
		{
			throw new JsonException(KeyComparisons.Format(StringTable.DecodeString(2109223263), (IFormatProvider)CultureInfo.InvariantCulture, (object)method, (object)currentCallback, (object)GetTypeDisplayName(method.DeclaringType), (object)attributeType));
		}
		if (prevAttributeType != null)
		{
			throw new JsonException(KeyComparisons.Format(StringTable.DecodeString(2109223047), (IFormatProvider)CultureInfo.InvariantCulture, (object)prevAttributeType, (object)attributeType, (object)GetTypeDisplayName(method.DeclaringType), (object)method));
		}
		if (method.IsVirtual)
		{
			throw new JsonException(KeyComparisons.Format(StringTable.DecodeString(2109223152), (IFormatProvider)CultureInfo.InvariantCulture, (object)method, (object)GetTypeDisplayName(method.DeclaringType), (object)attributeType));
		}
		if (method.ReturnType != typeof(void))
		{
			throw new JsonException(KeyComparisons.Format(StringTable.DecodeString(2109222944), (IFormatProvider)CultureInfo.InvariantCulture, (object)GetTypeDisplayName(method.DeclaringType), (object)method));
		}
		if (attributeType == typeof(OnErrorCallbackAttribute))
		{
			// Error callbacks need exactly (StreamingContext, OperationResult); every other kind
			// needs exactly one StreamingContext parameter.
			if (parameters == null || parameters.Length != 2 || parameters[0].ParameterType != typeof(StreamingContext) || parameters[1].ParameterType != typeof(OperationResult))
			{
				throw new JsonException(KeyComparisons.Format(StringTable.DecodeString(2109223015), (IFormatProvider)CultureInfo.InvariantCulture, (object)GetTypeDisplayName(method.DeclaringType), (object)method, (object)typeof(StreamingContext), (object)typeof(OperationResult)));
			}
		}
		else if (parameters == null || parameters.Length != 1 || parameters[0].ParameterType != typeof(StreamingContext))
		{
			throw new JsonException(KeyComparisons.Format(StringTable.DecodeString(2109224908), (IFormatProvider)CultureInfo.InvariantCulture, (object)GetTypeDisplayName(method.DeclaringType), (object)method, (object)typeof(StreamingContext)));
		}
		// Recorded so a second callback attribute on this method is rejected by the earlier
		// prevAttributeType check.
		prevAttributeType = attributeType;
		return true;
	}

	internal static string GetTypeDisplayName(Type type)
	{
		// FullName is null for constructed types that still contain generic parameters, so those
		// get a string built from namespace and name instead.
		if (TypeReflectionExtensions.IsGenericTypeDefinition(type) || !TypeReflectionExtensions.HasGenericParameters(type))
		{
			return type.FullName;
		}
		return KeyComparisons.Format(StringTable.DecodeString(2109715938), (IFormatProvider)CultureInfo.InvariantCulture, (object)type.Namespace, (object)type.Name);
	}

	internal virtual StringPool GetContractCache()
	{
		return stringPool;
	}

	protected virtual IKeyValueStore CreateMemberWrapper(MemberInfo member)
	{
		if (HasSpecialSettings())
		{
			return new MemberAccessor2(member);
		}
		return new MemberInfoValueProvider(member);
	}

	protected virtual ConfigurationState CreateMemberProperty(MemberInfo member, ConfigSource source)
	{
		ConfigurationState val = new ConfigurationState();
		val.CachedType = NullableHelper.GetMemberType(member);
		val.SourceType = member.DeclaringType;
		val.TagFilter = CreateMemberWrapper(member);
		val.EncoderOptions = new MemberAttributeProvider(member);
		// Runs after the wrappers are set and before the readable/writable tests, which depend on
		// its allowNonPublicAccess output and on IsVisible.
		ApplyMemberAttributes(val, member, member.Name, member.DeclaringType, source, out var allowNonPublicAccess);
		if (source != ConfigSource.Fields)
		{
			val.IsHidden = NullableHelper.IsReadableMember(member, allowNonPublicAccess);
			val.IsCompressed = NullableHelper.IsWritableMember(member, allowNonPublicAccess, val.IsVisible);
		}
		else
		{
			// Members from ConfigSource.Fields are always both readable and writable.
			val.IsHidden = true;
			val.IsCompressed = true;
		}
		if (!GetSkipDefaults())
		{
			val.ItemFilter = CreateItemFilter(member);
		}
		if (!GetPreserveReferences())
		{
			AttachSpecifiedAccessors(val, member, allowNonPublicAccess);
		}
		return val;
	}

	/// <summary>
	/// With no NamingStrategy all three naming methods return the name unchanged;
	/// ApplyExtensionNaming's fallback also lands here.
	/// </summary>
	protected virtual string ApplyNamingStrategy(string name)
	{
		if (NamingStrategy != null)
		{
			return NamingStrategy.ApplyWithFlag(name, false);
		}
		return name;
	}

	protected virtual string ApplyNamingStrategyStrict(string name)
	{
		if (NamingStrategy != null)
		{
			return NamingStrategy.ApplyPrefix(name);
		}
		return name;
	}

	protected virtual string ApplyExtensionNaming(string name)
	{
		if (NamingStrategy != null)
		{
			return NamingStrategy.ApplyCase(name);
		}
		return ApplyNamingStrategy(name);
	}

	/// <summary>
	/// Public entry point; same result as ApplyNamingStrategy, including any override of it.
	/// </summary>
	public string ResolveName(string name)
	{
		return ApplyNamingStrategy(name);
	}
}
