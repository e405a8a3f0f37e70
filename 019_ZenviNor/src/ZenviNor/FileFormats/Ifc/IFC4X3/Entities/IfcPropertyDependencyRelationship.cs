using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;


namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	//ENTITY IfcPropertyDependencyRelationship
	//SUBTYPE OF(IfcResourceLevelRelationship)
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcPropertyDependencyRelationship : IfcResourceLevelRelationship
	{
		#region Fields
		private IfcProperty _dependingProperty;
		private IfcProperty _dependantProperty;
		private Types.IfcText _expression;
		#endregion

		#region Properties
		/// <summary>
		/// <para>The property that serves as basis for the dependency.</para>
		/// <para><h2>Definition from IFC Documentation: </h2> The property that forms the basis for the dependency.</para>
		/// </summary>
		[IfcEntityAttribute]
		public IfcProperty DependingProperty { get { return _dependingProperty; } set { _dependingProperty = value; } }
		/// <summary>
		/// <para>The dependant property, whose value depends on the values of the depending property.</para>
		/// <para><h2>Definition from IFC Documentation: </h2>The dependant property, whose values are dependent on the value of the depending property.</para>
		/// </summary>
		[IfcEntityAttribute]
		public IfcProperty DependantProperty { get { return _dependantProperty; } set { _dependantProperty = value; } }
		/// <summary>
		/// <para>An optional textual description or formula to describe the dependency relation.</para>
		/// <para><h2>Definition from IFC Documentation: </h2>An optional text description provided to describe the nature of the dependency between dependant and dependency properties for customer use.</para>
		/// </summary>
		[IfcEntityAttribute]
		public IfcText Expression { get { return _expression; } set { _expression = value; } }
		#endregion

		#region REVERSE
		#endregion

		#region INVERSE
		#endregion

		#region DERIVE
		#endregion

		#region CONSTRAINTS
		#endregion

		#region ENTITY METHODS
		#endregion
	}
}
