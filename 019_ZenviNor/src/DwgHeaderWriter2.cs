/*
 * Renders a CAD image's header as a sequence of coded attributes. The output starts and ends with
 * fixed code 0 and code 2 entries. Properties are first reordered so that ACADVER, DWGCODEPAGE and
 * LASTSAVEDBY come first. Each remaining property that is not in the skip list is written as a
 * code-9 name entry followed by its parameters. Custom properties are inserted right after one
 * particular property. A fallback code-9 and code-5 pair is added if one tracked property never
 * appeared.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadParameters;
using System;
using System.Collections.Generic;
using System.Text;

internal sealed class DwgHeaderWriter2 : IEldeTixRenderer
{
    private System.Text.Encoding headerEncoding;

    /// <summary>
    /// Header properties whose key is in this list are never written, whatever values they hold.
    /// </summary>
    private readonly System.Collections.Generic.List<ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute> skippedAttributes = new System.Collections.Generic.List<ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute>() {
        ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DIMTFILL,
        ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.PELLIPSE,
        ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.ISOLINES,
        ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.TEXTQLTY,
        ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.FACETRES,
        ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.MENUNAME,
        ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.CMATERIAL,
        ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DIMALTMZF,
        ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DIMALTMZS,
        ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DIMMZF,
        ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DIMMZS,
        ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DIMLTYPE,
        ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DIMLTEX1,
        ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DIMLTEX2,
        ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.APPID_CONTROL_OBJECT,
        ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DIMSTYLE_CONTROL_OBJECT,
        ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.ACAD_GROUP,
        ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.ACAD_MLINESTYLE,
        ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.NAMED_OBJECTS,
        ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DICTIONARY_LAYOUTS,
        ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DICTIONARY_PLOTSETTINGS,
        ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DICTIONARY_PLOTSTYLES,
        ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DICTIONARY_MATERIALS,
        ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DICTIONARY_COLORS,
        ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DICTIONARY_VISUALSTYLE,
        ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.LTYPE_BLOCK_RECORD_PAPER_SPACE,
        ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.LTYPE_BLOCK_RECORD_MODEL_SPACE,
        ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.LTYPE_BYLAYER,
        ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.LTYPE_BYBLOCK,
        ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.LTYPE_CONTINUOUS,
        ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute._3DDWFPREC,
        ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.BLOCK_CONTROL_OBJECT,
        ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.LAYER_CONTROL_OBJECT,
        ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.STYLE_CONTROL_OBJECT,
        ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.LINETYPE_CONTROL_OBJECT,
        ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.VIEW_CONTROL_OBJECT,
        ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.UCS_CONTROL_OBJECT,
        ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.VPORT_CONTROL_OBJECT
    };

    public DwgHeaderWriter2()
        : base()
    {
    }

    /// <summary>
    /// Returns whatever SetHeaderEncoding last stored, and the shown code never calls the setter.
    /// </summary>
    public System.Text.Encoding GetHeaderEncoding()
    {
        return headerEncoding;
    }

    private void SetHeaderEncoding(System.Text.Encoding encoding)
    {
        headerEncoding = encoding;
    }

    public void Render(ZenviNor.FileFormats.Cad.EldeTix image, CadFileWriter writer)
    {
        ZenviNor.FileFormats.Cad.CadObjects.CadHeader header;
        header = image.Header;
        // A null header writes nothing at all, not even the opening and closing entries.
        if (header == null)
        {
            return;
        }

        writer.WriteAttribute(0, ResourceStrings2.GetString(-923320075));
        writer.WriteAttribute(2, ResourceStrings2.GetString(-923320277));
        bool customPropertiesPending;
        // Both flags are driven by the property name: one records whether the tracked property was
        // written, and the other asks for custom properties after the current property.
        bool handleSeedWritten = false;
        customPropertiesPending = false;

        System.Collections.Generic.Dictionary<ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute, System.Collections.Generic.List<ZenviNor.FileFormats.Cad.CadParameters.CadParameter>>.Enumerator enumerator = OrderHeaderProperties(header.HeaderProperties).GetEnumerator();

        try
        {
            while (enumerator.MoveNext())
            {
                // A new matcher holds the current entry so that its MatchesAttribute method can
                // serve as the Predicate for FindAll.
                var matcher = new DwgHeaderWriter2.HeaderEntryMatcher();
                matcher.entry = enumerator.Current;

                // A count of zero means the key is not in the skip list, so only then is the
                // property written.
                if (skippedAttributes.FindAll(new System.Predicate<ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute>(
                    matcher.MatchesAttribute)).Count
                    <= 0)
                {
                    // Properties are compared and written by the enum member's name, not by its
                    // numeric value.
                    string name = matcher.entry.Key.ToString();

                    if (name == ResourceStrings2.GetString(-923320258))
                    {
                        handleSeedWritten = true;
                    }
                    else if (name == ResourceStrings2.GetString(-923320305))
                    {
                        customPropertiesPending = true;
                    }

                    // Each name is written with a resource prefix, and one specific name is
                    // swapped for a different resource string before it is written.
                    writer.WriteAttribute(9, ResourceStrings2.GetString(-923331288)
                                  + (name == ResourceStrings2.GetString(-923320291) ? ResourceStrings2.GetString(-923319827) : name));

                    foreach (ZenviNor.FileFormats.Cad.CadParameters.CadParameter parameter in matcher.entry.Value)
                    {
                        // Each parameter is written under its own Type code, in list order.
                        writer.WriteAttribute(parameter.Type, parameter, true);
                    }

                    // Custom properties follow right after the parameters of the triggering
                    // property, and the flag is cleared so they are written once.
                    if (customPropertiesPending)
                    {
                        WriteCustomProperties(header.GetCustomProperties(), writer);
                        customPropertiesPending = false;
                    }
                }
            }
        }
        finally
        {
            // Disposing in finally releases the enumerator even when writing throws partway
            // through.
            enumerator.Dispose();
        }

        // The fallback pair is written after all properties, only if the tracked name was never
        // met in the written set. A skipped or absent property counts as not met.
        if (!handleSeedWritten)
        {
            writer.WriteAttribute(9, ResourceStrings2.GetString(-923319811));
            writer.WriteAttribute(5, ResourceStrings2.GetString(-923319859));
        }

        writer.WriteAttribute(0, ResourceStrings2.GetString(-923320121));
    }

    /// <summary>
    /// Builds a new dictionary and leaves the input unchanged. Render iterates the result, so the
    /// order of the Add calls here sets the intended output order.
    /// </summary>
    private System.Collections.Generic.Dictionary<ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute, System.Collections.Generic.List<ZenviNor.FileFormats.Cad.CadParameters.CadParameter>> OrderHeaderProperties(System.Collections.Generic.Dictionary<ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute, System.Collections.Generic.List<ZenviNor.FileFormats.Cad.CadParameters.CadParameter>> properties)
    {
        var ordered = new System.Collections.Generic.Dictionary<ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute,
                            System.Collections.Generic.List<ZenviNor.FileFormats.Cad.CadParameters.CadParameter>>();

        // ACADVER goes first, but only when the input has it.
        if (properties.ContainsKey(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.ACADVER))
        {
            ordered.Add(
                ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.ACADVER,
                properties[ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.ACADVER]);
        }

        System.Collections.Generic.List<ZenviNor.FileFormats.Cad.CadParameters.CadParameter> codePage;

        // DWGCODEPAGE is always present in the result. When the input lacks it, a single Cad003
        // string parameter holding a resource default is created for this call.
        if (!properties.ContainsKey(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DWGCODEPAGE))
        {
            codePage =
            new System.Collections.Generic.List<ZenviNor.FileFormats.Cad.CadParameters.CadParameter>();

            codePage.Add(
            new ZenviNor.FileFormats.Cad.CadParameters.CadStringParameter(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad003) {
                Value = ResourceStrings2.GetString(-923319841)
            });
        }
        else
        {
            codePage = properties[ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DWGCODEPAGE];
        }

        ordered.Add(
            ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DWGCODEPAGE,
            codePage);

        // LASTSAVEDBY follows the code page, again only when present.
        if (properties.ContainsKey(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.LASTSAVEDBY))
        {
            ordered.Add(
                ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.LASTSAVEDBY,
                properties[ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.LASTSAVEDBY]);
        }

        foreach (
            System.Collections.Generic.KeyValuePair<ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute,
                System.Collections.Generic.List<ZenviNor.FileFormats.Cad.CadParameters.CadParameter>>
                pair
            in properties)
        {
            // Keys already placed above are skipped, because a second Add with the same key would
            // throw ArgumentException.
            if (ordered.ContainsKey(pair.Key)) continue;

            ordered.Add(
                pair.Key,
                pair.Value);
        }

        return ordered;
    }

    /// <summary>
    /// Each custom property becomes four entries: a code-9 label, the key under code 1, a second
    /// code-9 label and the value under code 1. An empty dictionary writes nothing.
    /// </summary>
    private void WriteCustomProperties(System.Collections.Generic.Dictionary<string, string> properties, CadFileWriter writer)
    {
        foreach (System.Collections.Generic.KeyValuePair<string, string> property in properties)
        {
            writer.WriteAttribute(9, ResourceStrings2.GetString(-923319889));
            writer.WriteAttribute(1, property.Key);
            writer.WriteAttribute(9, ResourceStrings2.GetString(-923319930));
            writer.WriteAttribute(1, property.Value);
        }
    }

    private sealed class HeaderEntryMatcher
    {
        public System.Collections.Generic.KeyValuePair<ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute,
            System.Collections.Generic.List<ZenviNor.FileFormats.Cad.CadParameters.CadParameter>>
            entry;

        internal bool MatchesAttribute(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute attribute)
        {
            return attribute == entry.Key;
        }
    }
}
