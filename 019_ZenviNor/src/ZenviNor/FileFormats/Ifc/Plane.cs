/*
 * Five viewing directions, chosen through IfcRasterizationOptions.Plane.
 */
namespace ZenviNor.FileFormats.Ifc
{
    public enum Plane
    {
        Front,
        Back,
        Left,
        Right,
        Top,
    }
}
