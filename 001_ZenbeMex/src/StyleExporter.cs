/// <summary>
/// Writes a document's styles part: the default run and paragraph properties, then the latent style
/// entries if the save options ask for them, then each style with its table and conditional parts.
/// WriteStylesPart pushes a part writer onto the context, and every helper writes through
/// context.GetWriter(), so the helpers must run between that push and the matching pop. Style
/// references are written as ids that the context maps from style indices, and all element and
/// attribute names come from StringTable.
/// </summary>
internal static class StyleExporter {
    /// <summary>
    /// The pop comes after EndDocument, so the previous writer is restored only once the part is
    /// complete.
    /// </summary>
    internal static void WriteStylesPart(WriteContext context) {
        DocumentWriter partWriter = context.CreatePartWriter(StringTable.GetString(1247626895), StringTable.GetString(1247626878), context.GetPartSettings().GetNamespace());
        context.PushWriter(partWriter);
        partWriter.WriteBodyEnd();
        WriteDocDefaults(context);
        if (context.GetSaveOptions().GetWriteLatentStyles()) {
            WriteLatentStyles(context);
        }
        WriteStyles(context);
        partWriter.EndDocument();
        context.PopWriter();
    }
    /// <summary>
    /// Writes an outer element with one child for run properties and one for paragraph properties.
    /// Keys 390 and 340 are removed from the default run property bag when they hold 127, before
    /// the run properties are written.
    /// </summary>
    private static void WriteDocDefaults(WriteContext context) {
        ZenbeMex.StyleCollection styles = context.GetDocument().Styles;
        DocumentWriter writer = context.GetWriter();
        writer.StartElement(StringTable.GetString(1247626798));
        writer.StartElement(StringTable.GetString(1247626770));
        PropertyBag4 runProperties = styles.GetDefaultRunProperties();
        RemoveAutoValue(runProperties, 390);
        RemoveAutoValue(runProperties, 340);
        FormatWriter.WriteRunProperties(runProperties, runProperties, context);
        writer.EndElement();
        writer.StartElement(StringTable.GetString(1247626759));
        ValueWriter.WriteContainer(styles.GetDefaultParagraphProperties(), context);
        writer.EndElement();
        writer.EndElement();
    }
    /// <summary>
    /// The stored value is unboxed as an int, so the key must hold an int whenever it is present.
    /// </summary>
    private static void RemoveAutoValue(PropertyBag4 properties, int key) {
        if (properties.Contains(key) && (int)properties[key] == 127) {
            properties.Remove(key);
        }
    }
    /// <summary>
    /// Writes the sheet-level values first; each entry then gets its name plus only the values that
    /// differ from the sheet-level value they are compared with. For example, with a sheet priority
    /// of 99, an entry with priority 99 writes no priority, and one with priority 9 writes 9.
    /// </summary>
    private static void WriteLatentStyles(WriteContext context) {
        StyleSheet latentStyles = context.GetDocument().Styles.GetLatentStyles();
        DocumentWriter writer = context.GetWriter();
        writer.StartElement(StringTable.GetString(1247628141));
        writer.WriteFlag(StringTable.GetString(1247626740), latentStyles.GetSemiHidden());
        writer.WriteElementValue(StringTable.GetString(1247626717), latentStyles.GetPriority());
        writer.WriteFlag(StringTable.GetString(1247626695), latentStyles.GetQuickFormat());
        writer.WriteFlag(StringTable.GetString(1247626665), latentStyles.GetVisible());
        writer.WriteFlag(StringTable.GetString(1247626647), latentStyles.GetUnhideWhenUsed());
        writer.WriteElementValue(StringTable.GetString(1247626628), latentStyles.GetMaxPriority());
        // An empty sheet is reset with ResetLegacy before the loop, and the loop reads the count
        // again on each iteration.
        if (latentStyles.GetStyleCount() <= 0) {
            latentStyles.ResetLegacy();
        }
        for (int index = 0; index < latentStyles.GetStyleCount(); index++) {
            StyleOptions options = latentStyles.GetStyleAt(index);
            string name = WordEnumConverter.FormatStyleIdentifier(options.GetStyleId(), string.Empty);
            // Entries whose identifier gives no name are skipped. Mention, SmartHyperlink, Hashtag
            // and UnresolvedMention are written only when the save options turn on extended
            // styles.
            if (StringHelper.HasValue(name)) {
                if (context.GetSaveOptions().GetWriteExtendedStyles() || options.GetStyleId() != ZenbeMex.StyleIdentifier.Mention && options.GetStyleId() != ZenbeMex.StyleIdentifier.SmartHyperlink && options.GetStyleId() != ZenbeMex.StyleIdentifier.Hashtag && options.GetStyleId() != ZenbeMex.StyleIdentifier.UnresolvedMention) {
                    writer.StartElement(StringTable.GetString(1247626614));
                    writer.WriteAttribute(StringTable.GetString(1247640607), name);
                    if (options.GetIsSemiHidden() != latentStyles.GetSemiHidden()) {
                        writer.WriteFlag(StringTable.GetString(1247626585), options.GetIsSemiHidden());
                    }
                    if (options.GetIsLocked() != latentStyles.GetQuickFormat()) {
                        writer.WriteFlag(StringTable.GetString(1247626570), options.GetIsLocked());
                    }
                    if (options.GetPriority() != latentStyles.GetPriority()) {
                        writer.WriteElementValue(StringTable.GetString(1247626559), options.GetPriority());
                    }
                    if (options.GetIsDefault() != latentStyles.GetVisible()) {
                        writer.WriteFlag(StringTable.GetString(1247626540), options.GetIsDefault());
                    }
                    if (options.GetIsQuickStyle() != latentStyles.GetUnhideWhenUsed()) {
                        writer.WriteFlag(StringTable.GetString(1247626517), options.GetIsQuickStyle());
                    }
                    writer.EndElement();
                }
            }
        }
        writer.EndElement();
    }
    /// <summary>
    /// Styles are written in collection order.
    /// </summary>
    private static void WriteStyles(WriteContext context) {
        ZenbeMex.StyleCollection styles = context.GetDocument().Styles;
        for (int index = 0; index < styles.Count; index++) {
            WriteStyle(context, styles[index]);
        }
    }
    /// <summary>
    /// A style that fails the exportability check, which receives the document's warning callback,
    /// is skipped entirely.
    /// </summary>
    private static void WriteStyle(WriteContext context, ZenbeMex.Style style) {
        if (!CharacterScripts.IsExportable(style, context.GetDocument().WarningCallback, ZenbeMex.WarningSource.Docx)) {
            return;
        }
        DocumentWriter writer = context.GetWriter();
        writer.StartElement(StringTable.GetString(1247636641));
        writer.WriteAttribute(StringTable.GetString(1247638805), EnumTextMaps.FormatStyleType(style.Type));
        // The four built-in identifiers listed get one attribute with a fixed value, and user
        // styles get a different attribute with the same value; other identifiers get neither.
        switch (style.StyleIdentifier) {
        case ZenbeMex.StyleIdentifier.Normal:
        case ZenbeMex.StyleIdentifier.DefaultParagraphFont:
        case ZenbeMex.StyleIdentifier.TableNormal:
        case ZenbeMex.StyleIdentifier.NoList:
            writer.WriteAttribute(StringTable.GetString(1247635935), StringTable.GetString(1247029289));
            break;
        case ZenbeMex.StyleIdentifier.User:
            writer.WriteAttribute(StringTable.GetString(1247626501), StringTable.GetString(1247029289));
            break;
        }
        // The id is the context's mapping of the style's own index.
        writer.WriteAttribute(StringTable.GetString(1247626473), context.GetStyleId(style.GetIstd()));
        writer.WriteOptionalAttribute(StringTable.GetString(1247640607), WordEnumConverter.FormatStyleIdentifier(style.StyleIdentifier, style.Name));
        writer.WriteOptionalAttribute(StringTable.GetString(1247626457), style.Styles.GetAliases(style, false));
        // Based-on, next and linked references are written only for valid indices, and next is
        // also left out when it points back to the style itself.
        if (CharacterScripts.IsValidIstd(style.GetBasedOnIstd())) {
            writer.WriteOptionalAttribute(StringTable.GetString(1247626441), context.GetStyleId(style.GetBasedOnIstd()));
        }
        if (style.GetNextIstd() != style.GetIstd() && CharacterScripts.IsValidIstd(style.GetNextIstd())) {
            writer.WriteOptionalAttribute(StringTable.GetString(1247626425), context.GetStyleId(style.GetNextIstd()));
        }
        if (CharacterScripts.IsValidIstd(style.GetLinkedIstd())) {
            writer.WriteOptionalAttribute(StringTable.GetString(1247626420), context.GetStyleId(style.GetLinkedIstd()));
        }
        writer.WriteElementValue(StringTable.GetString(1247626407), style.AutomaticallyUpdate);
        writer.WriteElementValue(StringTable.GetString(1247626378), style.GetIsHidden());
        writer.WriteIntAttribute(StringTable.GetString(1247626559), style.Priority);
        writer.WriteElementValue(StringTable.GetString(1247626570), style.SemiHidden);
        writer.WriteElementValue(StringTable.GetString(1247626540), style.UnhideWhenUsed);
        writer.WriteElementValue(StringTable.GetString(1247626517), style.IsQuickStyle);
        writer.WriteElementValue(StringTable.GetString(1247626585), style.Locked);
        writer.WriteElementValue(StringTable.GetString(1247626363), style.GetIsPersonal());
        writer.WriteElementValue(StringTable.GetString(1247626346), style.GetIsPersonalCompose());
        writer.WriteElementValue(StringTable.GetString(1247626322), style.GetIsPersonalReply());
        // The rsid is written in hexadecimal, and only when it is non-zero.
        if (style.GetRsid() != 0) {
            writer.WriteOptionalAttribute(StringTable.GetString(1247626308), ContentFormatter.FormatHex(style.GetRsid()));
        }
        // A tab stop list that exists but is empty is removed (key 1140) from the style's
        // paragraph attributes before they are written.
        if (style.GetParagraphAttributes().GetTabStops() != null && style.GetParagraphAttributes().GetTabStops().Count <= 0) {
            style.GetParagraphAttributes().Remove(1140);
        }
        // Character styles get no paragraph properties, while run properties are written for every
        // style type.
        if (style.Type != ZenbeMex.StyleType.Character) {
            ValueWriter.WriteContainer(style.GetParagraphAttributes(), context);
        }
        FormatWriter.WriteRunProperties(style.GetRunAttributes(), style, context);
        // Table styles add table properties, row properties (second argument false), cell
        // properties and each defined conditional style, in that order.
        if (style.Type == ZenbeMex.StyleType.Table) {
            ZenbeMex.TableStyle tableStyle = (ZenbeMex.TableStyle)style;
            TablePropertiesWriter.WriteTableProperties(tableStyle.GetTableProperties(), true, true, context);
            TablePropertiesWriter.WriteTableProperties(tableStyle.GetRowProperties(), false, true, context);
            TableCellFormatter.WriteCellProperties(tableStyle.GetCellProperties(), context);
            foreach (ZenbeMex.ConditionalStyle conditionalStyle in tableStyle.ConditionalStyles.GetDefinedStyles()) {
                WriteConditionalStyle(conditionalStyle, context);
            }
        }
        writer.EndElement();
    }
    /// <summary>
    /// Each property group is written only when it is present, except that table properties are
    /// also written when only cell properties exist.
    /// </summary>
    private static void WriteConditionalStyle(ZenbeMex.ConditionalStyle conditionalStyle, WriteContext context) {
        DocumentWriter writer = context.GetWriter();
        writer.StartElement(StringTable.GetString(1247626295));
        writer.WriteValAttribute(StringTable.GetString(1247638805), WordEnumConverter.FormatTableStyleOptions(conditionalStyle.GetConditionalType()));
        if (conditionalStyle.HasParagraphProperties()) {
            ValueWriter.WriteContainer(conditionalStyle.GetParagraphProperties(), context);
        }
        if (conditionalStyle.HasRunProperties()) {
            FormatWriter.WriteRunProperties(conditionalStyle.GetRunProperties(), conditionalStyle.GetRunProperties(), context);
        }
        if (conditionalStyle.HasTableProperties() || conditionalStyle.HasCellProperties()) {
            TablePropertiesWriter.WriteTableProperties(conditionalStyle.GetTableProperties(), true, true, context);
        }
        if (conditionalStyle.HasRowProperties()) {
            TablePropertiesWriter.WriteTableProperties(conditionalStyle.GetRowProperties(), false, true, context);
        }
        if (conditionalStyle.HasCellProperties()) {
            TableCellFormatter.WriteCellProperties(conditionalStyle.GetCellProperties(), context);
        }
        writer.EndElement();
    }
}
