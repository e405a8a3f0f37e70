/// <summary>
/// Holds one shared IVariantArray, Zero: a WrapperNode around LayoutConstants.ZeroValue.
/// </summary>
internal sealed class Defaults10
{
    public static readonly IVariantArray Zero = new WrapperNode(LayoutConstants.ZeroValue);
}
