using System;
using System.Runtime.InteropServices;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	/// <summary>
    /// Represents the IfcPresentationLayerAssignment entity.
    /// </summary>
    /// <remarks>
    /// The <b>IfcPresentationLayerAssignment</b> allows the classification of<br />
    /// geometric representation items (<b>IfcLayeredItem</b> - a subtype of<br />
    /// <b>IfcRepresentationItem</b>) into one or more sets of<br />
    /// layers.<br />
    /// HISTORY New entity in IFC Release 2.0<br />
    /// </remarks>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcPresentationLayerAssignment2X3 : IfcEntityBase, IIfcNamedEntity, IIfcEntity, IDrawingEntity
	{
private IfcLabel2X3 m_name;
private IfcText2X3 m_description;
private IfcCollection<IfcLayeredItem2X3> m_assignedItems;
private IfcIdentifier2X3 m_identifier;
		string IIfcNamedEntity.GetGlobalId()
		{
			return ((Name != null) ? Name.Value : default(string));
		}
		IfcCollection<IIfcSelect> IIfcNamedEntity.GetAssignedItems()
		{
			return AssignedItems.Select<IIfcSelect>(layeredItem => layeredItem);
		}
		/// <summary>
        /// Present a way of identifying the purpose of a
        /// <b>IfcPresentationLayerAssigment</b>
        /// </summary>
        /// <value>
        /// An object of type <see cref="IfcLabel2X3">IfcLabel</see>
        /// </value>
        /// <remarks>
        /// Use this property to get or set the value of the attribute
        /// <b>Name</b>. For instance, the name could be
        /// SteelGrid, and specify that all <b>IfcGird</b> elements<br />
        /// to be presented in that layer are to be presented as<br />
        /// steel, rather than a as virtual element.<br />
        /// EXPRESS
        /// Specification:
        /// <code>
        ///* 
        ///  ATTRIBUTE Name        : IfcLabel;
        ///*
        /// </code>
        /// </remarks>
		[EntityAttribute]
		public IfcLabel2X3 Name
		{
			get 
			{
				return this.m_name;
			}
			set 
			{
				this.m_name = value;
			}
		}
		/// <summary>
        /// Presents an extended description of a
        /// <b>IfcPresentationlLayerAssignment</b>.
        /// </summary>
        /// <value>
        /// An object of type <see cref="IfcText2X3">IfcText</see>
        /// </value>
        /// <remarks>
        /// Use this property to get or set the value of the attribute
        /// <b>Description</b>.
        /// EXPRESS
        /// Specification:
        /// <code>
        ///* 
        ///  ATTRIBUTE Description : OPTIONAL IfcText;
        ///*
        /// </code>
        /// </remarks>
		[EntityAttribute]
		public IfcText2X3 Description
		{
			get 
			{
				return this.m_description;
			}
			set 
			{
				this.m_description = value;
			}
		}
		/// <summary>
        /// Defines the layer as an assignment to one or more
        /// specific presentation items.
        /// </summary>
        /// <value>
        /// A collection of type <see cref="IfcLayeredItem2X3">IfcLayeredItem</see> elements.
        /// </value>
        /// <remarks>
        /// Use this property to get or set the value of the attribute
        /// <b>AssignedItems</b>.
        /// AssignedItems defines an assignment of the
        /// <b>IfcPresentationLayerAssignment</b> to one or more specific
        /// presentation items<br />
        /// EXPRESS
        /// Specification:
        /// <code>
        ///* 
        ///  ATTRIBUTE AssignedItems : SET [1:?] OF IfcLayeredItem;
        ///*
        /// </code>
        /// </remarks>
		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcLayeredItem2X3))]
		public IfcCollection<IfcLayeredItem2X3> AssignedItems
		{
			get 
			{
				return this.m_assignedItems;
			}
			set 
			{
				this.m_assignedItems = value;
			}
		}
		/// <summary>
        /// Identifier which may be used for external system
        /// mapping..
        /// </summary>
        /// <value>
        /// An object of type <see cref="IfcIdentifier2X3">IfcIdentifier</see>
        /// </value>
        /// <remarks>
        /// Use this property to get or set the value of the attribute
        /// <b>Identifier</b>.
        /// This String variable may be used to identify the
        /// <b>IfcPresentationLayerAssignment</b> for external system mapping.
        ///  HISTORY New attribute in IAI Release 1, move from subtypes to root, in order to be able to reference IfcLayerAssignment from IfcProduct.Layer newly introduced in EXPRESS Release 1.5.  EXPRESS
        /// Specification:
        /// <code>
        ///* 
        ///  ATTRIBUTE Identifier  : OPTIONAL IfcIdentifier;
        ///*
        /// </code>
        /// </remarks>
		[EntityAttribute]
		public IfcIdentifier2X3 Identifier
		{
			get 
			{
				return this.m_identifier;
			}
			set 
			{
				this.m_identifier = value;
			}
		}
		
	}

} 
