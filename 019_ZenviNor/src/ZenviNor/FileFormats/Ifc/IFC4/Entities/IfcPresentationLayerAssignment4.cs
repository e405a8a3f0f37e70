using System.CodeDom.Compiler;
using System.Linq;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>
	/// Definition from IFC4: IfcPresentationLayerAssignment is used to manage the list of logical grouping of geometric presentation items within the product model into various presentation layers and to assign textual presentation layer identifiers to the individual groups.&lt;br/&gt;
	/// One or more geometric representation items even of different types (e.g. IfcPolyline and IfcTextLiteral) can belong to the same presentation layer. One geometric representation item can on the other hand be assigned to multiple presentation layers, although care must be taken for the proper instance of the presentation.IfcPresentationLayerAssignment is rather limited in its functionality and treats presentation layers as categories of items that are used to convey a certain categorical meaning (e.g. electrical, hydraulic, structural) in layer-based design communication. For more elaborate handling refer to IfcPresentationLayerWithStyle. That provides further properties and there is also a generalized definition in IfcSystem.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcPresentationLayerAssignment4 : IfcEntityBase, IIfcNamedEntity, IIfcEntity, IDrawingEntity
{
		string IIfcNamedEntity.GetGlobalId() { return Name == null ? null : Name.Value; }
		IfcCollection<IIfcSelect> IIfcNamedEntity.GetAssignedItems() { return this.AssignedItems.Select<IIfcSelect>(delegate(IfcLayeredItem4 e) { return e; }); }

 private IfcLabel4 name;
/// <summary>
		/// Definition from IFC4: The assigned presentation layer name.
		/// </summary>
		[EntityAttribute]
		public IfcLabel4 Name
		{
			get { return name; }
			set
			{
				name = value;
			}

		}
 private IfcText4 description;
/// <summary>
		/// Definition from IFC4: The description of the presentation layer. &lt;p&gt;Nominal Value: Shall be recognized by AP. Example: 'light pen plottable', 'indicates space boundary'.
		/// </summary>
		[EntityAttribute]
		public IfcText4 Description
		{
			get { return description; }
			set
			{
				description = value;
			}

		}
 private IfcCollection<IfcLayeredItem4> assignedItems;
/// <summary>
		/// Definition from IFC4: The geometric representation items which are assigned to the presentation layer.
		/// </summary>
		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcLayeredItem4))]
		public IfcCollection<IfcLayeredItem4> AssignedItems
		{
			get { return assignedItems; }
			set
			{
				assignedItems = value;
			}

		}
 private IfcIdentifier4 identifier;
/// <summary>
		/// Definition from IFC4: An optional identification of the layer.
		/// </summary>
		[EntityAttribute]
		public IfcIdentifier4 Identifier
		{
			get { return identifier; }
			set
			{
				identifier = value;
			}

		}
}
}
