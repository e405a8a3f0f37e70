/*
 * Returns a fresh IfcDraughtingPreDefinedCurveFont4 entity from every GetEntity call through
 * IEntityProvider2.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class DraughtingCurveFontFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcDraughtingPreDefinedCurveFont4();
    }
}
