using System;
using System.ComponentModel;
using System.Xml.Serialization;
using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities {
    ///<summary>
    /// Defines an aspect of a shape representation of a product. An instance of IfcShapeAspect defines additional attributes which are constant for the particular shape aspect.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcShapeAspect2X3 : IfcEntityBase
    {
        private IfcCollection<IfcShapeModel2X3> shapeRepresentations;
        private IfcLabel2X3 name;
        private IfcText2X3 description;
        private Nullable<bool> productDefinitional;
        private IfcProductDefinitionShape2X3 partOfProductDefinitionShape;

        [EntityAttributeAttribute]
        [TypeReference(TargetType = typeof(IfcShapeModel2X3))]
        public IfcCollection<IfcShapeModel2X3> ShapeRepresentations
        {
            get { return this.shapeRepresentations; }
            set { this.shapeRepresentations = value; }
        }
        
        [EntityAttributeAttribute]
        public IfcLabel2X3 Name
        {
            get { return this.name; }
            set { this.name = value; }
        }
        
        [EntityAttributeAttribute]
        public IfcText2X3 Description
        {
            get { return this.description; }
            set { this.description = value; }
        }
        
        [EntityAttributeAttribute]
        public Nullable<bool> ProductDefinitional
        {
            get { return this.productDefinitional; }
            set { this.productDefinitional = value; }
        }
        
        [EntityAttributeAttribute]
        public IfcProductDefinitionShape2X3 PartOfProductDefinitionShape
        {
            get { return this.partOfProductDefinitionShape; }
            set { this.partOfProductDefinitionShape = value; }
        }
    }
}
