/*
 * Creates a fresh IFC4 IfcIndexedPolygonalFaceWithVoids4 entity on each GetEntity call, serving as
 * an IEntityProvider2.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class IndexedPolygonalFaceWithVoidsFactory : IEntityProvider2
{
    /// <summary>
    /// Возвращает результат работы делегата
    /// </summary>
    public IIfcEntity GetEntity()
    {
        return new IfcIndexedPolygonalFaceWithVoids4();
    }
}
