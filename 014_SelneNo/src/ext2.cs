/*
 * Defines two property rules for a style-property parser and a box type read from a bit stream.
 * TextEmphasisCueRule splits a value's parts between two named properties, using the lookup of the
 * TextEmphasisStyle reader to route text items. CueAfterEmphasisRule supplies a fixed one-entry
 * lookup and a matching root value. FlaggedBox keeps a single bit read from the stream.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal sealed class TextEmphasisCueRule : PropertyBinderBase
{
    [SpecialName]
    public override string GetName()
    {
        return StringDecoder.DecodeString(312676703);
    }

    [SpecialName]
    public override CssProperty GetKind()
    {
        return CssProperty.TextEmphasis;
    }

    [SpecialName]
    public override bool IsEmptyAllowed()
    {
        return true;
    }

    public override void ApplyValue(ParseContext context, IPropertyWriter writer, Context2 value, bool important)
    {
        // The lookup that sorts text items comes from the object context.csho returns for
        // TextEmphasisStyle, cast to NamedValueReader.
        Registry<ValueBase> set = ((NamedValueReader)(object)context.csho(CssProperty.TextEmphasisStyle)).GetLookup();
        List<Context2> list = new List<Context2>();
        List<Context2> list2 = new List<Context2>();
        foreach (Context2 item in ExpressionNode.Detach(value))
        {
            short kind = item.Kind();
            // Kind 12 items go to both lists and kind 36 only to list. Kind 35 items go to list
            // when their lowercased text is found in the lookup, and to list2 otherwise. Any other
            // kind throws the exception CreateFontByCode builds.
            switch (kind)
            {
                case 12:
                    list.Add(item);
                    list2.Add(item);
                    break;
                case 35:
                    {
                        string text = item.GetText().ToLowerInvariant();
                        if (set.ceqi(text))
                        {
                            list.Add(item);
                        }
                        else
                        {
                            list2.Add(item);
                        }

                        break;
                    }

                case 36:
                    list.Add(item);
                    break;
                default:
                    throw CreateFontByCode(item.Kind());
            }
        }

        // list2 is applied first, then list, each under the name StringDecoder returns for its
        // key, and both use the same important flag.
        ApplyValue(writer, StringDecoder.DecodeString(312676756), list2, important);
        ApplyValue(writer, StringDecoder.DecodeString(312676715), list, important);
    }
}
internal sealed class CueAfterEmphasisRule : RecordValueReader
{
    /// <summary>
    /// Built once by the static constructor with a single entry; GetLookup hands out this shared
    /// instance.
    /// </summary>
    private static Registry<ValueBase> lookup;
    static CueAfterEmphasisRule()
    {
        lookup = new Registry<ValueBase>();
        lookup.ceqf(StringDecoder.DecodeString(312695084), ValueCatalog.StandardProperties.bvjh);
    }

    [SpecialName]
    public override string GetName()
    {
        return StringDecoder.DecodeString(312702408);
    }

    [SpecialName]
    public override CssProperty GetKind()
    {
        return CssProperty.CueAfter;
    }

    [SpecialName]
    public override bool IsEmptyAllowed()
    {
        return false;
    }

    /// <summary>
    /// The root is the same catalog value that the lookup's single entry maps to.
    /// </summary>
    public override ValueBase CreateRoot()
    {
        return ValueCatalog.StandardProperties.bvjh;
    }

    public override Registry<ValueBase> GetLookup()
    {
        return lookup;
    }
}
internal sealed class FlaggedBox : Box
{
    public byte Flag;

    /// <summary>
    /// Skips seven bits and then reads one, so the eighth bit read becomes Flag, either 0 or 1; the
    /// constructor consumes eight bits in all.
    /// </summary>
    public FlaggedBox(BitStreamReader reader, ulong size)
        : base(BoxType.imir, size)
    {
        reader.SkipBits(7);
        Flag = (byte)reader.ReadBits(1);
    }

    public string ToDisplayString()
    {
        // The text after BoxType picks one of two fixed strings by whether Flag is 0.
        return $"{BoxType}{StringDecoder.DecodeString(312678116)}" + ((Flag == 0) ? StringDecoder.DecodeString(312671247) : StringDecoder.DecodeString(312699687)) + StringDecoder.DecodeString(312671263);
    }
}
