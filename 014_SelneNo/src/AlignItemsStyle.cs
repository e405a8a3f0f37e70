/*
 * Read-only style value holding an AlignItems setting and a boolean flag, both fixed at
 * construction; Create is the factory and passes the value code straight to the constructor.
 */
using Aspose.Css.Model.Type;

internal sealed partial class AlignItemsStyle : StyleValueBase
{
    private readonly AlignItems alignItems;
    private readonly bool flagged;

    internal static AlignItemsStyle Create(ValueCodeBase value)
    {
        return new AlignItemsStyle(value);
    }

    public AlignItems GetAlignItems()
    {
        return alignItems;
    }

    public bool IsFlagged()
    {
        return flagged;
    }
}
