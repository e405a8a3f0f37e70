using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System; 
using System.CodeDom.Compiler;
using System.Numerics; 
using System.Runtime.InteropServices;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
    /// <summary>
    /// Implementation of IFC4X3 Entity  <strong>IfcElementAssembly</strong> 
    /// <para>
    /// The IfcElementAssembly is a generic element that is an assembly of Elements. For example a bay of of curtain wall might be modelled as an <code>IfcElementAssembly.</code>
    /// </para>
    /// <para>
    /// It is a non-building and non-discipline specific element that is a generalization for building elements or construction elements. It may contain other physical elements from any discipline and is non-specific. In addition it may contain generalized non-geometric elements such as labour, construction equipment, etc.
    /// </para>
    /// <para>
    /// EXPRESS Specification. 
    /// <code>
    /// ENTITY IfcElementAssembly
    /// 	 SUBTYPE OF (IfcElement);
    /// 	AssemblyPlace : OPTIONAL IfcAssemblyPlaceEnum;
    /// 	PredefinedType : OPTIONAL IfcElementAssemblyTypeEnum;
    /// END_ENTITY;
    /// </code>
    /// </para>
    /// <para>
    /// HTML Link: http://www.buildingsmart-tech.org/ifc/IFC4_3/final/HTML/link/ifcelementassembly.htm 
    /// </para>
    /// </summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcElementAssembly4X3 : IfcElement4X3   {
        private Nullable<IfcAssemblyPlaceEnum4X3> assemblyPlace;
        private Nullable<IfcElementAssemblyTypeEnum4X3> predefinedType;
        
        /// <summary>
        /// Get\Sets Implementation of IFC4X3 Entity Attribute <strong>AssemblyPlace</strong> 
        /// <para>
        /// Enumerates the place where the assembly of the elements is activated. In factory, the elements are preassembled into panels than can be easily transported. 
        /// </para>
        /// <para>
        /// EXPRESS Specification. 
        /// <code>
        /// AssemblyPlace : OPTIONAL IfcAssemblyPlaceEnum;
        /// </code>
        /// </para>
        /// </summary>
        [EntityAttributeAttribute]
        public Nullable<IfcAssemblyPlaceEnum4X3> AssemblyPlace {
            get {
                return this.assemblyPlace;
            }
            
            set {
                this.assemblyPlace = value;
            }
        }
        /// <summary>
        /// Get\Sets Implementation of IFC4X3 Entity Attribute <strong>PredefinedType</strong> 
        /// <para>
        /// Identifies the predefined types of a element type from which the type required may be set. For <code>IfcElementAssembly</code> only the USERDEFINED type is defined.
        /// </para>
        /// <para>
        /// EXPRESS Specification. 
        /// <code>
        /// PredefinedType : OPTIONAL IfcElementAssemblyTypeEnum;
        /// </code>
        /// </para>
        /// </summary>
        [EntityAttributeAttribute]
        public Nullable<IfcElementAssemblyTypeEnum4X3> PredefinedType {
            get {
                return this.predefinedType;
            }
            
            set {
                this.predefinedType = value;
            }
        }
    }
}
