using System.Runtime.InteropServices;
using System.CodeDom.Compiler;
using System.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	/// <summary>
    /// Represents the IfcPresentationStyleAssignment entity.
    /// </summary>
    /// <remarks>
    /// The <b>IfcPresentationStyleAssignment</b> establishes a realtionship<br />
    /// between a geometric item (<b>IfcStyledItem</b>) or a layer<br />
    /// (<b>IfcPresentationLayerWithStyle</b>) and a collection of presentation styles<br />
    /// (for example, the colour of a line).  In addition to the<br />
    /// presentation styles defined by a various subtypes of<br />
    /// <b>IfcPresentationStyle</b>, the entity allows for the assignment of a<br />
    /// user-defined <b>IfcNullStyle</b>.<br />
    /// EXPRESS specification:<br />
    /// *)<br />
    /// ENTITY IfcPresentationStyleAssignment ;<br />
    /// Styles : SET [1:?] OF IfcPresentationStyleSelect;<br />
    /// END_ENTITY;<br />
    /// </remarks>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcPresentationStyleAssignment2X3 : IfcEntityBase, ISelectionSet, IIfcEntity, IDrawingEntity
	{
private IfcCollection<IfcPresentationStyleSelect2X3> m_styles;
		IfcCollection<IfcSelect> ISelectionSet.GetSelections()
		{
			return Styles.Select<IfcSelect>(s => s);
		}
		/// <summary>
        /// Defines presentation styles assigned to the geometric
        /// representation item.
        /// </summary>
        /// <value>
        /// A <b>Collection</b> of type <see cref="IfcPresentationStyleSelect2X3">IfcPresentationStyleSelect2X3</see> elements.
        /// </value>
        /// <remarks>
        /// Use this property to get or set the value of the attribute
        /// <b>Styles</b>. In addition to the specific subtypes of
        /// <b>IfcPresentationStyle</b>, the
        /// user-defined <b>IfcNullStyle</b> provides a style assignment that
        /// defines nothing but a user-defined style name as marker for an
        /// application<br />
        /// EXPRESS
        /// Specification:
        /// <code>
        ///* 
        ///  ATTRIBUTE Styles : SET [1:?] OF IfcPresentationStyleSelect;
        ///*
        /// </code>
        /// </remarks>
		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcPresentationStyleSelect2X3))]
		public IfcCollection<IfcPresentationStyleSelect2X3> Styles
		{
			get 
			{
				return this.m_styles;
			}
			set 
			{
				this.m_styles = value;
			}
		}
		
	}

} 
