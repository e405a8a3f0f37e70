/// <summary>
/// Builds a chain of nodes from a nested variant array. Parse accepts top-level entries of rank 68
/// or 40 and throws on any other rank. ParseSequence walks the items left to right: rank 45 adds an
/// identifier, rank 6 builds a function from the next item, and rank 40 builds a function from the
/// item itself. Each node is combined onto the chain. BuildFunction takes the function key from
/// slot 0 and converts the operands after it through QuavaLioperand. QuavaLioperand maps an
/// operand's rank to a node and then maps the node's depth to a value.
/// </summary>
sealed class FormulaParser2
{
    public FormulaParser2()
    {
    }

    public IIdentifiable Parse(IVariantArray entry)
    {
        // Both accepted ranks are parsed the same way.
        if (entry.GetRank() == 68)
        {
            return ParseSequence(entry);
        }
        else if (entry.GetRank() == 40)
        {
            return ParseSequence(entry);
        }

        throw new CodecException2(string.Format(StringTable.GetString(1522999942), entry.GetRank()));
    }

    public ChainableNodeBase ParseSequence(IVariantArray entry)
    {
        var n = 0;

        ChainableNodeBase path = null;

        // Items of other ranks are skipped, and an empty entry returns null.
        for (; n < entry.GetLength(); n++)
        {
            var m = entry.Slice(n);
            var kind = m.GetRank();
            if (kind == 45)
            {
                if (path == null)
                {
                    path = new IdentifierNode(m.GetKey());
                }
                else
                {
                    path = path.Combine(new IdentifierNode(m.GetKey()));
                }
            }
            else if (kind == 6)
            {
                // The index moves onto the function item, and the loop increment then steps past
                // it. For items of rank 45, 6, X and 45, the chain becomes an identifier, a
                // function built from X, and an identifier.
                m = entry.Slice(n = n + 1);
                if (path == null)
                {
                    path = BuildFunction(m);

                    // A rank-6 marker with no buildable function stops parsing with an error
                    // carrying the item's description.
                    if (path == null)
                    {
                        throw new CodecException2(string.Format(StringTable.GetString(1523015021), m.GetDescription()));
                    }
                }
                else
                {
                    var drawLiness = BuildFunction(m);
                    if (drawLiness == null)
                    {
                        throw new CodecException2(string.Format(StringTable.GetString(1523015021), m.GetDescription()));
                    }
                    else
                    {
                        path = path.Combine(drawLiness);
                    }
                }
            }
            else if (kind == 40)
            {
                if (path == null)
                {
                    path = BuildFunction(m);
                }
                else
                {
                    path = path.Combine(BuildFunction(m));
                }
            }
        }
        return path;
    }

    internal ChainableNodeBase BuildFunction(IVariantArray subEntry)
    {
        // Only lengths 1, 2 and 4 are accepted: a key alone, a key with one operand, or a key with
        // three operands gathered into a ValueList. Any other length throws.
        if (subEntry.GetLength() == 1)
        {
            return FormatHandler.Create(subEntry.Slice(0).GetKey());
        }
        else if (subEntry.GetLength() == 2)
        {
            var entryKey = subEntry.Slice(1);
            var value = this.QuavaLioperand(entryKey);
            return FormatHandler.Create(subEntry.Slice(0).GetKey(), value);
        }
        else if (subEntry.GetLength() == 4)
        {
            // The three operands keep their order in the list. An operand that maps to no value is
            // added as null.
            var entryGroup = new ValueList();
            var m = subEntry.Slice(1);
            var value = this.QuavaLioperand(m);
            entryGroup.Add(value);
            m = subEntry.Slice(2);
            value = this.QuavaLioperand(m);
            entryGroup.Add(value);
            m = subEntry.Slice(3);
            value = this.QuavaLioperand(m);
            entryGroup.Add(value);
            return FormatHandler.Create(subEntry.Slice(0).GetKey(), entryGroup);
        }
        else
        {
            throw new CodecException2(string.Format(StringTable.GetString(1523014987), subEntry.Slice(2).GetKey()));
        }
    }

    internal ValueCodeBase QuavaLioperand(IVariantArray entry)
    {
        INodeTree node = null;
        // Rank selects the node kind: 45 gives a plain string, 105 a quoted string, 31 or 79 a
        // parsed number, and 103 a function node. Any other rank leaves the node null, and null is
        // returned.
        var kind = entry.GetRank();
        if (kind == 45)
        {
            node = OperandBase.CreateString(null, entry.GetKey());
        }
        else if (kind == 105)
        {
            node = OperandBase.CreateQuoted(null, entry.GetKey());
        }
        else if (kind == 31 || kind == 79)
        {
            node = OperandBase.ParseNumber(null, entry);
        }
        else if (kind == 103)
        {
            node = OperandBase.CreateFunction(null, 4, entry.GetKey());
        }
        ValueCodeBase value = null;
        if (node != null)
        {
            // The node's depth chooses the value type and its code; for example depth 23 gives a
            // numeric value with code 2 and depth 44 a measure with code 28. Unlisted depths
            // return null.
            switch (node.GetDepth())
            {
                case 35:
                    value = TextValue.CreateWithCode(node.GetLabel());
                    break;
                case 36:
                    value = TextValue.CreateDefault(node.GetLabel());
                    break;
                case 23:
                    value = new NumericValue(node.GetWeight(), 2);
                    break;
                case 15:
                    value = new NumericValue(node.GetWeight(), 3);
                    break;
                case 16:
                    value = new NumericValue(node.GetWeight(), 4);
                    break;
                case 17:
                    value = new NumericValue(node.GetWeight(), 5);
                    break;
                case 19:
                    value = new NumericValue(node.GetWeight(), 6);
                    break;
                case 20:
                    value = new NumericValue(node.GetWeight(), 7);
                    break;
                case 18:
                    value = new NumericValue(node.GetWeight(), 8);
                    break;
                case 21:
                    value = new NumericValue(node.GetWeight(), 9);
                    break;
                case 22:
                    value = new NumericValue(node.GetWeight(), 10);
                    break;
                case 14:
                    value = new NumericValue(node.GetWeight(), 1);
                    break;
                case 13:
                    // Depth 13 takes its number from GetIndex rather than GetWeight.
                    value = new NumericValue(node.GetIndex(), 1);
                    break;
                case 28:
                    value = new NumericValue(node.GetWeight(), 11);
                    break;
                case 29:
                    value = new NumericValue(node.GetWeight(), 13);
                    break;
                case 30:
                    value = new NumericValue(node.GetWeight(), 12);
                    break;
                case 44:
                    value = new MeasureValue(node.GetWeight(), 28);
                    break;
                case 45:
                    value = new MeasureValue(node.GetWeight(), 29);
                    break;
                case 46:
                    value = new MeasureValue(node.GetWeight(), 30);
                    break;
                case 4:
                    value = new NodeValue(node);
                    break;
                default:
                    break;
            }
        }
        return value;
    }
}
