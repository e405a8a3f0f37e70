/*
 * Drawing entities that can be annotated, each exposing a default 3D point alongside the
 * IDrawingEntity members.
 */
namespace ZenviNor.Annotations
{
    using System.Runtime.InteropServices;
    using ZenviNor.Primitives;

    [ComVisible(false)]
    public interface IAnnotateable : IDrawingEntity
    {
        Point3D DefaultPoint { get; }
    }
}
