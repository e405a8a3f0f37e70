/*
 * Adds no state to CadAcDbTextObjectContextData; it only registers its own type-name constant
 * through fokl and reports the matching object-type code.
 */
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

namespace ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData
{
    [ComVisible(false)]
    public class CadAcDbMTextAttributeObjectContextData : CadAcDbTextObjectContextData
    {
        #region Constructors

        /// <summary>
        /// Создать новый объект.
        /// </summary>
        public CadAcDbMTextAttributeObjectContextData()
        {
            // All other state comes from the base class.
            this.fokl(CadObjectTypeName.ACDB_MTEXTATTRIBUTEOBJECTCONTEXTDATA_CLASS);
        }

        #endregion

        internal override AcDbObjectType GetObjectType() => AcDbObjectType.ACDB_MTEXTATTRIBUTEOBJECTCONTEXTDATA_CLASS;
    }
}
