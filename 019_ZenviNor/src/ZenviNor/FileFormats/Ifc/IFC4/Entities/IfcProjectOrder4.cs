using System.Numerics;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor;
using ZenviNor.FileFormats.Ifc;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>Generated representation of type IfcProjectOrder</summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcProjectOrder4 : IfcControl4
    {
        #region Fields
        private IfcProjectOrderTypeEnum4? _predefinedType;
        private IfcLabel4 _status;
        private IfcText4 _longDescription;
        #endregion

        #region Properties
        [EntityAttribute]
        public IfcProjectOrderTypeEnum4? PredefinedType { get { return this._predefinedType; } set { this._predefinedType = value; } }
        [EntityAttribute]
        public IfcLabel4 Status { get { return this._status; } set { this._status = value; } }
        [EntityAttribute]
        public IfcText4 LongDescription { get { return this._longDescription; } set { this._longDescription = value; } }
        #endregion
    }
}
