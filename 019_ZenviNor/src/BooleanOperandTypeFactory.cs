/// <summary>
/// Gives a new IFC 4 boolean operand select value on each call.
/// </summary>
internal sealed class BooleanOperandTypeFactory : IIfcTypeProvider
{
    /// <summary>
    /// Creates a new instance of the type.
    /// </summary>
    /// <returns>The created type</returns>
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Types.IfcBooleanOperand4();
    }
}
