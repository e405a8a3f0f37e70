/*
 * Parser node with two child parsers, ContentCollector and RootBlockBuilder, plus primary and
 * secondary byte patterns built from StringTable entries. When a parsed child is passed to Handle,
 * it keeps ContentCollector's context as the layer and RootBlockBuilder's root block as the style,
 * then passes the child on to the base. ResetState replaces both values before resetting the base.
 */
using System.Text;
internal sealed class SceneState : ExceptionWrappingBase
{
    private ResourceHolder2 layer;
    private ResourceHolder2 style;
    public SceneState(CodecOptions parserSettings, ExceptionWrappingBase parent) : base(parserSettings, parent)
    {
        // Both pattern sets are the ASCII bytes of StringTable entries, stored in fields inherited
        // from ExceptionWrappingBase.
        this.secondaryPatterns = new byte[][]
        {
            Encoding.ASCII.GetBytes(StringTable.GetString(1522878767))
        };
        this.primaryPatterns = new byte[][]
        {
            Encoding.ASCII.GetBytes(StringTable.GetString(1522878747)),
            Encoding.ASCII.GetBytes(StringTable.GetString(1522878967)),
            Encoding.ASCII.GetBytes(StringTable.GetString(1522878944))
        };
        // Handle below matches on these two child types.
        this.SetChildren(new BytePatternNode[]
        {
            new ContentCollector(parserSettings, this),
            new RootBlockBuilder(parserSettings, this)
        });
    }
    public ResourceHolder2 GetLayer()
    {
        return this.layer;
    }
    public void SetLayer(ResourceHolder2 value)
    {
        this.layer = value;
    }
    public ResourceHolder2 GetStyle()
    {
        return this.style;
    }
    public void SetStyle(ResourceHolder2 value)
    {
        this.style = value;
    }
    public override void ResetState()
    {
        // New holders are set before the base reset, so after a reset GetLayer and GetStyle return
        // new holders rather than the previous parse's values or null.
        this.layer = new ResourceHolder2();
        this.style = new ResourceHolder2();
        base.ResetState();
    }
    protected override void AdvanceCounter(int childTypeIndex)
    {
        base.AdvanceCounter(childTypeIndex);
    }
    public override void Handle(object parsedChild)
    {
        // Children are matched by type. A child of neither type leaves both fields unchanged, and
        // base.Handle runs for every child.
        ContentCollector contentCollector = parsedChild as ContentCollector;
        bool flag = contentCollector != null;
        if (flag)
        {
            this.layer = contentCollector.GetContext();
        }
        else
        {
            RootBlockBuilder rootBlockBuilder = parsedChild as RootBlockBuilder;
            bool flag2 = rootBlockBuilder != null;
            if (flag2)
            {
                this.style = rootBlockBuilder.GetRootBlock();
            }
        }
        base.Handle(parsedChild);
    }
}
