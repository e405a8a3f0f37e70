using System.Numerics;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor;
using ZenviNor.FileFormats.Ifc;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>Generated representation of type IfcProfileProperties</summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcProfileProperties4 : IfcExtendedProperties4
    {
        #region Fields
        private IfcProfileDef4 _profileDefinition;
        #endregion

        #region Properties
        [EntityAttribute]
        public IfcProfileDef4 ProfileDefinition { get { return this._profileDefinition; } set { this._profileDefinition = value; } }
        #endregion
    }
}
