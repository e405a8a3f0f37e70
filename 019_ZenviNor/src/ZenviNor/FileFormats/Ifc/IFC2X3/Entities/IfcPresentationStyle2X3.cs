using System.Runtime.InteropServices;
using System.CodeDom.Compiler;
using System.Xml.Schema;
using System.Xml.Serialization;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	/// <summary>
    /// Represents the IfcPresentationStyle entity.
    /// </summary>
    /// <remarks>
    /// The <b>IfcPresentationStyle</b> allows the assignment of geometric<br />
    /// presentation - surface textures, curve fonts, visibility, symbol<br />
    /// colours - to representation items.<br />
    /// The <b>IfcPresentationStyle</b> has various subtypes that define specific<br />
    /// presentation characteristics.  Representation items are assigned<br />
    /// to a presentation style through the <b>IfcStyledItem</b> entity.<br />
    /// <b>IfcPresentationStyle </b> is an abstract supertype of<br />
    /// all presentation style resources.<br />
    /// </remarks>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public abstract class IfcPresentationStyle2X3 : IfcEntityBase, IPresentationStyle, IIfcEntity, IDrawingEntity
	{
private IfcLabel2X3 m_name;
		/// <summary>
        /// Defines the name of the presentation style.
        /// </summary>
        /// <value>
        /// An optional attibute of type <see cref="IfcLabel2X3">IfcLabel</see>
        /// </value>
        /// <remarks>
        /// Use this property to get or set the value of the attribute
        /// <b>Name</b>. NOTE This attribute is kept optional<br />
        /// for all subtypes for backwards compatibility reasons.<br />
        /// EXPRESS
        /// Specification:
        /// <code>
        ///* 
        /// ATTRIBUTE Name : OPTIONAL IfcLabel;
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
		
	}

} 
