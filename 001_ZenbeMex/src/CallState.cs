internal abstract partial class CallState {
    private int parameterCount;
    private ParameterBinding[] parameterCache;
    private BindingSource[] propertyCache;
    private System.Collections.Generic.Dictionary<string, BindingSource> propertyIndex;
    private int requiredCount;
    private System.Action<object> onSerializing;
    private System.Action<object> onSerialized;
    private System.Action<object> onDeserializing;
    private System.Action<object> onDeserialized;
    private readonly System.Type elementType;
    private readonly System.Type keyType;
    private protected System.Func<object> Factory;
    private System.Func<object> argumentFactory;
    private System.Func<SettingsBase, BindingSource[]> propertyLoader;
    private CallState.MemberCollection properties;
    private bool propertiesSealed;
    private protected MemberFilter Filter;
    private object customData;
    private object userState;
    private BindingSource extensionProperty;
    private PolymorphismInfo polymorphism;
    private bool hasExtension;
    private bool usesParameters;
    private bool isCustomized;
    private CallState elementInfo;
    private CallState keyInfo;
    /// <summary>
    /// Context, type, converter, kind and the root binding are readonly and assigned only in the
    /// constructor, so they stay fixed for the life of the instance.
    /// </summary>
    private readonly SerializationContext context;
    private readonly System.Type type;
    private readonly JsonConverter converter;
    private readonly CollectionKind kind;
    private readonly BindingSource selfProperty;
    private System.Nullable<SchemaContext> schemaContext;
    private System.Nullable<NameFormatter> nameFormatter;
    private NameFormatter defaultFormatter;
    private System.Nullable<TextEncoder> encoder;
    private ITypeResolver2 resolver;
    internal System.Func<System.Reflection.ICustomAttributeProvider> AttributeProvider;
    private System.Reflection.ICustomAttributeProvider cachedAttributeProvider;
    /// <summary>
    /// Declared volatile, as isConfigured is, so a thread reading the field sees the latest written
    /// reference rather than a cached one.
    /// </summary>
    private volatile CallState.TypeMetadata metadata;
    private System.Runtime.ExceptionServices.ExceptionDispatchInfo configurationError;
    private CallState ancestor;
    private volatile bool isConfigured;
    private protected System.Collections.Generic.Dictionary<CallState.TypeNameKey, BindingInfo> Cache;
    /// <summary>
    /// Binding, root and child creation, and every read and write operation below are abstract, so
    /// each concrete subclass supplies its own behavior for them.
    /// </summary>
    private protected abstract void Bind(System.Delegate callback);
    private protected abstract BindingSource CreateRoot();
    private protected abstract BindingSource CreateChild(CallState parent, System.Type memberType, SerializationContext childContext);
    internal abstract void Write(ValueWriter writer, object value);
    internal abstract System.Threading.Tasks.Task WriteAsync(ByteStreamBase2 stream, object value, int flushThreshold, System.Threading.CancellationToken cancellationToken);
    internal abstract System.Threading.Tasks.Task WriteStreamAsync(System.IO.Stream stream, object value, System.Threading.CancellationToken cancellationToken);
    internal abstract System.Threading.Tasks.Task WriteAsyncWithToken(ByteStreamBase2 stream, object value, System.Threading.CancellationToken cancellationToken);
    internal abstract void WriteStream(System.IO.Stream stream, object value);
    internal abstract object Read(ref Reader2 reader, ref CursorState state);
    internal abstract DeferredValue<object> ReadStreamAsync(System.IO.Stream stream, System.Threading.CancellationToken cancellationToken);
    internal abstract object ReadStream(System.IO.Stream stream);
    /// <summary>
    /// Starts as an empty array rather than null, so code that iterates the constructor parameters
    /// needs no null check before any are assigned.
    /// </summary>
    private ConstructorParameter[] constructorParameters = System.Array.Empty<ConstructorParameter>();
    /// <summary>
    /// Both flags start true for every new instance.
    /// </summary>
    private bool canBeNull = true;
    private bool isNew = true;
    /// <summary>
    /// The steps run in order: kind is resolved, then CreateRoot is called, then the element and
    /// key types are read from the converter. CreateRoot is an abstract call made inside the base
    /// constructor, so a subclass override runs before that subclass's constructor body and before
    /// elementType and keyType are set, and sees them as null.
    /// </summary>
    internal CallState(System.Type type, JsonConverter converter, SerializationContext context) {
        this.type = type;
        this.context = context;
        this.converter = converter;
        kind = ResolveKind(type, converter);
        selfProperty = CreateRoot();
        elementType = converter.GetElementType();
        keyType = converter.GetKeyType();
    }
    internal static readonly System.Type ObjectType = typeof(object);
    /// <summary>
    /// Member list tied to its owning CallState; it passes null to the base list constructor and
    /// decides whether it can be written from the owner's state.
    /// </summary>
    internal sealed class MemberCollection : ProviderList<BindingSource> {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly CallState owner;
        public MemberCollection(CallState owner) : base(null) {
            this.owner = owner;
        }
        public override bool IsReadOnly {
            get {
                // && binds tighter than ||, so the list is read-only when it is the owner's
                // current properties list and the owner is locked, or whenever the owner's kind is
                // anything but Object. Example: a list whose owner has a non-Object kind stays
                // read-only even before locking, while a list no longer held in owner.properties
                // is writable for an Object kind.
                return ReferenceEquals(owner.properties, this) && owner.IsLocked() || owner.GetKind() != CollectionKind.Object;
            }
        }
    }
    private protected readonly partial struct TypeNameKey : System.IEquatable<CallState.TypeNameKey> {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly System.Type declaringType;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly string name;
        public TypeNameKey(System.Type declaringType, string name) {
            this.declaringType = declaringType;
            this.name = name;
        }
        public override int GetHashCode() {
            // Hashes only the name, ignoring case, so keys with the same name but different
            // declaring types share a hash; this stays consistent with Equals, which also compares
            // names without regard to case.
            return System.StringComparer.OrdinalIgnoreCase.GetHashCode(GetName());
        }
        public bool Equals(CallState.TypeNameKey other) {
            // Equal only when the declaring types match and the names match ignoring case, so (T,
            // "Id") equals (T, "ID") but not (U, "Id").
            return GetDeclaringType() == other.GetDeclaringType() && string.Equals(GetName(), other.GetName(), System.StringComparison.OrdinalIgnoreCase);
        }
        /// <summary>
        /// Returns false for null or for any object that is not a TypeNameKey.
        /// </summary>
        public override bool Equals([NotNullWhen2(true)] object obj) {
            if (obj is CallState.TypeNameKey other) {
                return Equals(other);
            }
            return false;
        }
    }
    internal ref struct LookupState {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public System.Collections.Generic.Dictionary<string, Pair3<BindingSource, int>> Index;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public System.Collections.Generic.Dictionary<string, BindingSource> Properties;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public bool IsBuilt;
        public LookupState(SerializationContext context) {
            Properties = null;
            IsBuilt = false;
            // The index comparer follows the context, so in a case-insensitive context "name" and
            // "Name" are one key; Properties stays null and IsBuilt false until they are filled
            // later.
            Index = new System.Collections.Generic.Dictionary<string, Pair3<BindingSource, int>>(context.IsCaseInsensitive() ? System.StringComparer.OrdinalIgnoreCase : System.StringComparer.Ordinal);
        }
    }
    internal delegate TResult Resolver<TResult, TArg0, TArg1, TArg2, TArg3>(TArg0 arg0, TArg1 arg1, TArg2 arg2, TArg3 arg3);
}
