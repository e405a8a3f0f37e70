/*
 * Creates a fresh IFC4X3 IfcIndexedTriangleTextureMap4X3 entity on each GetEntity call, as an
 * IEntityProvider2.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class IndexedTriangleTextureMapFactory : IEntityProvider2
{
    /// <summary>
    /// Возвращает результат работы делегата
    /// </summary>
    public IIfcEntity GetEntity()
    {
        return new IfcIndexedTriangleTextureMap4X3();
    }
}
