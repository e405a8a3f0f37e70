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
    /// Represents the IfcProductRepresentation entity.
    /// </summary>
    /// <remarks>
    /// The <b>IfcProductRepresentation</b> is a definition of a product<br />
    /// shape. This product shape shall be defined as a set of shape<br />
    /// representations (at least one). Through the different subtypes<br />
    /// the shape representation may be defined as several geometric<br />
    /// (different subtypes for 2D and 3D, currently) or<br />
    /// non-geometric shapes.<br />
    /// The default <b>ObjectPlacement</b> is used for the placement of all<br />
    /// representation shapes.<br />
    /// </remarks>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcProductRepresentation2X3 : IfcEntityBase, IIfcItemHolder, IIfcEntity, IDrawingEntity
	{
private IfcLabel2X3 m_name;
private IfcText2X3 m_description;
private IfcCollection<IfcRepresentation2X3> m_representations;
		IfcCollection<ILinkedItems> IIfcItemHolder.GetItems()
		{
			return Representations.Select<ILinkedItems>(shape => shape);
		}
		/// <summary>
        /// Optional definition of a name that can be assigned to the product's representation in a specific representation context.
        /// </summary>
        /// <value>
        /// An object of <see cref="IfcLabel2X3">IfcLabel</see> type
        /// </value>
        /// <remarks>
        /// Use this property to get or set the value of the attribute
        /// <b>Name</b>. This name provides a way to refer to
        /// different <b>ProductRepresentation</b>. Commonly used are
        /// the software context names: &#39;View&#39;, &#39;Body&#39;,<br />
        /// &#39;FootPrint&#39;, &#39;Axis&#39;, &#39;Surface&#39;. Other names may be<br />
        /// user defined. EXPRESS
        /// Specification:
        /// <code>
        ///* 
        ///  ATTRIBUTE Name              : OPTIONAL IfcLabel;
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
        /// Optional definition of a specific description that can be assigned to the product's representation in a specific representation context.
        /// </summary>
        /// <value>
        /// A string representation as defined by the IfcText.
        /// </value>
        /// <remarks>
        /// Use this property to get or set the value of the attribute
        /// <b>Description</b>. This optional description<br />
        /// provides the reason for the product representation<br />
        /// that is defined (i.e. if the application internal name<br />
        /// of the property might not be obvious, or is too<br />
        /// technical - like &#39;View&#39;).<br />
        /// EXPRESS
        /// Specification:
        /// <code>
        ///* 
        ///  ATTRIBUTE Description       : OPTIONAL IfcText;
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
        /// Set of multiple shape representations.
        /// </summary>
        /// <value>
        /// A collection of type <see cref="IfcRepresentation2X3">IfcRepresentation</see> elements 
        /// </value>
        /// <remarks>
        /// Use this property to get or set the value of the attribute
        /// <b>Representations</b>. This collection<br />
        /// allows for the definition of multiple shape<br />
        /// representations for the product.<br />
        /// EXPRESS
        /// Specification:
        /// <code>
        ///* 
        ///  ATTRIBUTE Representations   : SET [1:?] OF IfcRepresentation;
        ///*
        /// </code>
        /// </remarks>
		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcRepresentation2X3))]
		public IfcCollection<IfcRepresentation2X3> Representations
		{
			get 
			{
				return this.m_representations;
			}
			set 
			{
				this.m_representations = value;
			}
		}
		
	}

} 
