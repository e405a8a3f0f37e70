/*
 * Abstract DGN element base that requires every derived element to expose read-only minimum and
 * maximum 3D corner points.
 */
namespace ZenviNor.FileFormats.Dgn.DgnElements
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public abstract class DgnDrawableEntityBase : DgnElementBase
    {
        public abstract ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint MinPoint
        {
            get;
        }

        public abstract ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint MaxPoint
        {
            get;
        }
    }
}
