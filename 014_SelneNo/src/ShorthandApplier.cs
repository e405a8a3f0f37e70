/// <summary>
/// Applies a property to a root writer according to its lowercased name. Five names are handled,
/// and each checks the node's depth before passing either its label or a keyword's mapped string
/// value to a different writer call. Any other name is reported as a CodecException2 through the
/// writer's options rather than thrown.
/// </summary>
internal sealed class ShorthandApplier : IWriter
{
    private IRootWriter writer;
    private static NamedDictionary<ValueCodeBase> values;

    static ShorthandApplier()
    {
        ShorthandApplier.values = new NamedDictionary<ValueCodeBase>();
        // These six keywords are shared by the first and fifth branches, and their mapped values
        // supply the string handed to the writer.
        ShorthandApplier.values.Set(StringTable.GetString(1522927250), CssValues.CssValueSet.aujn);
        ShorthandApplier.values.Set(StringTable.GetString(1522927295), CssValues.CssValueSet.aujo);
        ShorthandApplier.values.Set(StringTable.GetString(1522927101), CssValues.CssValueSet.aubm);
        ShorthandApplier.values.Set(StringTable.GetString(1522927234), CssValues.CssValueSet.aujp);
        ShorthandApplier.values.Set(StringTable.GetString(1522927314), CssValues.CssValueSet.aujq);
        ShorthandApplier.values.Set(StringTable.GetString(1522927299), CssValues.CssValueSet.aujr);
    }

    public ShorthandApplier(IRootWriter writer)
    {
        this.writer = writer;
    }

    public void Write(string name, INodeTree node, bool important)
    {
        string str = name.ToLowerInvariant();
        if (str == StringTable.GetString(1522945549))
        {
            // Only depth 35 nodes are accepted in this branch, while every other branch requires
            // 36. A wrong depth throws the azbe error, and an unknown keyword throws the azbb
            // error.
            if (node.GetDepth() != 35)
                throw ErrorFactory.azbe(node.GetDepth());
            ValueCodeBase value = ShorthandApplier.values.Get(node.GetLabel());
            if (value == null)
                throw ErrorFactory.azbb(node.GetLabel());
            this.writer.djdv(((TypedRecord) value).GetStringValue());
            return;
        }

        if (str == StringTable.GetString(1522999311))
        {
            if (node.GetDepth() != 36)
                throw ErrorFactory.azbe(node.GetDepth());
            this.writer.djdx(node.GetLabel());
            return;
        }

        if (str == StringTable.GetString(1522999538))
        {
            if (node.GetDepth() != 36)
                throw ErrorFactory.azbe(node.GetDepth());
            this.writer.djdw(node.GetLabel());
            return;
        }

        if (str == StringTable.GetString(1522999521))
        {
            // Walks the node and then each first child in turn, adding every label to the djea
            // list. Any node in the chain with another depth throws, after the earlier labels have
            // already been added.
            do
            {
                if (node.GetDepth() != 36)
                    throw ErrorFactory.azbe(node.GetDepth());
                this.writer.djea().Add(node.GetLabel());
                node = node.GetFirstChild();
            }
            while (node != null);
            return;
        }

        if (str == StringTable.GetString(1522999508))
        {
            if (node.GetDepth() != 36)
                throw ErrorFactory.azbe(node.GetDepth());
            ValueCodeBase value = ShorthandApplier.values.Get(node.GetLabel());
            if (value == null)
                throw ErrorFactory.azbb(node.GetLabel());
            this.writer.djdy(((TypedRecord) value).GetStringValue());
            return;
        }

        this.writer.bbhc().atqa().GetOptions().yvo(new CodecException2(string.Format(StringTable.GetString(1522999493), (object) name)));
    }
}
