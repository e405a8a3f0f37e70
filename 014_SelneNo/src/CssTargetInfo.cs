/*
 * Create builds an instance from a ValueCodeBase; the name and TargetName are readonly and exposed
 * only through getters.
 */
using Aspose.Css.Model.Type;

internal sealed partial class CssTargetInfo : StyleValueBase
{
    private readonly string name;
    private readonly TargetName targetName;

    internal static CssTargetInfo Create(ValueCodeBase value)
    {
        return new CssTargetInfo(value);
    }

    public TargetName GetTargetName()
    {
        return targetName;
    }

    public string GetName()
    {
        return name;
    }
}
