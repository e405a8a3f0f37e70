using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
  /// <summary>
  /// <div class="s-name">Definition</div>
  /// <div class="s-abstract"><b>SUPERTYPE OF (IfcSurfaceStyleRendering)</b></div>
  /// <div class="s-txt"><p>This entity holds the colour and transparency used for shading and simple rendering of a surface.
  /// </p></div>
  /// <div class="s-xsd">
  /// <b>XML Schema</b>&nbsp;and&nbsp;
  /// <b>EXPRESS listing</b>&nbsp;
  /// <a href="http://www.steptools.com/support/stdev_docs/ifcxsd/"><b>XSD</b></a>&nbsp;
  /// <a href="https://standards.buildingsmart.org/MVD/RELEASE/IFC4_3/ADD2_TC1_RC1/HTML/schema/ifcpresentationappearanceresource/lexical/ifcsurfacestyleshading.htm"><b>HTML</b></a>
  /// </div>
  /// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcSurfaceStyleShading : IfcPresentationItem
	{
		#region Fields
		private IfcColourRgb surfaceColour;
		private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcNormalisedRatioMeasure transparency;
		#endregion
		
		#region Properties
		/// <summary>
		/// <div class="s-name">SurfaceColour</div>
		/// <div class="s-txt">Specifies a color for a surface rendered by a specific algorithm. Further information about the meaning of the color can be found in the subtypes of IfcSurfaceStyleShading.</div>
		/// </summary>
		[IfcPersistedProperty]
		public IfcColourRgb SurfaceColour
		{
			get
			{
				return surfaceColour;
			}
			set
			{
				surfaceColour = value;
			}
		}
		
		/// <summary>
		/// <div class="s-name">Transparency</div>
		/// <div class="s-txt">Specifies the degree of opacity for the rendered surface.  <li> value 0.: the surface is rendered 100 percent opaque.</li> <li>value 1.: the surface is transparent up to 100 percent.</li></div>
		/// </summary>
		[IfcPersistedProperty]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcNormalisedRatioMeasure Transparency
		{
			get
			{
				return transparency;
			}
			set
			{
				transparency = value;
			}
		}
		
		#endregion
	}
}
