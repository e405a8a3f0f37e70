using System;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class IfcTypeObject4 : IfcObjectDefinition4
	{
		#region Attributes

		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcIdentifier4 applicableOccurrence;
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcIdentifier4 ApplicableOccurrence { get { return this.applicableOccurrence; } set { this.applicableOccurrence = value; } }
		private IfcCollection<IfcPropertySetDefinition4> hasPropertySets;
		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcPropertySetDefinition4))]
		public IfcCollection<IfcPropertySetDefinition4> HasPropertySets { get { return this.hasPropertySets; } set { this.hasPropertySets = value; } }
		#endregion
		#region Inverse Attributes

		private bool RelatesToThisType(IfcRelDefinesByType4 relation) { return ((object)relation.RelatingType != null) && (relation.RelatingType.Equals(this)); }
		#endregion
	}
}
