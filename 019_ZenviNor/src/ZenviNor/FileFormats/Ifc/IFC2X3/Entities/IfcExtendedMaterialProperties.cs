using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// The extended material properties can be used to assign a collection of properties to a material that are specific to the material. They are used in addition to the material common properties already available in IfcMaterialProperties. Note that the description attribute is of ifctext data type and can handle some additional format information where it is needed.
    /// </summary>
    /// <remarks>
    /// IFC definition: 'IfcExtendedMaterialProperties;' 'ENTITY IfcExtendedMaterialProperties   SUBTYPE OF IfcMaterialProperties;   ExtendedProperties  :OPTIONAL   SET of IfcProperty; Description :OPTIONAL   IfcText;   Name  :  IfcLabel; END_ENTITY;'
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcExtendedMaterialProperties : IfcMaterialProperties
    {
        #region Explicit attribute fields
        private IfcCollection<IfcProperty> mExtendedProperties;
        private IfcText mDescription;
        private IfcLabel mName;
        #endregion
        
       #region Explicit attribute properties
        [PropertyAttribute]
        [CollectionItemType(ItemType = typeof(IfcProperty))]
        public IfcCollection<IfcProperty> ExtendedProperties {
            get { return mExtendedProperties; }
            set { mExtendedProperties = value; }
        }
        
        [PropertyAttribute]
        public IfcText Description {
            get { return mDescription; }
            set { mDescription = value; }
        }
        
        [PropertyAttribute]
        public IfcLabel Name {
            get { return mName; }
            set { mName = value; }
        }
        #endregion
    }
}
