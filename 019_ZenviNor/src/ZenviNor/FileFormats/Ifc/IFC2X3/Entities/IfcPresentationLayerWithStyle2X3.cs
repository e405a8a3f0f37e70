using System.Runtime.InteropServices;
using System.CodeDom.Compiler;
using System.Xml.Schema;
using System.Xml.Serialization;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	/// <summary>
    /// Represents the IfcPresentationLayerWithStyle entity.
    /// </summary>
    /// <remarks>
    /// The <b>IfcPresentationLayerWithStyle</b> allows the classification of<br />
    /// geometric representation items (<b>IfcLayeredItem</b> - a subtype of<br />
    /// <b>IfcRepresentationItem</b>) into one or more sets of<br />
    /// layers, as well as the definition of some basic layer properties.<br />
    /// HISTORY New entity in IFC Release 2.0<br />
    /// </remarks>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcPresentationLayerWithStyle2X3 : IfcPresentationLayerAssignment2X3
	{
private bool? m_layerOn;
private bool? m_layerFrozen;
private bool? m_layerBlocked;
private IfcCollection<IfcPresentationStyleSelect2X3> m_layerStyles;
		/// <summary>
        /// Defines if the presentation layer is turned on (TRUE) or off (FALSE).
        /// </summary>
        /// <value>
        /// This is an optional attribute of simple boolean type.<br />
        /// </value>
        /// <remarks>
        /// Use this property to get or set the value of the attribute
        /// <b>LayerOn</b>. It is a direct equivalent to the
        /// counterpart in OpenGL.<br />
        /// TRUE indicates that a given entity in any of the layers<br />
        /// is rendered and also transferred as part of this product
        /// model view.<br />
        /// EXPRESS
        /// Specification:
        /// <code>
        ///* 
        ///  ATTRIBUTE LayerOn     : OPTIONAL BOOLEAN;
        ///*
        /// </code>
        /// </remarks>
		[EntityAttribute]
		public bool? LayerOn
		{
			get 
			{
				return this.m_layerOn;
			}
			set 
			{
				this.m_layerOn = value;
			}
		}
		/// <summary>
        /// Defines if the presentation layer is frozen (TRUE) or unfrozen (FALSE).
        /// </summary>
        /// <value>
        /// This is an optional attribute of simple boolean type.<br />
        /// </value>
        /// <remarks>
        /// Use this property to get or set the value of the attribute
        /// <b>LayerFrozen</b> (The presentation layer is rendered and transferred as frozen).<br />
        /// TRUE indicates that a given entity in any of the layers is rendered and
        /// also transferred as frozen (i.e. has explicitly assigned to it all<br />
        /// settings it requires; render regardless of whether drawing set changed.<br />
        /// EXPRESS
        /// Specification:
        /// <code>
        ///* 
        ///  ATTRIBUTE LayerFrozen : OPTIONAL BOOLEAN;
        ///*
        /// </code>
        /// </remarks>
		[EntityAttribute]
		public bool? LayerFrozen
		{
			get 
			{
				return this.m_layerFrozen;
			}
			set 
			{
				this.m_layerFrozen = value;
			}
		}
		/// <summary>
        /// Defines if the presentation layer is blocked (TRUE) or active (FALSE).
        /// </summary>
        /// <value>
        /// This is an optional attribute of simple boolean type.
        /// </value>
        /// <remarks>
        /// Use this property to get or set the value of the attribute
        /// <b>LayerBlocked</b> (The presentation layer cannot be applied or<br />
        /// selected).<br />
        /// TRUE indicates that attribute is not applied or have any affect,<br />
        /// except system functions (e.g. zoom all).<br />
        /// EXPRESS
        /// Specification:
        /// <code>
        ///* 
        ///  ATTRIBUTE LayerBlocked : OPTIONAL BOOLEAN;
        ///*
        /// </code>
        /// </remarks>
		[EntityAttribute]
		public bool? LayerBlocked
		{
			get 
			{
				return this.m_layerBlocked;
			}
			set 
			{
				this.m_layerBlocked = value;
			}
		}
		/// <summary>
        /// Defines an assignment of the presentation style to this<br />
        /// presentation layer.
        /// </summary>
        /// <value>
        /// A collection of type <see cref="IfcPresentationStyleSelect2X3">IfcPresentationStyleSelect</see> elements.
        /// </value>
        /// <remarks>
        /// Use this property to get or set the value of the attribute
        /// <b>LayerStyles</b>.
        /// LayerStyles defines an assignment of a presentation style<br />
        /// to this presentation layer (e.g. the colour style, and the width style). It
        /// depends on the application normative specification, whether the<br />
        /// presentation style shall be understood as optional or mandatory<br />
        /// for the presentation layer assignment (e.g. the Coordination View<br />
        /// may restrict this attribute to be always mandatory).<br />
        /// It is only allowed to assign one instance of a presentation<br />
        /// style to each of its subtypes.<br />
        /// EXPRESS
        /// Specification:
        /// <code>
        ///* 
        ///  ATTRIBUTE LayerStyles : SET [1:?] OF IfcPresentationStyleSelect;
        ///*
        /// </code>
        /// </remarks>
		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcPresentationStyleSelect2X3))]
		public IfcCollection<IfcPresentationStyleSelect2X3> LayerStyles
		{
			get 
			{
				return this.m_layerStyles;
			}
			set 
			{
				this.m_layerStyles = value;
			}
		}
		
	}

} 
