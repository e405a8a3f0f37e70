using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
  /// <summary>
  /// <div class="s-name">Definition</div>
  /// <div class="s-txt"><p>The <code>IfcSurfaceStyleRendering</code> defines how items are represented on a particular surface.</p></div>
  /// <div class="s-xsd">
  /// <b>XML Schema</b>&nbsp;and&nbsp;
  /// <b>EXPRESS listing</b>&nbsp;
  /// <a href="http://www.steptools.com/support/stdev_docs/ifcxsd/"><b>XSD</b></a>&nbsp;
  /// <a href="https://standards.buildingsmart.org/MVD/RELEASE/IFC4_3/ADD2_TC1_RC1/HTML/schema/ifcpresentationappearanceresource/lexical/ifcsurfacestylerendering.htm"><b>HTML</b></a>
  /// </div>
  /// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcSurfaceStyleRendering : IfcSurfaceStyleShading
	{
		#region Fields
		private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcColourOrFactor diffuseColour;
		private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcColourOrFactor transmissionColour;
		private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcColourOrFactor diffuseTransmissionColour;
		private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcColourOrFactor reflectionColour;
		private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcColourOrFactor specularColour;
		private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcSpecularHighlightSelect specularHighlight;
		private Nullable<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcReflectanceMethodEnum> reflectanceMethod;
		#endregion
		
		#region Properties
		/// <summary>
		/// <div class="s-name">DiffuseColour</div>
		/// <div class="s-application">This is the color of the currently rendered surface. When <code>DiffuseColor</code> is given as <code><a href="#IfcColourRgb">IfcColourRgb</a></code>, then the surface color is exactly given by this.</div>
		/// </summary>
		[IfcPersistedProperty]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcColourOrFactor DiffuseColour
		{
			get
			{
				return diffuseColour;
			}
			set
			{
				diffuseColour = value;
			}
		}
		
		/// <summary>
		/// <div class="s-name">TransmissionColour</div>
		/// <div class="s-txt"> Only used if <code><a href="#IfcSurfaceStyleShading.Transparency">IfcSurfaceStyleShading.Transparency</a></code> is given, describing the transmission color.</div>
		/// </summary>
		[IfcPersistedProperty]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcColourOrFactor TransmissionColour
		{
			get
			{
				return transmissionColour;
			}
			set
			{
				transmissionColour = value;
			}
		}
		
		/// <summary>
		/// <div class="s-name">DiffuseTransmissionColour</div>
		/// <div class="s-application">Used if IfcSurfaceStyleShading.Transparency is given, describing the diffuse transmission color.</div>
		/// </summary>
		[IfcPersistedProperty]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcColourOrFactor DiffuseTransmissionColour
		{
			get
			{
				return diffuseTransmissionColour;
			}
			set
			{
				diffuseTransmissionColour = value;
			}
		}
		
		/// <summary>
		/// <div class="s-name">ReflectionColour</div>
		/// <div class="s-application">This color determines the color of reflections on the currently rendered surface, if present.</div>
		/// </summary>
		[IfcPersistedProperty]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcColourOrFactor ReflectionColour
		{
			get
			{
				return reflectionColour;
			}
			set
			{
				reflectionColour = value;
			}
		}
		
		/// <summary>
		/// <div class="s-name">SpecularColour</div>
		/// <div class="s-txt">Only used when <code>SpecularHighlight</code> has been provided, describing the color of the specular highlight to be used.</div>
		/// </summary>
		[IfcPersistedProperty]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcColourOrFactor SpecularColour
		{
			get
			{
				return specularColour;
			}
			set
			{
				specularColour = value;
			}
		}
		
		/// <summary>
		/// <div class="s-name">SpecularHighlight</div>
		/// <div class="s-txt">The specular highlight of the surface, given either as an exponent or as a roughness value.</div>
		/// </summary>
		[IfcPersistedProperty]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcSpecularHighlightSelect SpecularHighlight
		{
			get
			{
				return specularHighlight;
			}
			set
			{
				specularHighlight = value;
			}
		}
		
		/// <summary>
		/// <div class="s-name">ReflectanceMethod</div>
		/// <div class="s-application">Identifies the reflectance method used for rendering the surface.</div>
		/// </summary>
		[IfcPersistedProperty]
		public Nullable<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcReflectanceMethodEnum> ReflectanceMethod
		{
			get
			{
				return reflectanceMethod;
			}
			set
			{
				reflectanceMethod = value;
			}
		}
		#endregion
	}
}
