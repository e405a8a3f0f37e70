using System.Numerics;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor;
using ZenviNor.FileFormats.Ifc;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>Generated representation of type IfcProjectionElement</summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcProjectionElement4 : IfcFeatureElementAddition4
    {
        #region Fields
        private IfcProjectionElementTypeEnum4? _predefinedType;
        #endregion

        #region Properties
        [EntityAttribute]
        public IfcProjectionElementTypeEnum4? PredefinedType { get { return this._predefinedType; } set { this._predefinedType = value; } }
        #endregion
    }
}
