/*
 * Registers one TagElement as its jump-table child and, whenever OnElementAdded receives a
 * TagElement, appends an EntryItem2 built from it to the list in the ValueHolder exposed by Tree.
 * Reset installs a fresh ValueHolder before the base reset, so entries do not carry over between
 * runs.
 */
#region Namespaces
using System.Text;
#endregion

internal sealed class TagEntryWriter : BaseNode
{
    private ValueHolder tree = null;

    public TagEntryWriter(PixelBufferOptions factory, BaseNode entry) : base(factory, entry)
    {
        this.draw = new byte[][] { Encoding.ASCII.GetBytes(StringTable.DecodeString(2109582172)) };
        this.draw2 = new byte[][] { Encoding.ASCII.GetBytes(StringTable.DecodeString(2109581897)), Encoding.ASCII.GetBytes(StringTable.DecodeString(2109581922)), Encoding.ASCII.GetBytes(StringTable.DecodeString(2109581718)) };

        this.SetJumpTable(new FilterNode[]
        {
            new TagElement(factory, this),
        });
    }

    public ValueHolder Tree()
    {
        return this.tree;
    }
    public void Tree(ValueHolder value)
    {
        this.tree = value;
    }

    public override void Reset()
    {
        this.tree = new ValueHolder();
        base.Reset();
    }
    protected override void ProcessItem(int id)
    {
        base.ProcessItem(id);
    }
    public override void OnElementAdded(object pattern)
    {
        // The as-cast gives null for any other pattern type, which skips the entry and only runs
        // the base handler.
        TagElement compoundBlock = pattern as TagElement;
        if (compoundBlock != null)
        {
            EntryItem2 fileHeaderBlock = new EntryItem2();
            fileHeaderBlock.aezd((object)compoundBlock.kbq());
            fileHeaderBlock.aezd(default(ElementFlag));
            this.Tree().GetValue().Add(fileHeaderBlock);
        }

        base.OnElementAdded(pattern);
    }
}
