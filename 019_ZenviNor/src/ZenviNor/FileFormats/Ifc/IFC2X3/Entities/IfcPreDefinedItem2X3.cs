using System.Runtime.InteropServices;
using System.CodeDom.Compiler;
using System.Xml.Schema;
using System.Xml.Serialization;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	/// <summary>
    /// Represents the IfcPreDefinedItem entity.
    /// </summary>
    /// <remarks>
    /// The <b>IfcPreDefinedItem</b> is a source of a valid
    /// value for the IfcLabel.
    ///  HISTORY New entity in IFC2x.
    /// </remarks>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public abstract class IfcPreDefinedItem2X3 : IfcEntityBase, INamedEntity, IDefinedEntity, IIfcEntity, IDrawingEntity
	{
private IfcLabel2X3 m_name;
		/// <summary>
        /// Defines the name of the <b>IfcPreDefinedItem</b>.
        /// </summary>
        /// <value>A string as the name value.</value>
        /// <remarks>
        /// Use this property to get or set the value of the attribute
        /// <b>Name</b>. Name defines the Name of the
        /// <b>IfcPreDefinedItem</b>. The
        /// name shall be a valid value for the
        /// type chosen for this <b>IfcLabel</b>. EXPRESS
        /// Specification:
        /// <code>
        ///* 
        /// ATTRIBUTE Name : IfcLabel;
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
