/*
 * Returns a new IFC4 IfcModulusOfLinearSubgradeReactionMeasure4 on each GetIfcType call, serving
 * as an IIfcTypeProvider.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

internal sealed class ModulusOfSubgradeReactionTypeFactory : IIfcTypeProvider
{
    /// <summary>
    /// Возвращает результат работы делегата
    /// </summary>
    public IIfcType GetIfcType()
    {
        return new IfcModulusOfLinearSubgradeReactionMeasure4();
    }
}
