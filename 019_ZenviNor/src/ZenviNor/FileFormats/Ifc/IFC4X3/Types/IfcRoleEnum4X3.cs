using System.Runtime.InteropServices;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcRoleEnum4X3
    {
        ARCHITECT,
        BUILDINGOPERATOR,
        BUILDINGOWNER,
        CIVILENGINEER,
        CLIENT,
        COMMISSIONINGENGINEER,
        CONSTRUCTIONMANAGER,
        CONSULTANT,
        CONTRACTOR,
        COSTENGINEER,
        ELECTRICALENGINEER,
        ENGINEER,
        FACILITIESMANAGER,
        FIELDCONSTRUCTIONMANAGER,
        MANUFACTURER,
        MECHANICALENGINEER,
        OWNER,
        PROJECTMANAGER,
        RESELLER,
        STRUCTURALENGINEER,
        SUBCONTRACTOR,
        SUPPLIER,
        USERDEFINED
    }
}
