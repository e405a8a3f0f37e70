/*
 * Holds settings for one object type: default and extra member lists, optional creator, mode and
 * ordering values, and filter and converter callbacks. Most members are plain accessors; the logic
 * lies in the lazily created ExtraMembers list, SetTargetType2 keeping isSpecialType in step,
 * HasRequiredMember computing and caching a flag on its first call, and CreateUninitialized, which
 * builds an instance without running a constructor after a full-trust check.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using Aspose.PSD;
using Newtonsoft.Json;
internal sealed class ObjectContract : ComponentSettings
{
    private ConfigSource objectCreator;

    private ModeKind? constructorKind;

    private AnchorPoint? serializationMode;

    private ImageCategory? memberOrder;

    private readonly ConfigurationStateList defaultMembers;

    private LogCallback valueFilter;

    private PairEnumerator valueConverter;

    private KeySelector<string, string> contextOptions;

    internal bool isSpecialType;

    private bool? hasRequiredMember;

    private VariadicCallback<object> converter2;

    private VariadicCallback<object> contextConverter;

    private ConfigurationStateList extraMembers;

    private Type targetType2;

    public ConfigurationStateList DefaultMembers => defaultMembers;

    public ConfigurationStateList ExtraMembers
    {
        get
        {
            // Created on first read, for the same original type as the default members.
            if (extraMembers == null)
            {
                extraMembers = new ConfigurationStateList(GetOriginalType());
            }
            return extraMembers;
        }
    }

    public VariadicCallback<object> Converter2
    {
        get
        {
            return converter2;
        }
        set
        {
            converter2 = value;
        }
    }

    internal VariadicCallback<object> ContextConverter
    {
        get
        {
            return contextConverter;
        }
        set
        {
            contextConverter = value;
        }
    }

    public KeySelector<string, string> ContextOptions
    {
        get
        {
            return contextOptions;
        }
        set
        {
            contextOptions = value;
        }
    }

    public ObjectContract(Type type)
        : base(type)
    {
        // The base-class Provider is set to Object, and the default member list is created for the
        // original type.
        Provider = PixelKind.Object;
        defaultMembers = new ConfigurationStateList(GetOriginalType());
    }

    public ConfigSource GetObjectCreator()
    {
        return objectCreator;
    }

    public void SetObjectCreator(ConfigSource value)
    {
        objectCreator = value;
    }

    public ModeKind? GetConstructorKind()
    {
        return constructorKind;
    }

    public void SetConstructorKind(ModeKind? value)
    {
        constructorKind = value;
    }

    public AnchorPoint? GetSerializationMode()
    {
        return serializationMode;
    }

    public void SetSerializationMode(AnchorPoint? value)
    {
        serializationMode = value;
    }

    public ImageCategory? GetMemberOrder()
    {
        return memberOrder;
    }

    public void SetMemberOrder(ImageCategory? value)
    {
        memberOrder = value;
    }

    public LogCallback GetValueFilter()
    {
        return valueFilter;
    }

    public void SetValueFilter(LogCallback value)
    {
        valueFilter = value;
    }

    public PairEnumerator GetValueConverter()
    {
        return valueConverter;
    }

    public void SetValueConverter(PairEnumerator value)
    {
        valueConverter = value;
    }

    public Type GetTargetType2()
    {
        return targetType2;
    }

    public void SetTargetType2(Type value)
    {
        targetType2 = value;
        // isSpecialType is recomputed on every set: null clears it, and it is true only when value
        // is EnumerationItem or a type assignable to it.
        isSpecialType = value != null && typeof(EnumerationItem).IsAssignableFrom(value);
    }

    internal bool HasRequiredMember()
    {
        // The result is computed once and cached; later changes to the serialization mode or
        // DefaultMembers do not change it.
        if (!hasRequiredMember.HasValue)
        {
            hasRequiredMember = false;
            // Any serialization mode other than the default makes the type required; a null mode
            // counts as default.
            if (GetSerializationMode().GetValueOrDefault() != default(AnchorPoint))
            {
                hasRequiredMember = true;
            }
            else
            {
                foreach (ConfigurationState item in DefaultMembers)
                {
                    // A member counts as required unless its anchor is the default and its Kind
                    // has the Skip flag: a default anchor with Kind Skip is passed over, while a
                    // null Kind or a non-default anchor ends the search with true.
                    if (item.Anchor() == default(MemberAnchor))
                    {
                        Strategy? kind = item.Kind();
                        // A null Kind yields null, which never equals Skip.
                        if (((kind == null) ? ((Strategy?)null) : new Strategy?(kind.GetValueOrDefault() & Strategy.Skip)) == Strategy.Skip)
                        {
                            continue;
                        }
                    }
                    hasRequiredMember = true;
                    break;
                }
            }
        }
        return hasRequiredMember.GetValueOrDefault();
    }

    internal object CreateUninitialized()
    {
        // Without full trust a JsonException is thrown, with a message built from the string table
        // and the type.
        if (!SecurityChecker.HasFullTrust())
        {
            throw new JsonException(KeyComparisons.Format(StringTable.DecodeString(2109224252), CultureInfo.InvariantCulture, ActualType));
        }
        // The instance's fields keep their default values, since no constructor runs.
        return FormatterServices.GetUninitializedObject(ActualType);
    }
}
