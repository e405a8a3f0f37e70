/*
 * Converts ItemKind3 values to and from strings fetched from ResourceStrings2 by numeric key.
 * Encode returns the string for each of the eight members, and TryParse lowercases its input and
 * compares it with keys in member order. For NEAREST through LINEAR_MIPMAP_NEAREST the parse keys
 * differ from the encode keys, while the last three members use the same key both ways.
 */
using System;

internal sealed class KindNameCodec2 : EnumConverterBase<ItemKind3>
{
    public override string Encode(ItemKind3 value) {
        switch (value)
        {
            case ItemKind3.NEAREST: // NEAREST
                return ResourceStrings2.GetString(-923294188);
            case ItemKind3.LINEAR: // LINEAR
                return ResourceStrings2.GetString(-923294195);
            case ItemKind3.NEAREST_MIPMAP_NEAREST: // NEAREST_MIPMAP_NEAREST
                return ResourceStrings2.GetString(-923294202);
            case ItemKind3.NEAREST_MIPMAP_LINEAR: // NEAREST_MIPMAP_LINEAR
                return ResourceStrings2.GetString(-923293782);
            case ItemKind3.LINEAR_MIPMAP_NEAREST: // LINEAR_MIPMAP_NEAREST
                return ResourceStrings2.GetString(-923293789);
            case ItemKind3.LINEAR_MIPMAP_LINEAR: // LINEAR_MIPMAP_LINEAR
                return ResourceStrings2.GetString(-923521014);
            case ItemKind3.None: // None
                return ResourceStrings2.GetString(-923520995);
            case ItemKind3.Any: // Any
                return ResourceStrings2.GetString(-923520543);
            // Any value outside the eight named members, such as a cast integer, throws here
            // instead of returning a name.
            default:
                throw new ArgumentException(ResourceStrings2.GetString(-923334613));
        }
    }
    /// <summary>
    /// Never returns false: it either sets value and returns true or throws ArgumentException, so
    /// callers must catch rather than test the result.
    /// </summary>
    public override bool TryParse(string text, out ItemKind3 value)
    {
        // ToLower uses the current culture, and since only the input is lowered, a key can match
        // only if its stored string is already all lowercase; null text throws here.
        string lowered = text.ToLower();
        if (lowered == ResourceStrings2.GetString(-923444545))
        {
            value = ItemKind3.NEAREST;
            return true;
        }
        if (lowered == ResourceStrings2.GetString(-923444568))
        {
            value = ItemKind3.LINEAR;
            return true;
        }
        if (lowered == ResourceStrings2.GetString(-923444575))
        {
            value = ItemKind3.NEAREST_MIPMAP_NEAREST;
            return true;
        }
        if (lowered == ResourceStrings2.GetString(-923520524))
        {
            value = ItemKind3.NEAREST_MIPMAP_LINEAR;
            return true;
        }
        if (lowered == ResourceStrings2.GetString(-923520517))
        {
            value = ItemKind3.LINEAR_MIPMAP_NEAREST;
            return true;
        }
        if (lowered == ResourceStrings2.GetString(-923521014))
        {
            value = ItemKind3.LINEAR_MIPMAP_LINEAR;
            return true;
        }
        if (lowered == ResourceStrings2.GetString(-923520995))
        {
            value = ItemKind3.None;
            return true;
        }
        if (lowered == ResourceStrings2.GetString(-923520543))
        {
            value = ItemKind3.Any;
            return true;
        }
        // Reached when no key matches, empty input included; the message key is the same one
        // Encode uses on failure.
        throw new ArgumentException(ResourceStrings2.GetString(-923334613));
    }
}
