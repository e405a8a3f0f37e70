using System;
using System.Xml.Serialization;
using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities {
    ///<summary>
    /// EXPRESS: ENTITY IfcSpace
    ///   SUBTYPE OF (IfcSpatialStructureElement);
    ///      InteriorOrExteriorSpace : OPTIONAL IfcInternalOrExternalEnum;
    ///      ElevationWithFlooring   : OPTIONAL IfcLengthMeasure;
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcSpace2X3 : IfcSpatialStructureElement2X3
    {
        private Nullable<IfcInternalOrExternalEnum2X3> interiorOrExteriorSpace;
        private IfcLengthMeasure2X3 elevationWithFlooring;

        [EntityAttributeAttribute]
        public Nullable<IfcInternalOrExternalEnum2X3> InteriorOrExteriorSpace
        {
            get { return this.interiorOrExteriorSpace; }
            set { this.interiorOrExteriorSpace = value; }
        }
        
        [EntityAttributeAttribute]
        public IfcLengthMeasure2X3 ElevationWithFlooring
        {
            get { return this.elevationWithFlooring; }
            set { this.elevationWithFlooring = value; }
        }
        /// <summary>
        /// Tests whether the covering relationship refers to this space.
        /// </summary>
        private bool CoversThisSpace(IfcRelCoversSpaces2X3 a) {
        if ((object)a.RelatedSpace != null) {
        return a.RelatedSpace.Equals(this);
        }
        return false;
        }
        /// <summary>
        /// Tests whether the space boundary belongs to this space.
        /// </summary>
        private bool BoundsThisSpace(IfcRelSpaceBoundary2X3 a) {
        if ((object)a.RelatingSpace != null) {
        return a.RelatingSpace.Equals(this);
        }
        return false;
        }
    }
}
