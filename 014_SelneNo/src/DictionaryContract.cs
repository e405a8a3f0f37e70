/*
 * Works out, from a reflected type, a dictionary's key and value types, the type to create and the
 * constructors or factories that can build and wrap it. The constructor does all type analysis
 * once, and several independent checks can set isPropertyDictionary. ParameterizedCreator and
 * CreateDictionary compile their delegates on first use and cache them in fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

///  <summary>
/// Describes how a dictionary type is created and filled.
///  </summary>
internal sealed class DictionaryContract : ImageRenderState
{
    private EntryConverterFunc<string, string> customKeyValues;
    private readonly Type keyType;
    private readonly Type valueType;
    private BaseDescriptor creator;
    private readonly Type dictType;
    private Type wrapperType;
    private CompiledDelegate<object> wrapperCreator;
    private IFactory<object> factory;
    private bool isPropertyDictionary;
    private readonly ConstructorInfo parameterizedConstructor;
    private CompiledDelegate<object> defaultCreator;
    private CompiledDelegate<object> parameterizedCreator;
    private bool overridden;

    ///  <summary>
    /// Initializes a new instance of the <see cref="DictionaryContract" /> class.
    ///  </summary>
    ///  <param name="owner">The type.</param>
    public DictionaryContract(Type owner) : base(owner)
    {
        this.adkv = ConverterKind.Dictionary;

        Type keyType;
        Type valueType;

        if (TypeHelper.djjk(this.adkt, typeof(IDictionary<,>), out this.dictType))
        {
            // The key and value types are the two generic arguments of the matched IDictionary<,>
            // interface held in dictType.
            keyType = this.dictType.GetGenericArguments()[0];
            valueType = this.dictType.GetGenericArguments()[1];

            if (TypeHelper.djjj(this.adkt, typeof(IDictionary<,>)))
            {
                this.adln(typeof(Dictionary<,>).MakeGenericType(keyType, valueType));
            }
            else if (ReflectionHelpers2.IsConstructedGeneric(this.adkt) && this.adkt.GetGenericTypeDefinition().FullName == StringTable.GetString(1523565951))
            {
                this.isPropertyDictionary = true;
            }
        }
        else
        {
            // Otherwise djjo supplies both types, and the non-generic IDictionary itself is given
            // Dictionary<object, object> through adln.
            TypeHelper.djjo(this.adkt, out keyType, out valueType);

            if (this.adkt == typeof(IDictionary))
            {
                this.adln(typeof(Dictionary<object, object>));
            }
        }

        if (keyType != null && valueType != null)
        {
            // Looked up only when both types are known, using the KeyValuePair and IDictionary
            // types built from them.
            this.parameterizedConstructor = ConstructorLookup.blxg(this.adlm(), typeof(KeyValuePair<,>).MakeGenericType(keyType, valueType), typeof(IDictionary<,>).MakeGenericType(keyType, valueType));
        }

        // One of three checks that set isPropertyDictionary; the constructor never sets it back to
        // false.
        if (!typeof(IDictionary).IsAssignableFrom(this.adlm()))
        {
            this.isPropertyDictionary = true;
        }

        // The fields must be set before the checks below, because KeyType() and ValueType() just
        // return them.
        this.keyType = keyType;
        this.valueType = valueType;
        Type wrapper;
        CompiledDelegate<object> wrapperFactory;
        Type dictInterface;

        if (this.ValueType() != null && TypeHelper.djjg(this.ValueType()) && TypeHelper.djjl(this.adlm(), typeof(Dictionary<,>), out dictInterface))
        {
            this.isPropertyDictionary = true;
        }

        // When bezw supplies a wrapper, its type goes to adln, its factory becomes the
        // parameterized creator, and adkw is set.
        if (this.KeyType() != null && this.ValueType() != null && NameMappingTable.bezw(this.adkt, this.KeyType(), this.ValueType(), out wrapper, out wrapperFactory))
        {
            this.adln(wrapper);
            this.parameterizedCreator = wrapperFactory;
            this.adkw = true;
        }
    }

    public EntryConverterFunc<string, string> CustomKeyValues
    {
        get
        { return this.customKeyValues; }
        set
        { this.customKeyValues = value; }
    }

    public Type KeyType()
    {
        return this.keyType;
    }

    public Type ValueType()
    {
        return this.valueType;
    }

    internal BaseDescriptor GetCreator()
    {
        return this.creator;
    }

    internal void SetCreator(BaseDescriptor creator)
    {
        this.creator = creator;
    }

    internal bool IsPropertyDictionary()
    {
        return this.isPropertyDictionary;
    }

    internal CompiledDelegate<object> ParameterizedCreator
    {
        get
        {
            // Compiled once from the looked-up constructor and cached; a factory already stored by
            // the constructor takes precedence.
            if (this.parameterizedCreator == null && this.parameterizedConstructor != null)
            {
                this.parameterizedCreator = ReflectionHelpers.GetAccessProvider().axax(this.parameterizedConstructor);
            }

            return this.parameterizedCreator;
        }
    }

    public CompiledDelegate<object> DefaultCreator
    {
        get
        { return this.defaultCreator; }
        set
        { this.defaultCreator = value; }
    }

    public bool GetOverridden()
    {
        return this.overridden;
    }

    public void SetOverridden(bool overridden)
    {
        this.overridden = overridden;
    }

    internal bool HasCustomCreation()
    {
        // True when the override flag is set or when a compiled creator or a constructor to
        // compile exists.
        return this.GetOverridden() || this.parameterizedCreator != null || this.parameterizedConstructor != null;
    }

    internal IMapView CreateDictionary(object dictionary)
    {
        // The adapter constructor is resolved on the first call and reused; it must accept
        // dictType, so the key, value and dictionary types have to be set.
        if (this.wrapperCreator == null)
        {
            this.wrapperType = typeof(DictionaryAdapter<,>).MakeGenericType(this.KeyType(), this.ValueType());
            ConstructorInfo constructor = this.wrapperType.GetConstructor(new Type[] { this.dictType });

            this.wrapperCreator = ReflectionHelpers.GetAccessProvider().axax(constructor);
        }

        return (IMapView)this.wrapperCreator.Invoke(new object[] { dictionary });
    }
}
