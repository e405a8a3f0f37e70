/*
 * Splits a font shorthand value into its longhand parts and writes each part separately.
 * CollectBorderRules walks the value's token chain once and sorts each token into one of seven
 * lists. The sorting uses the token's kind code from GetDepth and, for name tokens, lookups in
 * keyword tables taken from the owner's longhand properties. Afterwards it writes the lists in a
 * fixed order, adds a default weight when a size and family come without one, and writes line
 * height only when one was found. A token kind it does not accept throws the exception built by
 * CreateShort.
 */
using System.Collections.Generic;
using System.Drawing;

internal sealed class FontShorthandWriter : ParameterWriterBase {
    public FontShorthandWriter() {
    }
    public override string GetName() {
        return StringTable.GetString(1522946508);
    }
    public override CssProperty2 GetBreakKind() {
        return CssProperty2.Font;
    }
    public override bool IsInherited() {
        return true;
    }
    public override void CollectBorderRules(StyleResolver owner, IWriter value, INodeTree forderElement, bool isDefault) {
        List<INodeTree> styles = new List<INodeTree>();
        List<INodeTree> variants = new List<INodeTree>();
        List<INodeTree> weights = new List<INodeTree>();
        List<INodeTree> stretches = new List<INodeTree>();
        List<INodeTree> sizes = new List<INodeTree>();
        List<INodeTree> families = new List<INodeTree>();
        List<INodeTree> lineHeights = new List<INodeTree>();
        // The keyword tables come from the owner's registered properties. Most are cast to
        // PropertyBase and read through Keywords(), while weight, size and line height are cast to
        // TokenResolver and read through GetEntries(), so those properties must have those types
        // or the cast throws.
        NamedDictionary<ValueCodeBase> styleKeywords = ((PropertyBase)owner.GetPropertyByKey(CssProperty2.FontStyle)).Keywords();
        NamedDictionary<ValueCodeBase> alternatesKeywords = ((PropertyBase)owner.GetPropertyByKey(CssProperty2.FontVariantAlternates)).Keywords();
        NamedDictionary<ValueCodeBase> capsKeywords = ((PropertyBase)owner.GetPropertyByKey(CssProperty2.FontVariantCaps)).Keywords();
        NamedDictionary<ValueCodeBase> eastAsianKeywords = ((PropertyBase)owner.GetPropertyByKey(CssProperty2.FontVariantEastAsian)).Keywords();
        NamedDictionary<ValueCodeBase> ligaturesKeywords = ((PropertyBase)owner.GetPropertyByKey(CssProperty2.FontVariantLigatures)).Keywords();
        NamedDictionary<ValueCodeBase> numericKeywords = ((PropertyBase)owner.GetPropertyByKey(CssProperty2.FontVariantNumeric)).Keywords();
        NamedDictionary<ValueCodeBase> positionKeywords = ((PropertyBase)owner.GetPropertyByKey(CssProperty2.FontVariantPosition)).Keywords();
        NamedDictionary<ValueCodeBase> weightKeywords = ((TokenResolver)owner.GetPropertyByKey(CssProperty2.FontWeight)).GetEntries();
        NamedDictionary<ValueCodeBase> stretchKeywords = ((PropertyBase)owner.GetPropertyByKey(CssProperty2.FontStretch)).Keywords();
        NamedDictionary<ValueCodeBase> sizeKeywords = ((TokenResolver)owner.GetPropertyByKey(CssProperty2.FontSize)).GetEntries();
        NamedDictionary<ValueCodeBase> lineHeightKeywords = ((TokenResolver)owner.GetPropertyByKey(CssProperty2.LineHeight)).GetEntries();
        // The chain under forderElement is detached into a sequence and consumed with an explicit
        // enumerator, because kind 4 also consumes the token after it.
        IEnumerator<INodeTree> enumerator = OperandBase.DetachChain(forderElement).GetEnumerator();
        while (enumerator.MoveNext()) {
            INodeTree element = enumerator.Current;
            short kind = element.GetDepth();
            switch (kind) {
                case 35: {
                        // Names are compared in lower case and tested in a fixed order: style,
                        // then the six variant tables, then weight, stretch and size. Style takes
                        // only the first matching name, so a second style keyword falls through to
                        // the later tests and, if none match, becomes part of the family.
                        string name = element.GetLabel().ToLowerInvariant();
                        if (styles.Count == 0 && styleKeywords.Get(name) != null) {
                            styles.Add(element);
                        }
                        else if (alternatesKeywords.Get(name) != null || capsKeywords.Get(name) != null || eastAsianKeywords.Get(name) != null || ligaturesKeywords.Get(name) != null || numericKeywords.Get(name) != null || positionKeywords.Get(name) != null) {
                            variants.Add(element);
                        }
                        else if (weightKeywords.Get(name) != null) {
                            weights.Add(element);
                        }
                        else if (stretchKeywords.Get(name) != null) {
                            stretches.Add(element);
                        }
                        else if (sizeKeywords.Get(name) != null) {
                            sizes.Add(element);
                        }
                        else if (owner.GetViewport().IsSystemFont(name)) {
                            Font font = owner.GetViewport().GetSystemFont(name);
                            families.Add(OperandBase.CreateQuoted(null, font.FontFamily.Name));
                            sizes.Add(OperandBase.CreateFloat(null, 21, font.SizeInPoints));
                        }
                        else {
                            families.Add(element);
                        }
                        break;
                    }

                case 0:
                case 36: {
                        families.Add(element);
                        break;
                    }

                case 13: {
                        // Kind 13 tokens count as weights only when GetIndex is a multiple of 100
                        // from 100 to 900; any other value is dropped without an error.
                        switch (element.GetIndex()) {
                            case 100:
                            case 200:
                            case 300:
                            case 400:
                            case 500:
                            case 600:
                            case 700:
                            case 800:
                            case 900: {
                                    weights.Add(element);
                                    break;
                                }
                        }

                        break;
                    }

                // Kinds 14 through 23 all go to the size list.
                case 14:
                case 15:
                case 16:
                case 17:
                case 18:
                case 19:
                case 20:
                case 21:
                case 22:
                case 23: {
                        sizes.Add(element);
                        break;
                    }

                // A kind 12 token is added to five lists at once, so that single token is written
                // for style, variant, weight, stretch and size alike.
                case 12: {
                        styles.Add(element);
                        variants.Add(element);
                        weights.Add(element);
                        stretches.Add(element);
                        sizes.Add(element);
                        break;
                    }

                case 4: {
                        // Kind 4 must be followed by the line-height token, and a missing follower
                        // throws. A following name must be a line-height keyword or it throws,
                        // while kinds 12 through 23 are taken as they are; any other kind is
                        // consumed and dropped without an error.
                        if (!enumerator.MoveNext()) {
                            throw CreateShort(element.GetDepth());
                        }
                        element = enumerator.Current;
                        short nextKind = element.GetDepth();
                        switch (nextKind) {
                            case 35: {
                                    string nextName = element.GetLabel().ToLowerInvariant();
                                    if (lineHeightKeywords.Get(nextName) != null) {
                                        lineHeights.Add(element);
                                    }
                                    else {
                                        throw CreateShort(element.GetDepth());
                                    }

                                    break;
                                }

                            case 12:
                            case 14:
                            case 15:
                            case 16:
                            case 17:
                            case 18:
                            case 19:
                            case 20:
                            case 21:
                            case 22:
                            case 23:
                            case 13: {
                                    lineHeights.Add(element);
                                    break;
                                }
                        }

                        break;
                    }

                // Any other kind is rejected with the exception CreateShort builds from that kind.
                default: {
                        throw CreateShort(element.GetDepth());
                    }
            }
        }

        // Each list is passed to WriteProperty even when empty, with isDefault handed through
        // unchanged.
        WriteProperty(value, StringTable.GetString(1522936221), styles, isDefault);
        WriteProperty(value, StringTable.GetString(1522936204), variants, isDefault);
        // When a size and a family are present but no weight was given, a default weight token
        // from the string table is added before the weights are written.
        if (sizes.Count != 0 && families.Count != 0 && weights.Count == 0) {
            weights.Add(OperandBase.CreateString(null, StringTable.GetString(1522927038)));
        }

        WriteProperty(value, StringTable.GetString(1522935929), weights, isDefault);
        WriteProperty(value, StringTable.GetString(1522936224), stretches, isDefault);
        WriteProperty(value, StringTable.GetString(1522938718), sizes, isDefault);
        WriteProperty(value, StringTable.GetString(1522936281), families, isDefault);
        // Line height is written only when the value supplied one.
        if (lineHeights.Count != 0) {
            WriteProperty(value, StringTable.GetString(1522935861), lineHeights, isDefault);
        }
    }
}
