using System.CodeDom.Compiler;
using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
    
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    ///<summary>
    /// Entity IfcElementAssembly definition.
    ///</summary>
    ///<remarks>
    /// The IfcElementAssembly describes an assembly that relates to the composition of a building element (being an AEC element). Examples are staircases, ramp and roof assemblies. Assemblies own their specific geometric representation which typically include the geometric representation of all parts of the assembly, e.g. for a staircase it will include the geometric representations of the stair, of the flights, and of each individual tread. The individual components of an assembly will normally belong to the same IfcBuildingStorey as the assembly itself; if however one component of the assembly belongs to a different storey, it will be assigned explicitly at this different IfcBuildingStorey and at that level will be described using an element projection only. The IfcElementAssembly may contain Openings through other building elements (walls, floors or roofs), and therefore also may host Fillings, e.g. a Door or Window.
    /// 
    ///  HISTORY : : New entity in IFC2x Edition 3
    /// 
    /// Definition from IAI: 
    ///#HIDECONTENT
    /// 
    /// NOTE Fillings are defined via the spatial containment relationship IfcRelContainedInSpatialStructure, not via element containment.
    /// 
    /// NOTE Placement transformation. The placement (IfcPlacement) of an assembly will be into the same world coordinate system as those of all related instance of IfcProduct.
    /// </remarks>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcElementAssembly : IfcElement
    {
        /// <summary>
        /// The object path of the individual elements of the assembly from/to a common placement reference. The enumeration defines whether the placement of the individual elements should be defined along a horizontal path, a vertical path, a curve path or at random.
        /// </summary>
        private IfcAssemblyPlaceEnum? fdlv;
        /// <summary>
        /// Gets or sets the assembly place.
        /// </summary>
        /// <value>
        /// The assembly place.
        /// </value>
        [IfcPersistedProperty]
        public IfcAssemblyPlaceEnum? AssemblyPlace
        {
            get
            {
                return this.fdlv;
            }
            set
            {
                this.fdlv = value;
            }
        } 
        /// <summary>
        /// Identifies the predefined types of an element assembly from which the type required may be set.
        /// </summary>
        private IfcElementAssemblyTypeEnum? fdlw;
        /// <summary>
        /// Identifies the predefined types of an element assembly from which the type required may be set.
        /// </summary>
        [IfcPersistedProperty]
        public IfcElementAssemblyTypeEnum? PredefinedType
        {
            get
            {
                return this.fdlw;
            }
            set
            {
                this.fdlw = value;
            }
        } 
    }
}
