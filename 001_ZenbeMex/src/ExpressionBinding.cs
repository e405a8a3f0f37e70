internal sealed partial class ExpressionBinding : ITypedValue, ITypeInfo
{
    /// <summary>
    /// The only constructor is private, so instances can only be made from inside this class. It
    /// copies all seven arguments into readonly fields as given, with no null checks, so no field
    /// can be reassigned afterwards.
    /// </summary>
    private ExpressionBinding(IDataNode node, PackageIndex package, IDataNode parentNode, Argument2 argument, ExpressionBinding.BindingMode mode, bool isOptional, object tag)
    {
        this.node = node;
        this.package = package;
        this.parentNode = parentNode;
        this.argument = argument;
        this.mode = mode;
        this.isOptional = isOptional;
        this.tag = tag;
    }
    private readonly IDataNode node;
    private readonly PackageIndex package;
    private readonly IDataNode parentNode;
    private readonly Argument2 argument;
    private readonly ExpressionBinding.BindingMode mode;
    private readonly bool isOptional;
    private readonly object tag;
}
