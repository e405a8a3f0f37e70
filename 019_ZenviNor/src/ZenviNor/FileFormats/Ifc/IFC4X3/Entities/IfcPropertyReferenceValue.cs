using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;


namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	//ENTITY IfcPropertyReferenceValue
	//SUBTYPE OF(IfcSimpleProperty)
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcPropertyReferenceValue : IfcSimpleProperty
	{
		#region Fields
		private Types.IfcText _usageName;
		private Types.IfcObjectReferenceSelect _propertyReference;
		#endregion

		#region Properties
		/// <summary>
		/// <para>Specific name of the relationship of the referenced object to the referencing object.</para>
		/// <para><h2>Definition from IFC Documentation: </h2>The optional name, that the referenced object will have within the calling objecct.</para>
		/// </summary>
		[IfcEntityAttribute]
		public IfcText UsageName { get { return _usageName; } set { _usageName = value; } }
		/// <summary>
		/// <para>Link to the referenced object.</para>
		/// <para><h2>Definition from IFC Documentation: </h2>Reference to an object as property value. The reference can be used to express influences or ownership of the references objects by the referencing objects using <see cref="IfcResourceLevelRelationship"/> types, e.g. <see cref="IfcPropertyDependencyRelationship"/>.</para>
		/// </summary>
		[IfcEntityAttribute]
		public IfcObjectReferenceSelect PropertyReference { get { return _propertyReference; } set { _propertyReference = value; } }
		#endregion

		#region REVERSE
		#endregion

		#region INVERSE
		#endregion

		#region DERIVE
		#endregion

		#region CONSTRAINTS
		#endregion
	}
}
