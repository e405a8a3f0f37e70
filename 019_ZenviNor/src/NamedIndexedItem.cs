/// <summary>
/// XML binding element whose description and index are resolved lazily from its children. The
/// description comes from a non-empty font name reached through a FormatDetector3 child, and the
/// index comes from the last DeflateFilterNode child that carries a non-negative index. A failed
/// lookup keeps the null or -1 default, so it is tried again on the next call.
/// </summary>
internal sealed class NamedIndexedItem : XmlBindingElement, IDescribed2
{
    private string description;

    private int index;

    private AttributeResolver[] descriptors = new AttributeResolver[]
    {
        new FormatDetector3()
    };

    internal NamedIndexedItem() : base()
    {
        this.index = -1;
    }

    internal NamedIndexedItem(TreeNode8 node) : base(node)
    {
        this.index = -1;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string GetDescription()
    {
        // A null description is not cached, so an unresolved description is looked up again on
        // every call.
        if (this.description == null)
        {
            FormatDetector3 detector = this.GetChildMap()[new FormatDetector3().GetAttributeName()] as FormatDetector3;
            this.ResolveDescription(detector);
        }
        return this.description;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override string GetElementName()
    {
        return ResourceStrings2.GetString(-923398074);
    }

    internal int ResolveIndex()
    {
        // Any value at or below -1 means unresolved; once a child supplies a non-negative index,
        // later calls return it without scanning.
        if (this.index <= -1)
        {
            foreach (TreeNode8 child in this.GetChildren())
            {
                if (!(child is DeflateFilterNode))
                {
                    continue;
                }
                // Each matching child overwrites the index, so with children holding 2 and then 5
                // the result is 5.
                this.AttachChild(child);
            }
        }
        return this.index;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override AttributeResolver[] GetChildDescriptors()
    {
        AttributeResolver[] result = this.descriptors;
        return result;
    }

    internal override XmlBindingElement CreateChild(TreeNode8 node)
    {
        TreeNode8 source = node;
        NamedIndexedItem child = new NamedIndexedItem(source);
        return child;
    }

    internal override void AttachChild(TreeNode8 node)
    {
        if (!(node is DeflateFilterNode))
        {
            return;
        }
        this.AttachChild((DeflateFilterNode)node);
    }

    private void AttachChild(DeflateFilterNode node)
    {
        if (node == null)
        {
            return;
        }
        // A negative child index is ignored and leaves any earlier value in place.
        if (node.ResolveIndex() <= -1)
        {
            return;
        }
        this.index = node.ResolveIndex();
    }

    private void ResolveDescription(FormatDetector3 detector)
    {
        if (detector == null)
        {
            return;
        }
        ImageProbe probe = detector.Resolve(this.GetElement()) as ImageProbe;
        if (probe == null)
        {
            return;
        }
        if (string.IsNullOrEmpty(probe.GetFontName()))
        {
            return;
        }
        this.description = probe.GetFontName();
    }
}
