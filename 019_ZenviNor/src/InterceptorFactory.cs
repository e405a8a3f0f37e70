/*
 * Creates a new IFC4 interceptor entity each time GetEntity is called.
 */
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class InterceptorFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new IfcInterceptor4();
    }
}
