/*
 * Returns the location point of a Cad2DVertex or a Cad3DVertex, and null for any other entity,
 * including null.
 */
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadObjects.Vertices;

namespace ZenviNor.FileFormats.Cad.CadObjects.Helpers
{
    [ComVisible(false)]
    public static class Cad2DPointHelper
    {
        internal static Cad2DPoint GetPoint(CadEntityBase item)
        {
            Cad2DPoint result;
            if (item is Cad2DVertex)
                result = ((Cad2DVertex)item).LocationPoint;
            else if (item is Cad3DVertex)
                result = ((Cad3DVertex)item).LocationPoint;
            else
                result = null;
            return result;
        }
    }
}
