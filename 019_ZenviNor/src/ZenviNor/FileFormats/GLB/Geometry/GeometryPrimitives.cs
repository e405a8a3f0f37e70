/*
 * Readonly generic structs that pair one, two or three vertices of type TVertex with a material of
 * type Tmaterial for point, line and triangle primitives. Every public field is readonly, so an
 * instance cannot change after creation.
 */
namespace ZenviNor.FileFormats.GLB.Geometry
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public readonly struct LinePrimitive<TVertex, Tmaterial>
    {
        public readonly TVertex Start;
        public readonly TVertex End;
        public readonly Tmaterial Material;
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    public readonly struct PointPrimitive<TVertex, Tmaterial>
    {
        public readonly TVertex Vertex;
        public readonly Tmaterial Material;
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    public readonly struct TrianglePrimitive<TVertex, Tmaterial>
    {
        public readonly TVertex First;
        public readonly TVertex Second;
        public readonly TVertex Third;
        public readonly Tmaterial Material;
    }
}
