/// <summary>
/// Parses the content property from a node chain, producing either a single keyword value or a
/// ValueList of strings, text and counter records. Expand then rewrites that list for a given node.
/// Parse first checks whether the head node alone stands for the whole value. Otherwise it walks
/// the chain through GetFirstChild, mapping each node by its GetDepth kind and throwing on anything
/// it does not expect. Expand turns code-24 records into looked-up text and code-25 records into
/// formatted counter numbers, drops empty code-21 records and passes all other records through.
/// </summary>
internal sealed class ContentValueParser : PropertyBase
{
    /// <summary>
    /// Six entries, filled once by the static constructor and shared by every instance; Parse looks
    /// up lowered labels here.
    /// </summary>
    private static NamedDictionary<ValueCodeBase> keywords;
    static ContentValueParser()
    {
        ContentValueParser.keywords = new NamedDictionary<ValueCodeBase>();

        ContentValueParser.keywords.Set(StringTable.GetString(1522927038), CssValues.CssValueSet.auaf);
        ContentValueParser.keywords.Set(StringTable.GetString(1522926715), CssValues.CssValueSet.auae);
        ContentValueParser.keywords.Set(StringTable.GetString(1522934972), CssValues.CssValueSet.aujg);
        ContentValueParser.keywords.Set(StringTable.GetString(1522934959), CssValues.CssValueSet.aujh);
        ContentValueParser.keywords.Set(StringTable.GetString(1522934937), CssValues.CssValueSet.auji);
        ContentValueParser.keywords.Set(StringTable.GetString(1522935669), CssValues.CssValueSet.aujj);
    }
    public ContentValueParser()
    {
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override string Name() => StringTable.GetString(1522928570);
    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty2 Category() => CssProperty2.Content;
    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsTerminal() => false;
    public override ValueCodeBase DefaultValue() => CssValues.CssValueSet.auaf;
    public override NamedDictionary<ValueCodeBase> GetKeywordTable() => ContentValueParser.keywords;
    public override ValueCodeBase Parse(INodeTree node, StyleResolver resolver)
    {
        // GetDepth serves as the node's kind throughout. Kind 12 returns atzb at once, whatever
        // follows it in the chain.
        var kind = node.GetDepth();
        switch (kind)
        {
            case 12:
                return CssValues.CssValueSet.atzb;
            case 35:
                var identifier = this.GetKeywordTable().Get(node.GetLabel().ToLowerInvariant());
                // A kind-35 head returns alone only if it maps to auae or auaf. Any other word
                // falls into the loop below, which starts again at this same node and throws if
                // the word is unknown.
                if (identifier != null)
                {
                    if (identifier == CssValues.CssValueSet.auae
                        || identifier == CssValues.CssValueSet.auaf)
                    {
                        return identifier;
                    }
                }
                break;
        }

        // Each node, head included, yields one value, passed to values.ckhk in chain order.
        var values = new ValueList();
        for (; node != null; node = node.GetFirstChild())
        {
            kind = node.GetDepth();
            switch (kind)
            {
                case 24:
                    // Kind 24 becomes a StringLiteral and kind 36 a TextValue, both taken from the
                    // node label.
                    values.ckhk(new StringLiteral(node.GetLabel()));
                    break;
                case 36:
                    values.ckhk(new TextValue(node.GetLabel()));
                    break;
                case 35:
                    // Lookups are case-insensitive because the label is lowered. A word missing
                    // from the table throws via CreateName with the original label.
                    var keyword = this.GetKeywordTable().Get(node.GetLabel().ToLowerInvariant());
                    if (keyword == null)
                    {
                        throw CreateName(node.GetLabel());
                    }
                    values.ckhk(keyword);
                    break;
                case 41:
                    // For kind 41 the lowered path is compared with three fixed strings. The
                    // arguments start at GetNext, not GetFirstChild.
                    var function = node.GetPath().ToLowerInvariant();
                    if (function == StringTable.GetString(1522947611))
                    {
                        // The first form takes exactly one argument node with no GetFirstChild.
                        // Its label becomes a TextValue built with code 24.
                        if (node.GetNext() == null || node.GetNext().GetFirstChild() != null)
                        {
                            throw CreateString(node.GetPath());
                        }
                        values.ckhk(new TextValue(node.GetNext().GetLabel(), (short)24));
                    }
                    else if (function == StringTable.GetString(1522947599))
                    {
                        // The second form needs a kind-35 name, optionally followed by a kind-0
                        // node and a kind-35 style. For example, name alone gives kkn(name, null),
                        // and name, 0, style gives kkn(name, style).
                        var arg = node.GetNext();
                        if (arg == null)
                        {
                            throw CreateString(node.GetPath());
                        }
                        if (arg.GetDepth() != 35)
                        {
                            throw CreateString(node.GetPath());
                        }
                        var name = TextValue.CreateWithCode(arg.GetLabel());
                        TextValue style = null;
                        arg = arg.GetFirstChild();
                        if (arg != null)
                        {
                            if (arg.GetDepth() != 0)
                            {
                                throw CreateString(node.GetPath());
                            }
                            arg = arg.GetFirstChild();
                            if (arg == null || arg.GetDepth() != 35)
                            {
                                throw CreateString(node.GetPath());
                            }
                            style = TextValue.CreateWithCode(arg.GetLabel());
                            arg = arg.GetFirstChild();
                            if (arg != null)
                            {
                                // Any node after the style throws. A kind-35 or kind-36 node is
                                // reported by its label, anything else by the kind-41 node's kind.
                                switch (arg.GetDepth())
                                {
                                    case 35:
                                    case 36:
                                        throw CreateName(arg.GetLabel());
                                    default:
                                        throw CreateShort(node.GetDepth());
                                }
                            }
                        }
                        values.ckhk(new kkn(name, style));
                    }
                    else if (function == StringTable.GetString(1522947836))
                    {
                        // The third form needs a kind-35 name, a kind-0 node and a kind-36 string,
                        // then optionally another kind-0 node and a kind-35 style; it produces
                        // mnc(name, style, separator).
                        var arg = node.GetNext();
                        if (arg == null)
                        {
                            throw CreateString(node.GetPath());
                        }
                        if (arg.GetDepth() != 35)
                        {
                            throw CreateString(node.GetPath());
                        }
                        var name = TextValue.CreateWithCode(arg.GetLabel());
                        // The separator is required.
                        arg = arg.GetFirstChild();
                        if (arg == null || arg.GetDepth() != 0)
                        {
                            throw CreateString(node.GetPath());
                        }
                        arg = arg.GetFirstChild();
                        if (arg == null || arg.GetDepth() != 36)
                        {
                            throw CreateString(node.GetPath());
                        }
                        var separator = TextValue.CreateWithCode(arg.GetLabel());
                        TextValue style = null;
                        arg = arg.GetFirstChild();
                        if (arg != null)
                        {
                            if (arg.GetDepth() != 0)
                            {
                                throw CreateString(node.GetPath());
                            }
                            arg = arg.GetFirstChild();
                            if (arg == null || arg.GetDepth() != 35)
                            {
                                throw CreateString(node.GetPath());
                            }
                            style = TextValue.CreateWithCode(arg.GetLabel());
                            arg = arg.GetFirstChild();
                            if (arg != null)
                            {
                                switch (arg.GetDepth())
                                {
                                    case 35:
                                    case 36:
                                        throw CreateName(arg.GetLabel());
                                    default:
                                        throw CreateShort(node.GetDepth());
                                }
                            }
                        }
                        values.ckhk(new mnc(name, style, separator));
                    }
                    else
                    {
                        // Any other path is rejected with the node's kind, and any node kind not
                        // listed goes to ErrorFactory.azbe.
                        throw CreateShort(node.GetDepth());
                    }
                    break;
                default:
                    throw ErrorFactory.azbe(node.GetDepth());
            }
        }
        return values;
    }
    public override ValueCodeBase Expand(StyleNode node, StyleResolver resolver, string kind, StyleScope scope, ValueCodeBase value, int depth)
    {
        // Only ValueList values are rewritten here; other values go to the base Expand.
        var list = value as ValueList;
        if (list != null)
        {
            var result = new ValueList();
            foreach (TypedRecord record in list)
            {
                if (record.GetCode2() == 24)
                {
                    // Code-24 records are looked up by their string value on the node as an
                    // IScopedConfig, and a missing entry becomes an empty string. If the node is
                    // not an IScopedConfig, Expand returns one empty default text and discards
                    // every other record.
                    var config = node as IScopedConfig;
                    if (config == null)
                    {
                        return TextValue.CreateDefault(string.Empty);
                    }

                    var text = config.GetValue(record.GetStringValue());

                    result.ckhk(new TextValue(text == null ? string.Empty : text, 24));
                }
                else if (record.GetCode2() == 25)
                {
                    // A kkn record formats the node's counter value for its first text and this
                    // kind, using the counter style named by its second text.
                    if (record is kkn)
                    {
                        var reference = record.GetReference();
                        int counterValue = node.arub().GetValueForKind(reference.GetFirstText(), kind);
                        var counterStyle = resolver.GetStyles()[reference.GetSecondText()];
                        result.ckhk(new TextValue(counterStyle.Build().pmx(counterValue), 25));
                    }
                    else
                    {
                        var reference = record.GetReference();
                        var counterStyle = resolver.GetStyles()[reference.GetSecondText()];
                        // Other code-25 records build a nested string right to left. The innermost
                        // value goes in first. Then the loop climbs scope owners, and at each
                        // ValueScope holding an entry for the name it inserts the third text and
                        // that level's formatted value in front. Example: with third text "." and
                        // values 1 outer, 2 inner, the result is "1.2".
                        var sb = new System.Text.StringBuilder();
                        int counterValue = node.arub().GetValueForKind(reference.GetFirstText(), kind);
                        sb.Insert(0, counterStyle.Build().pmx(counterValue));
                        var valueScope = node.arub() as ValueScope;
                        valueScope = valueScope.GetScope(reference.GetFirstText());
                        IConfigNode owner;
                        do
                        {
                            owner = valueScope.GetSourceNode().GetOwner();
                            valueScope = (owner as StyleNode).arub() as ValueScope;
                            if (valueScope.TryGetEntryValue(reference.GetFirstText(), out counterValue))
                            {
                                sb.Insert(0, reference.GetThirdText());
                                sb.Insert(0, counterStyle.Build().pmx(counterValue));
                                valueScope = valueScope.GetScope(reference.GetFirstText());
                            }
                        } while (owner.GetPrefix() != StringTable.GetString(1522947820));

                        result.ckhk(new TextValue(sb.ToString(), 25));
                    }
                }
                else if (record.GetCode2() == 21)
                {
                    // Code-21 records survive only with a non-empty string value.
                    if (!string.IsNullOrEmpty(record.GetStringValue()))
                    {
                        result.ckhk(record);
                    }
                }
                else
                {
                    // Every other record passes through unchanged.
                    result.ckhk(record);
                }
            }
            return result;
        }
        return base.Expand(node, resolver, kind, scope, value, depth);
    }
}
