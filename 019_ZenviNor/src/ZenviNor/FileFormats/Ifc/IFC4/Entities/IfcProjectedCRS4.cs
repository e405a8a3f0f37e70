using System.Numerics;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor;
using ZenviNor.FileFormats.Ifc;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>Generated representation of type IfcProjectedCRS</summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcProjectedCRS4 : IfcCoordinateReferenceSystem4
    {
        #region Fields
        private IfcIdentifier4 _mapProjection;
        private IfcIdentifier4 _mapZone;
        private IfcNamedUnit4 _mapUnit;
        #endregion

        #region Properties
        [EntityAttribute]
        public IfcIdentifier4 MapProjection { get { return this._mapProjection; } set { this._mapProjection = value; } }
        [EntityAttribute]
        public IfcIdentifier4 MapZone { get { return this._mapZone; } set { this._mapZone = value; } }
        [EntityAttribute]
        public IfcNamedUnit4 MapUnit { get { return this._mapUnit; } set { this._mapUnit = value; } }
        #endregion
    }
}
