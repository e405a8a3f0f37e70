using ZenviNor.FileFormats.Cad.CadConsts;

namespace ZenviNor.FileFormats.Cad.CadObjects
{
    /// <summary>
    ///     CAD OBJECT_PTR structure.
    /// </summary>
    /// <tree>
    ///     <cad_tree object="OBJECT_PTR"></cad_tree>
    /// </tree>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CadObjectPtr : CadBaseObject
    {
        /// <summary>
        ///     Default constructor.
        /// </summary>
        public CadObjectPtr()
        {
            // The type name must be set here so the object is written and recognised as
            // OBJECT_PTR.
            SetTypeName(CadObjectTypeName.OBJECT_PTR);
        }
    }
}
