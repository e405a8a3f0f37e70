/*
 * Defines a subclass of the base manager that sets its own type name, adds an optional nullable
 * flag, and reports its own object-type code.
 */
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.Dwg.Generic;

namespace ZenviNor.FileFormats.Cad.CadObjects.PersSubentManager
{
    [ComVisible(false)]
    public class CadAcDbAssocPersSubentManager : CadAcDbPersSubentManager
    {
        public CadAcDbAssocPersSubentManager()
        {
            // The base constructor runs first, setting the base type name and an empty list; this
            // line then overwrites that name.
            TypeName = CadObjectTypeName.ACDBASSOCPERSSUBENTMANAGER;
        }

        /// <summary>
        /// Nullable, so an absent optional value stays null instead of defaulting to false.
        /// </summary>
        [CadBool(CadEntityAttribute.Cad290, CadParameterType.Optional, "AcDbAssocPersSubentManager")]
        public bool? PersSubentFlag { get; set; }

        internal override Dwg.AcDBObjects.AcDbObjectType GetObjectType()
        {
            return Dwg.AcDBObjects.AcDbObjectType.ACDBASSOCPERSSUBENTMANAGER;
        }
    }
}
