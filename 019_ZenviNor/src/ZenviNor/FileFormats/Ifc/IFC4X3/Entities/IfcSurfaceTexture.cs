using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System;
using System.Linq;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
  /// <summary>
  /// <div class="s-name">Definition</div>
  /// <div class="s-abstract"><b>ABSTRACT SUPERTYPE OF (ONEOF(IfcBlobTexture, IfcImageTexture, IfcPixelTexture))</b></div>
  /// <div class="s-historyandamends">
  /// <b>IFC2X2</b>&nbsp;NEW
  /// </div>
  /// <div class="s-xsd">
  /// <b>XML Schema</b>&nbsp;and&nbsp;
  /// <b>EXPRESS listing</b>&nbsp;
  /// <a href="http://www.steptools.com/support/stdev_docs/ifcxsd/"><b>XSD</b></a>&nbsp;
  /// <a href="https://standards.buildingsmart.org/MVD/RELEASE/IFC4_3/ADD2_TC1_RC1/HTML/schema/ifcpresentationappearanceresource/lexical/ifcsurfacetexture.htm"><b>HTML</b></a>
  /// </div>
  /// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcSurfaceTexture : IfcPresentationItem
	{
		#region Fields
		private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcBoolean repeatS;
		private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcBoolean repeatT;
		private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcIdentifier mode;
		private IfcCartesianTransformationOperator2D textureTransform;
		private IfcCollection<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcIdentifier> parameter;
		#endregion
		
		#region Properties
		/// <summary>
		/// <div class="s-name">RepeatS</div>
		/// <div class="s-txt">Determines whether the texture is mapped repeatedly or exactly once in the direction of the S-coordinate, with S=TRUE for repeated, S=FALSE for exactly once.</div>
		/// </summary>
		[IfcPersistedProperty]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcBoolean RepeatS
		{
			get
			{
				return repeatS;
			}
			set
			{
				repeatS = value;
			}
		}
		
		/// <summary>
		/// <div class="s-name">RepeatT</div>
		/// <div class="s-txt">Determines whether the texture is mapped repeatedly or exactly once in the direction of the T-coordinate, with T=TRUE for repeated, T=FALSE for exactly once.</div>
		/// </summary>
		[IfcPersistedProperty]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcBoolean RepeatT
		{
			get
			{
				return repeatT;
			}
			set
			{
				repeatT = value;
			}
		}
		
		/// <summary>
		/// <div class="s-name">Mode</div>
		/// <div class="s-txt">Identifies the mode in which the texture is applied to the surface.</div>
		/// </summary>
		[IfcPersistedProperty]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcIdentifier Mode
		{
			get
			{
				return mode;
			}
			set
			{
				mode = value;
			}
		}
		
		/// <summary>
		/// <div class="s-name">TextureTransform</div>
		/// <div class="s-txt">Additional texture transformation, that defines the space from where the texture is mapped onto the surface; may be used to e.g. rotate the whole texture around origin (0.,0.).</div>
		/// </summary>
		[IfcPersistedProperty]
		public IfcCartesianTransformationOperator2D TextureTransform
		{
			get
			{
				return textureTransform;
			}
			set
			{
				textureTransform = value;
			}
		}
		
		/// <summary>
		/// <div class="s-name">Parameter</div>
		/// <div class="s-txt"><p>Any additional parameters, in addition to the required parameters of a concrete <a href="#IfcSurfaceTexture">IfcSurfaceTexture</a>.</p></div>
		/// </summary>
		[IfcPersistedProperty]
		[IfcCollectionItemType(ItemType = typeof(ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcIdentifier))]
		public IfcCollection<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcIdentifier> Parameter
		{
			get
			{
				return parameter;
			}
			set
			{
				parameter = value;
			}
		}
		#endregion
		#region Methods
		private bool IsMappedBy(IfcTextureCoordinate coordinate)
		{
			if (coordinate.Maps != null)
				return coordinate.Maps.Contains(this);
			return false;
		}
		private bool IsUsedBy(IfcSurfaceStyleWithTextures style)
		{
			if (style.Textures != null)
				return style.Textures.Contains(this);
			return false;
		}
		#endregion
	}
}
