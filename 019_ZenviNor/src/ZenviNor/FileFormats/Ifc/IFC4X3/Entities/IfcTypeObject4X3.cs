using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// Definition from IFC4.3.ADD1. The IfcTypeObject defines a general type specification, which is used for all subtypes of IfcObject (like products and controls), and which defines attribute common to all occurrences based upon that type. For instance this subtype is used to define the "Portal Frame 101x45@6000" (a Canadian timber construction point), from which multiple instances can be created.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), ComVisible(false)]
    public class IfcTypeObject4X3 : IfcObjectDefinition4X3
    {
        private bool IsTypedByThis(IfcRelDefinesByType4X3 relation)
        {
            if ((object)relation.RelatingType == null)
            {
                return false;
            }
            return relation.RelatingType.Equals((object)this);
        }
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcIdentifier4X3 applicableOccurrence = default(ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcIdentifier4X3);
		/// <summary>
        /// Definition from IFC4.3.ADD1. Single valued definition of a location of an occurrence of this type relative to the project site. Only values from the set defined by this attribute may be provided for the attributes PlacementZoneId of the assigned occurrences designating the possible locations of its use. It is used for instance to distinguish bottom chord and top chord for trusses. Locally defined values are defined in a user defined value list with the name "ApplicableOccurrence".
        /// </summary>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcIdentifier4X3 ApplicableOccurrence { get => applicableOccurrence; set => applicableOccurrence = value; }
        private IfcCollection<IfcPropertySetDefinition4X3> hasPropertySets = default(IfcCollection<IfcPropertySetDefinition4X3>);
        /// <summary>
        /// Definition from IFC4.3.ADD1. Set of properties that are assigned to the type.
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcPropertySetDefinition4X3))]
        public IfcCollection<IfcPropertySetDefinition4X3> HasPropertySets { get => hasPropertySets; set => hasPropertySets = value; }
    }
}
