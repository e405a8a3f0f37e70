/*
 * Writes color and complex-type attribute objects through a saver's OpenXmlWrite as tagged blocks
 * whose names start with a caller-supplied key prefix. Add dispatches on the object's
 * serialization type to one private writer per kind. Each writer opens a tag, writes its own
 * values under keys built from the prefix, passes the object's Attributes to
 * AttributeOptimizationDictionaryLight.Add, then closes the same tag. The saver's compliance level
 * decides how percentages and the markup-compatibility namespace are written.
 */
using System;

internal static class SoftAttributeDictionaryLight
{
    internal static void Add(IOptimizationSerializable serializableObj, OptimizationElementsContainerLight saver)
    {
        // This overload is for callers with no prefix of their own; every key written through it
        // starts with this fixed prefix.
        string dictionaryKey = "os_";

        SoftAttributeDictionaryLight.Add(dictionaryKey, serializableObj, saver);
    }
    
    internal static void Add(string dictionaryKey, IOptimizationSerializable serializableObj, OptimizationElementsContainerLight saver)
    {
        // A null object writes nothing at all, not even an empty tag.
        if (serializableObj == null)
        {
            return;
        }
        
        // Each cast relies on SerializationType matching the concrete class; a mismatch throws
        // InvalidCastException before anything is written.
        switch (serializableObj.SerializationType())
        {
            case DictionaryType.ComplexType:
                ComplexTypeAttribute attributeComplexType = (ComplexTypeAttribute) serializableObj;
                SoftAttributeDictionaryLight.AddComplexType(dictionaryKey, attributeComplexType, saver);
                break;

            case DictionaryType.CTHslColor:
                CTHslColorAttribute attributeHslColor = (CTHslColorAttribute) serializableObj;
                SoftAttributeDictionaryLight.AddChslColorElement(dictionaryKey, attributeHslColor, saver);
                break;

            case DictionaryType.CTScRgbColor:
                CTScRgbColorAttribute attributeScRgbColor = (CTScRgbColorAttribute) serializableObj;
                SoftAttributeDictionaryLight.AddCtsRgbColorElement(dictionaryKey, attributeScRgbColor, saver);
                break;

            case DictionaryType.CTRgbColor:
                CTRgbColorAttribute attributeRgbColor = (CTRgbColorAttribute) serializableObj;
                SoftAttributeDictionaryLight.AddCtrgbColorElement(dictionaryKey, attributeRgbColor, saver);
                break;

            case DictionaryType.CTSRgbColor:
                CTSRgbColorAttribute attributeSRgbColor = (CTSRgbColorAttribute) serializableObj;
                SoftAttributeDictionaryLight.AddCsrgbColorElement(dictionaryKey, attributeSRgbColor, saver);
                break;

            case DictionaryType.CTPresetColor:
                CTPresetColorAttribute attributePresetColor = (CTPresetColorAttribute) serializableObj;
                SoftAttributeDictionaryLight.AddCtpresetColorElement(dictionaryKey, attributePresetColor, saver);
                break;

            case DictionaryType.CTSystemColor:
                CTSystemColorAttribute attributeSystemColor = (CTSystemColorAttribute) serializableObj;
                SoftAttributeDictionaryLight.AddCtsystemColorElement(dictionaryKey, attributeSystemColor, saver);
                break;

            // Any other serialization type is rejected, so a new kind needs its own case and
            // writer here.
            default:
                throw new ArgumentException("Invalid Soft Dictionary Key.");
        }
    }
    
    /// <summary>
    /// Emits, in order: the opening tag, the element value under the key's val entry, any
    /// markup-compatibility entries, the nested attributes, and the closing tag. The opening and
    /// closing paths must stay identical so the pair matches.
    /// </summary>
    private static void AddComplexType(string key, ComplexTypeAttribute attribute, OptimizationElementsContainerLight saver)
    {
        string path = string.Format("{0}{1}", key, "ac_");
        OpenXmlWrite writeKeys = saver.OpenXmlWrite;
        
        writeKeys.AddOpeningTag(path);
        writeKeys.Add(OptimizationKeys.FullKey(key, "val"), attribute.GetElement());
        SoftAttributeDictionaryLight.AddMarkupCompatibility(attribute, saver);
        AttributeOptimizationDictionaryLight.Add(key, attribute.Attributes, saver);
        writeKeys.AddClosingTag(path);
    }

    /// <summary>
    /// Nothing is written unless Ignorable is set. The namespace URI written last depends on
    /// whether the saver targets Strict compliance.
    /// </summary>
    private static void AddMarkupCompatibility(ComplexTypeAttribute attribute, OptimizationElementsContainerLight saver)
    {
        if (attribute.Ignorable == null)
        {
            return;
        }

        OpenXmlWrite writeKeys = saver.OpenXmlWrite;
        string path = string.Format(EncodedStrings.Get(-746336389), EncodedStrings.Get(-745769282));
        bool strict = saver.Compliance == OoxmlComplianceLevel.Strict;
        string namespaceUri = OpenXmlNamespaces.GetUri(NamespaceKind.MarkupCompatibility, strict);
        writeKeys.Add(path, attribute.Ignorable);
        writeKeys.Add(EncodedStrings.Get(-746336447), EncodedStrings.Get(-745769282));
        writeKeys.Add(EncodedStrings.Get(-746336452), EncodedStrings.Get(-746336468));
        writeKeys.Add(EncodedStrings.Get(-746339285), namespaceUri);
    }
    
    /// <summary>
    /// Wraps the val entry and nested attributes in a tag of key plus cs_0, the same suffix the
    /// preset-color writer uses.
    /// </summary>
    private static void AddCtrgbColorElement(string key, CTRgbColorAttribute attribute, OptimizationElementsContainerLight saver)
    {
        OpenXmlWrite writeKeys = saver.OpenXmlWrite;
        writeKeys.AddOpeningTag(string.Format("{0}{1}", key, "cs_0"));
        writeKeys.Add(OptimizationKeys.FullKey(key, "val"), EncodedStrings.Get(-746003736));
        AttributeOptimizationDictionaryLight.Add(key, attribute.Attributes, saver);
        writeKeys.AddClosingTag(string.Format("{0}{1}", key, "cs_0"));
    }
    
    /// <summary>
    /// The attribute's Value is written unchanged under the val key; no formatting happens here.
    /// </summary>
    private static void AddCsrgbColorElement(string key, CTSRgbColorAttribute attribute, OptimizationElementsContainerLight saver)
    {
        OpenXmlWrite writeKeys = saver.OpenXmlWrite;

        writeKeys.AddOpeningTag(string.Format("{0}{1}", key, "csr_"));
        writeKeys.Add(OptimizationKeys.FullKey(key, "val"), attribute.Value);
        AttributeOptimizationDictionaryLight.Add(key, attribute.Attributes, saver);
        writeKeys.AddClosingTag(string.Format("{0}{1}", key, "csr_"));
    }
    
    /// <summary>
    /// The three channels are each written as a percentage through AddPercentage, in red, green,
    /// blue order, before the nested attributes.
    /// </summary>
    private static void AddCtsRgbColorElement(string key, CTScRgbColorAttribute attribute, OptimizationElementsContainerLight saver)
    {
        OpenXmlWrite writeKeys = saver.OpenXmlWrite;
        writeKeys.AddOpeningTag(string.Format("{0}{1}", key, "cs_"));
        SoftAttributeDictionaryLight.AddPercentage(saver, key, EncodedStrings.Get(-745837306), attribute.Red);
        SoftAttributeDictionaryLight.AddPercentage(saver, key, EncodedStrings.Get(-745829918), attribute.Green);
        SoftAttributeDictionaryLight.AddPercentage(saver, key, EncodedStrings.Get(-745852446), attribute.Blue);
        AttributeOptimizationDictionaryLight.Add(key, attribute.Attributes, saver);
        writeKeys.AddClosingTag(string.Format("{0}{1}", key, "cs_"));
    }

    /// <summary>
    /// NaN is replaced by 0 before formatting, so a missing channel still writes a number; for
    /// example, a Green of NaN is written as the formatted form of 0. The Strict flag is passed to
    /// the formatter, so the output depends on the compliance level.
    /// </summary>
    private static void AddPercentage(OptimizationElementsContainerLight saver, string key, string name, double value)
    {
        string formatted = OpenXmlValueFormatter.FormatPercentage(
            !DoubleHelper.IsNaN(value) ? value : 0d,
            saver.Compliance == OoxmlComplianceLevel.Strict);
        saver.OpenXmlWrite.Add(OptimizationKeys.FullKey(key, name), formatted);
    }
    
    /// <summary>
    /// Unlike the other writers, the tag path comes from a format string with the key as its
    /// argument rather than from the key plus a suffix.
    /// </summary>
    private static void AddCtsystemColorElement(string key, CTSystemColorAttribute attribute, OptimizationElementsContainerLight saver)
    {
        const string tagKey = "val";
        OpenXmlWrite writeKeys = saver.OpenXmlWrite;
        string path = string.Format(EncodedStrings.Get(-746337110), key);
        writeKeys.AddOpeningTag(path);
        writeKeys.Add(OptimizationKeys.FullKey(key, tagKey), attribute.Value);
        // LastColor is omitted when it equals the empty string, so an unset last color adds no
        // entry.
        writeKeys.AddUnlessEqual(OptimizationKeys.FullKey(key, EncodedStrings.Get(-746344502)), attribute.LastColor, string.Empty);
        AttributeOptimizationDictionaryLight.Add(key, attribute.Attributes, saver);
        writeKeys.AddClosingTag(path);
    }
    
    /// <summary>
    /// Hue is written as an inner element from Hue.Value. Saturation and luminance go straight to
    /// the percentage formatter, without the NaN replacement that AddPercentage performs.
    /// </summary>
    private static void AddChslColorElement(string key, CTHslColorAttribute attribute, OptimizationElementsContainerLight saver)
    {
        const string attrKeyHue = "hue";
        const string attrKeySat = "sat";
        const string attrKeyLum = "lum";

        OpenXmlWrite writeKeys = saver.OpenXmlWrite;
        bool strict = saver.Compliance == OoxmlComplianceLevel.Strict;
        writeKeys.AddOpeningTag(string.Format("{0}{1}", key, "ch_"));
        
        writeKeys.AddInnerElement(OptimizationKeys.FullKey(key, attrKeyHue), attribute.Hue.Value);
        writeKeys.Add(OptimizationKeys.FullKey(key, attrKeySat), OpenXmlValueFormatter.FormatPercentage(attribute.Saturation, strict));
        writeKeys.Add(OptimizationKeys.FullKey(key, attrKeyLum), OpenXmlValueFormatter.FormatPercentage(attribute.Luminance, strict));
        AttributeOptimizationDictionaryLight.Add(key, attribute.Attributes, saver);
        writeKeys.AddClosingTag(string.Format("{0}{1}", key, "ch_"));
    }
    
    /// <summary>
    /// The preset value is converted to its OOXML name by PresetColorNames.ToOoxml before being
    /// written under val.
    /// </summary>
    private static void AddCtpresetColorElement(string key, CTPresetColorAttribute attribute, OptimizationElementsContainerLight saver)
    {
        const string tagKey = "val";

        OpenXmlWrite writeKeys = saver.OpenXmlWrite;
        writeKeys.AddOpeningTag(string.Format("{0}{1}", key, "cs_0"));
        writeKeys.Add(OptimizationKeys.FullKey(key, tagKey), PresetColorNames.ToOoxml(attribute.Value));
        AttributeOptimizationDictionaryLight.Add(key, attribute.Attributes, saver);
        writeKeys.AddClosingTag(string.Format("{0}{1}", key, "cs_0"));
    }
}
