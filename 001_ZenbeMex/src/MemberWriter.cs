/*
 * Holds the serialization settings for one member of a declaring type: accessors, name, order,
 * nullability, ignore, number and object-creation settings, and converters. Public setters go
 * through VerifyMutable, which defers to the owning DelegateFactories once AttachToTypeInfo has
 * set it. Configure resolves the property's type info and derives the effective values in a fixed
 * order before caching the UTF-8 name and marking the writer configured. Subclasses supply the
 * typed accessors and the read and write paths through the abstract members.
 */
using System;
using System.Reflection;

internal abstract class MemberWriter
{
	private protected abstract void SetGetterCore(Delegate getter);

	private protected abstract void SetSetterCore(Delegate setter);

	private protected abstract void SetShouldSerializeCore(Delegate predicate);

	private protected abstract void OnIgnoreConditionSet(czc? condition);

	private protected abstract void ApplyTypeInfo(DelegateFactories typeInfo);

	[ResourceKey("JSON serialization and deserialization might require types that cannot be statically analyzed. Use the overload that takes a JsonTypeInfo or JsonSerializerContext, or make sure all of the required types are preserved.")]
	[LookupName("JSON serialization and deserialization might require types that cannot be statically analyzed and might need runtime code generation. Use System.Text.Json source generation for native AOT applications.")]
	internal abstract void InitializeFromMember(MemberInfo member, bool isNonPublic);

	internal abstract void Initialize(PropertyBag5 values);

	internal abstract bool WriteValue(object obj, ref SerializationState state, JsonWriter2 writer);

	internal abstract bool WriteExtensionData(object obj, ref SerializationState state, JsonWriter2 writer);

	internal abstract object GetValue(object obj);

	internal abstract bool ReadAndSetValue(object obj, [CollectionBuilder] ref WriterState state, ref ValueReader reader);

	internal abstract bool TryReadValue([CollectionBuilder] ref WriterState state, ref ValueReader reader, out object value);

	internal abstract bool CanBeNull();

	internal abstract object DefaultValue { get; }

	internal MemberWriter(Type declaringType, Type propertyType, DelegateFactories typeInfo, SerializationContext context)
	{
		this.declaringType = declaringType;
		this.propertyType = propertyType;
		this.TypeInfo = typeInfo;
		this.context = context;
		// Both nullability flags start from CanBeNull(), an abstract call made while this
		// constructor runs; SetGetNullable and SetSetNullable can change them later.
		this.isGetNullable = this.isSetNullable = this.CanBeNull();
	}

	/// <summary>
	/// Builds the shared Default writer: an mdq&lt;object&gt; for type object, named with the empty
	/// string.
	/// </summary>
	internal static MemberWriter CreateDefault()
	{
		mdq<object> writer = new mdq<object>(typeof(object), null, null);
		writer.SetName(string.Empty);
		return writer;
	}

	internal DelegateFactories TypeInfo
	{
		get
		{
			return this.typeInfo;
		}
		private set
		{
			this.typeInfo = value;
		}
	}

	internal ValueConverter2 GetConverter()
	{
		return this.converter;
	}

	public ValueConverter2 CustomConverter
	{
		get
		{
			return this.customConverter;
		}
		set
		{
			this.VerifyMutable();
			this.customConverter = value;
		}
	}

	public Func<object, object> Getter
	{
		get
		{
			return this.getter;
		}
		set
		{
			this.VerifyMutable();
			this.SetGetterCore(value);
		}
	}

	public Action<object, object> Setter
	{
		get
		{
			return this.setter;
		}
		set
		{
			this.VerifyMutable();
			this.SetSetterCore(value);
			// Records that the setter was assigned through this property, which
			// DetermineIgnoreCondition and DetermineCapabilities check.
			this.setterAssigned = true;
		}
	}

	public Func<object, object, bool> ShouldSerialize
	{
		get
		{
			return this.shouldSerialize;
		}
		set
		{
			this.VerifyMutable();
			this.SetShouldSerializeCore(value);
			this.shouldSerializeAssigned = true;
			// An explicit predicate turns off default-value skipping, and DetermineIgnoreCondition
			// only turns skipping on while ShouldSerialize is null.
			this.SetIgnoreDefaultValuesOnWrite(false);
		}
	}

	internal czc? GetIgnoreCondition()
	{
		return this.ignoreCondition;
	}

	internal void SetIgnoreCondition(czc? condition)
	{
		this.OnIgnoreConditionSet(condition);
		// The subclass hook sees the new condition before the field changes. A non-null value
		// makes DetermineIgnoreCondition leave the ignore flags alone and makes
		// DetermineCapabilities skip its read-only rules.
		this.ignoreCondition = condition;
	}

	public ICustomAttributeProvider AttributeProvider
	{
		get
		{
			Func<ICustomAttributeProvider> factory = global::System.Threading.Volatile.Read<Func<ICustomAttributeProvider>>(ref this.attributeProviderFactory);
			ICustomAttributeProvider provider = this.attributeProvider;
			// The first read that finds no provider runs the factory, stores its result and clears
			// the factory, so later reads return that result even when it is null.
			if (provider == null && factory != null)
			{
				this.attributeProvider = (provider = factory());
				global::System.Threading.Volatile.Write<Func<ICustomAttributeProvider>>(ref this.attributeProviderFactory, null);
			}
			return provider;
		}
		set
		{
			this.VerifyMutable();
			this.attributeProvider = value;
			global::System.Threading.Volatile.Write<Func<ICustomAttributeProvider>>(ref this.attributeProviderFactory, null);
		}
	}

	public bc? GetObjectCreationHandling()
	{
		return this.objectCreationHandling;
	}

	public void SetObjectCreationHandling(bc? handling)
	{
		this.VerifyMutable();
		// Null clears the member-level setting, which DetermineCreationHandling then takes from
		// the type or the context; a non-null value must pass ByteChecker.bsje.
		if (handling != null && !ByteChecker.bsje(handling.Value))
		{
			throw new ArgumentOutOfRangeException("value");
		}
		this.objectCreationHandling = handling;
	}

	internal bc GetEffectiveObjectCreationHandling()
	{
		return this.effectiveObjectCreationHandling;
	}

	private void SetEffectiveObjectCreationHandling(bc handling)
	{
		this.effectiveObjectCreationHandling = handling;
	}

	internal string MemberName
	{
		get
		{
			return this.memberName;
		}
		set
		{
			this.memberName = value;
		}
	}

	internal MemberTypes GetMemberType()
	{
		return this.memberType;
	}

	internal void SetMemberType(MemberTypes value)
	{
		this.memberType = value;
	}

	internal bool IsVirtual()
	{
		return this.isVirtual;
	}

	internal void SetVirtual(bool value)
	{
		this.isVirtual = value;
	}

	public bool IsGetNullable()
	{
		return this.isGetNullable;
	}

	public void SetGetNullable(bool value)
	{
		this.VerifyMutable();
		// Asking for nullability on a member whose CanBeNull() is false is reported through
		// ErrorReporter3.epje.
		if (value && !this.CanBeNull())
		{
			ErrorReporter3.epje(this);
		}
		this.isGetNullable = value;
	}

	public bool IsSetNullable()
	{
		return this.isSetNullable;
	}

	public void SetSetNullable(bool value)
	{
		this.VerifyMutable();
		if (value && !this.CanBeNull())
		{
			ErrorReporter3.epje(this);
		}
		this.isSetNullable = value;
	}

	public bool IsExtensionData()
	{
		return this.isExtensionData;
	}

	public void SetExtensionData(bool value)
	{
		this.VerifyMutable();
		// Extension data is accepted only when DelegateFactories.elak accepts the property type;
		// otherwise ErrorReporter3.epjc is called.
		if (value && !DelegateFactories.elak(this.GetPropertyType()))
		{
			ErrorReporter3.epjc(this);
		}
		this.isExtensionData = value;
	}

	public bool IsRequired()
	{
		return this.isRequired;
	}

	public void SetRequired(bool value)
	{
		this.VerifyMutable();
		this.isRequired = value;
	}

	public ParameterDescriptor AssociatedParameter
	{
		get
		{
			return this.associatedParameter;
		}
		internal set
		{
			this.associatedParameter = value;
		}
	}

	public Type GetDeclaringType()
	{
		return this.declaringType;
	}

	public Type GetPropertyType()
	{
		return this.propertyType;
	}

	private protected void VerifyMutable()
	{
		DelegateFactories owner = this.TypeInfo;
		if (owner == null)
		{
			return;
		}
		owner.elcc();
	}

	internal bool IsConfigured()
	{
		return this.isConfigured;
	}

	private void SetConfigured(bool value)
	{
		this.isConfigured = value;
	}

	internal void Configure()
	{
		// An ignored member gets neither capability and skips type resolution and every Determine
		// step, so its CanDeserializeOrPopulate keeps its current value.
		if (this.IsIgnored())
		{
			this.SetCanSerialize(false);
			this.SetCanDeserialize(false);
		}
		else
		{
			if (this.propertyTypeInfo == null)
			{
				this.propertyTypeInfo = this.GetContext().awrh(this.GetPropertyType(), true, new bool?(true), false, false);
			}
			this.propertyTypeInfo.elcg();
			// Order matters here: DetermineCapabilities reads the effective creation handling set
			// just before it, and the number and creation steps read the converter and type info
			// only after ApplyTypeInfo has run.
			this.ApplyTypeInfo(this.propertyTypeInfo);
			this.DetermineNumberHandlingForMember();
			this.DetermineCreationHandling();
			this.DetermineCapabilities();
			this.DetermineIgnoreCondition();
		}
		// Type-level writers take their number handling from the owning type, while member writers
		// cache their UTF-8 and escaped names instead.
		if (this.IsForTypeInfo())
		{
			this.DetermineNumberHandlingForTypeInfo();
		}
		else
		{
			this.CacheNameBytes();
		}
		if (this.IsRequired())
		{
			if (!this.CanDeserialize())
			{
				bool? isPlain = this.AssociatedParameter?.IsPlain();
				// A required member that cannot be deserialized is reported unless its associated
				// parameter reports IsPlain and the context's awsr() is true; a missing parameter
				// counts as not plain.
				if (!isPlain.GetValueOrDefault() || !this.GetContext().awsr())
				{
					ErrorReporter3.epiy(this);
				}
			}
			if (this.IsExtensionData())
			{
				ErrorReporter3.epiz(this);
			}
		}
		this.SetConfigured(true);
	}

	private void CacheNameBytes()
	{
		// The name must be set before Configure, because Encoding.GetBytes throws on null; "id",
		// for example, becomes the two bytes 0x69 0x64.
		this.SetNameBytes(System.Text.Encoding.UTF8.GetBytes(this.GetName()));
		this.SetEscapedName(DictionaryHelper.dlua(this.GetNameBytes(), this.GetContext().fjtk));
	}

	private void DetermineIgnoreCondition()
	{
		// An explicit ignore condition wins, and the flags below are derived only when none was
		// set.
		if (this.ignoreCondition != null)
		{
			return;
		}
		if (this.GetContext().awrw())
		{
			if (this.CanBeNull())
			{
				// Null tokens are skipped on read only when the setter was not assigned explicitly
				// and the member is not required.
				this.SetIgnoreNullTokensOnRead(!this.setterAssigned && !this.IsRequired());
				this.SetIgnoreDefaultValuesOnWrite(this.ShouldSerialize == null);
				return;
			}
		}
		else if (this.GetContext().awrx() == czc.EmitDefaultValue)
		{
			if (this.CanBeNull())
			{
				this.SetIgnoreDefaultValuesOnWrite(this.ShouldSerialize == null);
				return;
			}
		}
		else if (this.GetContext().awrx() == czc.EmitDefaultValueIgnoringCondition)
		{
			this.SetIgnoreDefaultValuesOnWrite(this.ShouldSerialize == null);
		}
	}

	private void DetermineCapabilities()
	{
		this.SetCanSerialize(this.HasGetter());
		this.SetCanDeserialize(this.HasSetter());
		// Member type 0 or an explicit ignore condition skips the read-only adjustments below.
		if (this.GetMemberType() == 0 || this.ignoreCondition != null)
		{
			this.SetCanDeserializeOrPopulate(this.CanDeserialize() || this.GetEffectiveObjectCreationHandling() == bc.Disallow);
			return;
		}
		// If either bit of mask 24 is set in the converter mode, a setter-only member loses
		// deserialization unless its setter was assigned explicitly. Otherwise a getter-only
		// member loses serialization when read-only members are ignored and no ShouldSerialize was
		// assigned. For example, a getter-only property with awsa() true and no mask-24 bits ends
		// with CanSerialize false and CanDeserialize false.
		if (((int)this.GetConverter().GetMode() & 24) != 0)
		{
			if (this.Getter == null && this.Setter != null && !this.setterAssigned)
			{
				this.SetCanDeserialize(false);
			}
		}
		else if (this.Getter != null && this.Setter == null && this.IgnoreReadOnlyMember() && !this.shouldSerializeAssigned)
		{
			this.SetCanSerialize(false);
		}
		// An effective bc.Disallow is what lets TryGetPopulateTarget reuse the getter's value, so
		// it sets this flag even when there is no setter.
		this.SetCanDeserializeOrPopulate(this.CanDeserialize() || this.GetEffectiveObjectCreationHandling() == bc.Disallow);
	}

	private void DetermineNumberHandlingForTypeInfo()
	{
		SchemaContext? handling = this.TypeInfo.elbv();
		// A non-zero type-level handling is reported when the converter is not cacheable, whether
		// or not the type is numeric.
		if (handling != null && handling.Value != 0 && !this.GetConverter().IsCacheable())
		{
			ErrorReporter3.epjb(this);
		}
		if (this.IsNumericType())
		{
			this.SetEffectiveNumberHandling(handling);
			if (this.GetEffectiveNumberHandling() == null && this.GetContext().awry() != 0)
			{
				this.SetEffectiveNumberHandling(new SchemaContext?(this.GetContext().awry()));
			}
		}
	}

	private void DetermineNumberHandlingForMember()
	{
		if (this.IsNumericType())
		{
			// The member's own value comes first, then the owning type's, then the property
			// type's, then the context's if it is non-zero. For example, with all three null and a
			// context value X, the result is X.
			SchemaContext? handling = this.GetNumberHandling();
			if (handling == null)
			{
				handling = this.TypeInfo.elbv() ?? this.propertyTypeInfo.elbv();
			}
			if (handling == null && this.GetContext().awry() != 0)
			{
				handling = new SchemaContext?(this.GetContext().awry());
			}
			this.SetEffectiveNumberHandling(handling);
			return;
		}
		SchemaContext? numberHandling = this.GetNumberHandling();
		// Only numeric members accept number handling; a non-zero member-level value on any other
		// type is reported.
		if (numberHandling != null && numberHandling.Value != 0)
		{
			ErrorReporter3.epjb(this);
		}
	}

	private void DetermineCreationHandling()
	{
		// Stays Allow unless a rule below picks Disallow; an explicit setting other than Disallow
		// also ends as Allow.
		bc handling = bc.Allow;
		bc? configured = this.GetObjectCreationHandling();
		if (configured == null)
		{
			configured = this.TypeInfo.elbz();
			// With no member or type setting, the value is Allow when TypeInfo.elcl() is true and
			// the context's awrz() otherwise.
			bc inherited = configured ?? (this.TypeInfo.elcl() ? bc.Allow : this.GetContext().awrz());
			if (inherited == bc.Disallow && this.GetConverter().IsNullableType() && this.Getter != null
				&& (!this.GetPropertyType().IsValueType || this.Setter != null) && !this.TypeInfo.elcq())
			{
				// A getter-only reference member stays Allow when read-only members are ignored;
				// with a setter, or when read-only members are not ignored, it becomes Disallow.
				handling = (this.Setter != null || !this.IgnoreReadOnlyMember()) ? bc.Disallow : bc.Allow;
			}
		}
		else
		{
			configured = this.GetObjectCreationHandling();
			if (configured.GetValueOrDefault() == bc.Disallow)
			{
				// An explicit Disallow is checked against each requirement (nullable-type
				// converter, getter, setter for value types, the property type info's elcq(),
				// read-only handling), and each breach is reported separately.
				if (!this.GetConverter().IsNullableType())
				{
					ErrorReporter3.epis(this);
				}
				if (this.Getter == null)
				{
					ErrorReporter3.epit(this);
				}
				if (this.GetPropertyType().IsValueType && this.Setter == null)
				{
					ErrorReporter3.epiu(this);
				}
				if (this.GetPropertyTypeInfo().elcq())
				{
					ErrorReporter3.epiv(this);
				}
				if (this.Setter == null && this.IgnoreReadOnlyMember())
				{
					ErrorReporter3.epiw(this);
				}
				handling = bc.Disallow;
			}
		}
		// Disallow is also reported when TypeInfo.elcl() is true or the context's awrc is
		// non-zero.
		if (handling == bc.Disallow)
		{
			if (this.TypeInfo.elcl())
			{
				ErrorReporter3.epjl();
			}
			if (this.GetContext().awrc != 0)
			{
				ErrorReporter3.epjk();
			}
		}
		this.SetEffectiveObjectCreationHandling(handling);
	}

	private bool IsNumericType()
	{
		// A root converter always counts as numeric. Otherwise the element type (for a cacheable
		// converter with mask-24 mode bits) or the property type is unwrapped from Nullable<T> and
		// matched, so int? gives int and true, and string gives false.
		if (this.GetConverter().IsRoot())
		{
			return true;
		}
		Type type;
		if (this.GetConverter().IsCacheable() && ((int)this.GetConverter().GetMode() & 24) != 0)
		{
			type = this.GetConverter().GetItemType();
		}
		else
		{
			type = this.GetPropertyType();
		}
		Type underlyingType = Nullable.GetUnderlyingType(type) ?? type;
		return underlyingType == typeof(byte) || underlyingType == typeof(decimal) || underlyingType == typeof(double) || underlyingType == typeof(short) || underlyingType == typeof(int) || underlyingType == typeof(long) || underlyingType == typeof(sbyte) || underlyingType == typeof(float) || underlyingType == typeof(ushort) || underlyingType == typeof(uint) || underlyingType == typeof(ulong) || underlyingType == DelegateFactories.ekyn;
	}

	internal bool HasGetter()
	{
		return !(this.getter == null);
	}

	internal bool HasSetter()
	{
		return !(this.setter == null);
	}

	internal bool IgnoreNullTokensOnRead()
	{
		return this.ignoreNullTokensOnRead;
	}

	private protected void SetIgnoreNullTokensOnRead(bool value)
	{
		this.ignoreNullTokensOnRead = value;
	}

	internal bool IgnoreDefaultValuesOnWrite()
	{
		return this.ignoreDefaultValuesOnWrite;
	}

	private protected void SetIgnoreDefaultValuesOnWrite(bool value)
	{
		this.ignoreDefaultValuesOnWrite = value;
	}

	internal bool IgnoreReadOnlyMember()
	{
		MemberTypes memberTypes = this.GetMemberType();
		// Fields follow the context's awsb() and properties its awsa(); any other member type
		// never ignores read-only members.
		if (memberTypes != MemberTypes.Field)
		{
			if (memberTypes != MemberTypes.Property)
			{
				return false;
			}
			return this.GetContext().awsa();
		}
		else
		{
			return this.GetContext().awsb();
		}
	}

	internal bool IsForTypeInfo()
	{
		return this.isForTypeInfo;
	}

	internal void SetForTypeInfo(bool value)
	{
		this.isForTypeInfo = value;
	}

	public string GetName()
	{
		return this.name;
	}

	public void SetName(string value)
	{
		this.VerifyMutable();
		if (value == null)
		{
			ErrorReporter3.epis("value");
		}
		this.name = value;
	}

	internal byte[] GetNameBytes()
	{
		return this.nameBytes;
	}

	private void SetNameBytes(byte[] value)
	{
		this.nameBytes = value;
	}

	internal byte[] GetEscapedName()
	{
		return this.escapedName;
	}

	private void SetEscapedName(byte[] value)
	{
		this.escapedName = value;
	}

	public SerializationContext GetContext()
	{
		return this.context;
	}

	public int GetOrder()
	{
		return this.order;
	}

	public void SetOrder(int value)
	{
		this.VerifyMutable();
		this.order = value;
	}

	internal bool ReadExtensionDataValue([CollectionBuilder] ref WriterState state, ref ValueReader reader, out object value)
	{
		// When the property type info's elao() is DelegateFactories.ekyn, a null token yields null
		// without calling the DataNode converter.
		if (this.GetPropertyTypeInfo().elao() == DelegateFactories.ekyn && reader.amzv() == ValueKind.Null)
		{
			value = null;
			return true;
		}
		DataNode node;
		bool isPopulated;
		// A false result from the converter is passed on with value set to null.
		if (!((ConverterBase<DataNode>)this.GetContext().awrm(typeof(DataNode))).ReadInternal(ref reader, typeof(DataNode), this.GetContext(), ref state, out node, out isPopulated))
		{
			value = null;
			return false;
		}
		value = node;
		return true;
	}

	internal void AttachToTypeInfo(DelegateFactories owner)
	{
		// The first owner is kept and attaching to a different one is reported; after that the
		// writer is registered through TypeInfo.elan.
		if (this.TypeInfo == null)
		{
			this.TypeInfo = owner;
		}
		else if (this.TypeInfo != owner)
		{
			ErrorReporter3.epjf(this);
		}
		this.TypeInfo.elan(this);
	}

	internal bool TryGetPopulateTarget([CollectionBuilder] ref WriterState state)
	{
		// Only an effective bc.Disallow reuses the current value: the getter runs on the object in
		// state.bwer().cpcm, and the result goes to state.bwei, with cpda marking whether it is
		// non-null.
		if (this.GetEffectiveObjectCreationHandling() != bc.Disallow)
		{
			return false;
		}
		object obj = this.Getter(state.bwer().cpcm);
		state.bwei.cpcm = obj;
		state.bwei.cpda = obj != null;
		return obj != null;
	}

	internal DelegateFactories GetPropertyTypeInfo()
	{
		DelegateFactories info = this.propertyTypeInfo;
		// Requires the type info to have been set by Configure or SetPropertyTypeInfo; elcg() runs
		// on every access before it is returned.
		info.elcg();
		return info;
	}

	internal void SetPropertyTypeInfo(DelegateFactories info)
	{
		this.propertyTypeInfo = info;
	}

	internal bool IsPropertyTypeInfoReady()
	{
		DelegateFactories info = this.propertyTypeInfo;
		bool? flag;
		if (info == null)
		{
			flag = null;
		}
		else
		{
			flag = new bool?(info.elce());
		}
		return flag.GetValueOrDefault();
	}

	internal bool IsIgnored()
	{
		czc? condition = this.ignoreCondition;
		// Ignored only when the condition is exactly czc.Allow and there is neither a getter nor a
		// setter; Configure then disables both capabilities.
		return condition != null && condition.GetValueOrDefault() == czc.Allow && this.Getter == null && this.Setter == null;
	}

	internal bool CanSerialize()
	{
		return this.canSerialize;
	}

	private void SetCanSerialize(bool value)
	{
		this.canSerialize = value;
	}

	internal bool CanDeserialize()
	{
		return this.canDeserialize;
	}

	private void SetCanDeserialize(bool value)
	{
		this.canDeserialize = value;
	}

	internal bool CanDeserializeOrPopulate()
	{
		return this.canDeserializeOrPopulate;
	}

	private void SetCanDeserializeOrPopulate(bool value)
	{
		this.canDeserializeOrPopulate = value;
	}

	internal bool HasInclude()
	{
		return this.hasInclude;
	}

	internal void SetHasInclude(bool value)
	{
		this.hasInclude = value;
	}

	internal bool IsPublic()
	{
		return this.isPublic;
	}

	internal void SetPublic(bool value)
	{
		this.isPublic = value;
	}

	public SchemaContext? GetNumberHandling()
	{
		return this.numberHandling;
	}

	public void SetNumberHandling(SchemaContext? value)
	{
		this.VerifyMutable();
		this.numberHandling = value;
	}

	internal SchemaContext? GetEffectiveNumberHandling()
	{
		return this.effectiveNumberHandling;
	}

	private void SetEffectiveNumberHandling(SchemaContext? value)
	{
		this.effectiveNumberHandling = value;
	}

	internal int GetRequiredIndex()
	{
		return this.requiredIndex;
	}

	internal void SetRequiredIndex(int value)
	{
		this.requiredIndex = value;
	}

	internal bool IsShadowedBy(MemberWriter other)
	{
		// True when the names match and this declaring type is the same as, or a base of, the
		// other's; Base.Id is shadowed by Derived.Id, but not the reverse.
		return this.MemberName == other.MemberName && this.GetDeclaringType().IsAssignableFrom(other.GetDeclaringType());
	}

	private string GetDebugDescription()
	{
		return string.Format("Type '{0}', serializer type '{1}'.", this.GetName(), this.GetPropertyType());
	}

	private ConverterBase<TValue> GetTypedConverter<TValue>()
	{
		// Falls back to resolving TValue from the context when elbn() is null; the cast throws
		// InvalidCastException if the result is not an ElementSource<TValue>.
		return ((ElementSource<TValue>)(this.GetPropertyTypeInfo().elbn() ?? this.GetContext().awrh(typeof(TValue), true, true, false, false))).fkur;
	}

	internal static readonly MemberWriter Default = MemberWriter.CreateDefault();

	private DelegateFactories typeInfo;

	private protected ValueConverter2 converter;

	private ValueConverter2 customConverter;

	private protected Func<object, object> getter;

	private protected Action<object, object> setter;

	private bool setterAssigned;

	private protected Func<object, object, bool> shouldSerialize;

	private bool shouldSerializeAssigned;

	private czc? ignoreCondition;

	internal Func<ICustomAttributeProvider> attributeProviderFactory;

	private ICustomAttributeProvider attributeProvider;

	private bc? objectCreationHandling;

	private bc effectiveObjectCreationHandling;

	private string memberName;

	private MemberTypes memberType;

	private bool isVirtual;

	private bool isGetNullable;

	private protected bool isSetNullable;

	private bool isExtensionData;

	private protected bool isRequired;

	private ParameterDescriptor associatedParameter;

	private readonly Type declaringType;

	private readonly Type propertyType;

	private bool isConfigured;

	private bool ignoreNullTokensOnRead;

	private bool ignoreDefaultValuesOnWrite;

	private bool isForTypeInfo;

	private string name;

	private byte[] nameBytes;

	private byte[] escapedName;

	private readonly SerializationContext context;

	private int order;

	private DelegateFactories propertyTypeInfo;

	private bool canSerialize;

	private bool canDeserialize;

	private bool canDeserializeOrPopulate;

	private bool hasInclude;

	private bool isPublic;

	private SchemaContext? numberHandling;

	private SchemaContext? effectiveNumberHandling;

	private int requiredIndex;
}
