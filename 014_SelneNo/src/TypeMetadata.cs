/*
 * Holds per-type settings for reading and writing instances of a type: a mode, optional default,
 * flag and access values, a converter, a serializer, name aliases, extra delegates and member
 * collections. Properties is built in the constructor and Fields only on first access, both from
 * the base's adll() value. SetTargetType keeps isNodeType in step with the target type.
 * HasRequiredMember computes its answer once from the flags and properties, then caches it.
 * CreateInstance builds an adkt object without running a constructor.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;

/// <summary>
/// Describes how instances of a type are read and written.
/// </summary>
internal sealed class TypeMetadata : ImageRenderState
{
    private FormatKind mode;

    private dap? defaultValue;

    private kdm? flags;

    private bqm? access;

    private readonly CodeMapCollection properties;

    private ejx converter;

    private AttributeProvider serializer;

    private EntryConverterFunc<string, string> aliases;

    /// <summary>
    /// Set only by SetTargetType; true when a target type is set and is assignable to Node.
    /// </summary>
    internal bool isNodeType;

    /// <summary>
    /// Null until HasRequiredMember first runs, then caches its result, so later flag or property
    /// changes do not alter the answer.
    /// </summary>
    private bool? hasRequiredMember;

    private CompiledDelegate<object> extraData;

    private CompiledDelegate<object> extraInfo;

    private CodeMapCollection fields;

    private Type targetType;

    /// <summary>
    /// Initializes a new instance of the <see cref="TypeMetadata"/> class.
    /// </summary>
    /// <param name="type">The described type.</param>
    public TypeMetadata(Type type) : base(type)
    {
        adkv = ConverterKind.Object;
        properties = new CodeMapCollection(adll());
    }

    public FormatKind GetMode()
    {
        return mode;
    }

    public void SetMode(FormatKind value)
    {
        mode = value;
    }

    public dap? GetDefaultValue()
    {
        return defaultValue;
    }

    public void SetDefaultValue(dap? value)
    {
        defaultValue = value;
    }

    public kdm? GetFlags()
    {
        return flags;
    }

    public void SetFlags(kdm? value)
    {
        flags = value;
    }

    public bqm? GetAccess()
    {
        return access;
    }

    public void SetAccess(bqm? value)
    {
        access = value;
    }

    /// <summary>
    /// Gets the properties of the type.
    /// </summary>
    public CodeMapCollection Properties
    {
        get
        {
            return properties;
        }
    }

    /// <summary>
    /// Gets the fields of the type, creating the collection on first use.
    /// </summary>
    public CodeMapCollection Fields
    {
        get
        {
            // Created on first read, so a type whose fields are never looked up never allocates
            // this collection.
            if (fields == null)
            {
                fields = new CodeMapCollection(adll());
            }

            return fields;
        }
    }

    public CompiledDelegate<object> ExtraData
    {
        get
        {
            return extraData;
        }
        set
        {
            extraData = value;
        }
    }

    internal CompiledDelegate<object> ExtraInfo
    {
        get
        {
            return extraInfo;
        }
        set
        {
            extraInfo = value;
        }
    }

    public ejx GetConverter()
    {
        return converter;
    }

    public void SetConverter(ejx value)
    {
        converter = value;
    }

    public AttributeProvider GetSerializer()
    {
        return serializer;
    }

    public void SetSerializer(AttributeProvider value)
    {
        serializer = value;
    }

    public Type GetTargetType()
    {
        return targetType;
    }

    public void SetTargetType(Type value)
    {
        targetType = value;
        // Recomputed on every set; setting null makes it false.
        isNodeType = value != null && typeof(Node).IsAssignableFrom(value);
    }

    public EntryConverterFunc<string, string> Aliases
    {
        get
        {
            return aliases;
        }
        set
        {
            aliases = value;
        }
    }

    /// <summary>
    /// Gets whether the type requires members or has members populated by default.
    /// </summary>
    internal bool HasRequiredMember()
    {
        if (!hasRequiredMember.HasValue)
        {
            // Cached as false before the scan, so a scan that finds no qualifying member leaves
            // false stored.
            hasRequiredMember = false;

            // Any flags value other than Default settles the answer at once; a null flags value
            // counts as Default.
            if (GetFlags().GetValueOrDefault(kdm.Default) != kdm.Default)
            {
                hasRequiredMember = true;
            }
            else
            {
                foreach (MemberDescriptor member in Properties)
                {
                    // A member whose adve() is kdm.Default counts only if advl() has the Populate
                    // bit set, and a null advl() skips it. A member with any other adve() value
                    // counts at once.
                    if (member.adve() == kdm.Default)
                    {
                        buv? handling = member.advl();

                        if (!(handling.HasValue && (handling.Value & buv.Populate) == buv.Populate))
                        {
                            continue;
                        }
                    }

                    // The first qualifying member ends the scan.
                    hasRequiredMember = true;
                    break;
                }
            }
        }

        return hasRequiredMember.GetValueOrDefault();
    }

    /// <summary>
    /// Creates an uninitialized instance of the described type.
    /// </summary>
    internal object CreateInstance()
    {
        // Throws a JsonException naming adkt when the ReflectionHelpers check fails, before any
        // instance is made.
        if (!ReflectionHelpers.HasUnrestrictedAccess())
        {
            throw new Newtonsoft.Json.JsonException(StringHelper.Format(StringTable.GetString(1523564982), CultureInfo.InvariantCulture, adkt));
        }

        // GetUninitializedObject skips constructors and field initializers, so every field holds
        // its default value until populated.
        return FormatterServices.GetUninitializedObject(adkt);
    }
}
