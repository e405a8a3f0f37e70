/*
 * Turns attributes of a document node into rule entries in the log. CollectRules tests one
 * attribute against two values, ignoring case. The first value adds one entry. The second maps
 * another attribute onto fixed symbols, applies the base class's common and output rules, and
 * copies parsed width and height into two properties each. Under one kind of parent, the second
 * value also sets spacing from a numeric attribute. A Full context adds one more entry for any
 * node, and CollectDefaults adds a font list entry.
 */
using System;

internal sealed class RequestRules : AttributeWriterBase
{
    private readonly MatchContext context;

    internal RequestRules(MatchContext context) => this.context = context;

    protected override void CollectRules(IEditableNameTree document, AttributeBuilder log)
    {
        // The editable tree is read through INameTree, while the editable form is what gets passed
        // to the base helpers.
        INameTree tree = (INameTree) document;
        // The two checks are separate ifs on the same attribute, each with an empty default and a
        // case-insensitive comparison.
        if (string.Equals(tree.GetAttribute(StringTable.GetString(1247136171), string.Empty), StringTable.GetString(1247103430), StringComparison.OrdinalIgnoreCase))
        {
            log.Add((PropertyValue) new RuleEntry(StringTable.GetString(1247615198), (Value2) Value2.TextSymbol002));
        }
        if (string.Equals(tree.GetAttribute(StringTable.GetString(1247136171), string.Empty), StringTable.GetString(1247211506), StringComparison.OrdinalIgnoreCase))
        {
            // Lowercased once so that every comparison below uses the lowercased value. If nothing
            // matches, no symbol entry is added and processing continues.
            string lower = tree.GetAttribute(StringTable.GetString(1247604661), string.Empty).ToLowerInvariant();
            // Four values share one symbol. Because the chain is else-if, at most one entry comes
            // from it, and most values set the same property while two set a different one.
            if (lower == StringTable.GetString(1247037715)
                || lower == StringTable.GetString(1247608852)
                || lower == StringTable.GetString(1247736803)
                || lower == StringTable.GetString(1247736781))
            {
                log.Add((PropertyValue) new RuleEntry(StringTable.GetString(1247612037), (Value2) Value2.TextSymbol029));
            }
            else if (lower == StringTable.GetString(1247259707))
            {
                log.Add((PropertyValue) new RuleEntry(StringTable.GetString(1247612037), (Value2) Value2.TextSymbol028));
            }
            else if (lower == StringTable.GetString(1247104941))
            {
                log.Add((PropertyValue) new RuleEntry(StringTable.GetString(1247194453), (Value2) Value2.TextSymbol044));
            }
            else if (lower == StringTable.GetString(1247259727))
            {
                log.Add((PropertyValue) new RuleEntry(StringTable.GetString(1247194453), (Value2) Value2.TextSymbol045));
            }
            else if (lower == StringTable.GetString(1247104922))
            {
                log.Add((PropertyValue) new RuleEntry(StringTable.GetString(1247612037), (Value2) Value2.TextSymbol027));
            }
            else if (lower == StringTable.GetString(1246913992))
            {
                log.Add((PropertyValue) new RuleEntry(StringTable.GetString(1247612037), (Value2) Value2.TextSymbol032));
            }
            else if (lower == StringTable.GetString(1247736787))
            {
                log.Add((PropertyValue) new RuleEntry(StringTable.GetString(1247612037), (Value2) Value2.TextSymbol100));
            }

            // Base-class rules run after the mapped entry, so their entries follow it in the log.
            AttributeWriterBase.ApplyCommonRules(document, log);
            AttributeWriterBase.ApplyOutputRules(document, log);
            // A null result adds nothing. A non-null width is written to two properties.
            Value2 width = Value2.ParseDecimal(tree.GetAttribute(StringTable.GetString(1247736765)));
            if (width != null)
            {
                log.Add((PropertyValue) new RuleEntry(StringTable.GetString(1247618061), width));
                log.Add((PropertyValue) new RuleEntry(StringTable.GetString(1247615968), width));
            }
            // Height follows the same rule as width, with two properties of its own.
            Value2 height = Value2.ParseDecimal(tree.GetAttribute(StringTable.GetString(1247736744)));
            if (height != null)
            {
                log.Add((PropertyValue) new RuleEntry(StringTable.GetString(1247615929), height));
                log.Add((PropertyValue) new RuleEntry(StringTable.GetString(1247615912), height));
            }
            INameTree parent = tree.GetParent();
            // Spacing rules apply only when the parent node's value equals one fixed name.
            if (parent != null && parent.Value() == StringTable.GetString(1247024265))
            {
                int id = CharClass.ParseInteger(tree.GetAttribute(StringTable.GetString(1247103472)));
                // Only a positive number is used. Example: 3 becomes a unit-less length of 3, set
                // on four properties, and four related properties each get the same fixed symbol.
                if (id > 0)
                {
                    Value2 link = new CssLength(id, LengthUnit.Number);
                    log.Add((PropertyValue) new RuleEntry(StringTable.GetString(1247617244), link));
                    log.Add((PropertyValue) new RuleEntry(StringTable.GetString(1247617072), link));
                    log.Add((PropertyValue) new RuleEntry(StringTable.GetString(1247618945), link));
                    log.Add((PropertyValue) new RuleEntry(StringTable.GetString(1247618775), link));
                    log.Add((PropertyValue) new RuleEntry(StringTable.GetString(1247617259), (Value2) Value2.TextSymbol123));
                    log.Add((PropertyValue) new RuleEntry(StringTable.GetString(1247617097), (Value2) Value2.TextSymbol123));
                    log.Add((PropertyValue) new RuleEntry(StringTable.GetString(1247618971), (Value2) Value2.TextSymbol123));
                    log.Add((PropertyValue) new RuleEntry(StringTable.GetString(1247618799), (Value2) Value2.TextSymbol123));
                }
            }
        }
        // Checked outside both attribute branches, so it applies to every node when the context is
        // Full.
        if (this.context == MatchContext.Full)
        {
            log.Add((PropertyValue) new RuleEntry(StringTable.GetString(1247615826), (Value2) Value2.TextSymbol162));
        }
    }

    protected override void CollectDefaults(IEditableNameTree document, AttributeBuilder log)
    {
        // The defaults hold a single entry: a font list built from one encoded name.
        log.Add((PropertyValue) new RuleEntry(StringTable.GetString(1247103138), (MergeResult) new FontItemList((Value2) new EncodableObject(StringTable.GetString(1246925101)))));
    }
}
