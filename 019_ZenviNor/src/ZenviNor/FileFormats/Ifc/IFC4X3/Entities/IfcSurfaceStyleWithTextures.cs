using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
  /// <summary>
  /// <div class="s-name">Definition</div>
  /// <div class="s-txt">Defines the mapping of textures to the surface being rendered. The defined textures provide a visual representation of the surface.</div>
  /// <div class="s-historyandamends">
  /// <b>IFC2X2</b>&nbsp;New
  /// </div>
  /// <div class="s-xsd">
  /// <b>XML Schema</b>&nbsp;and&nbsp;
  /// <b>EXPRESS listing</b>&nbsp;
  /// <a href="http://www.steptools.com/support/stdev_docs/ifcxsd/"><b>XSD</b></a>&nbsp;
  /// <a href="https://standards.buildingsmart.org/MVD/RELEASE/IFC4_3/ADD2_TC1_RC1/HTML/schema/ifcpresentationappearanceresource/lexical/ifcsurfacestylewithtextures.htm"><b>HTML</b></a>
  /// </div>
  /// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcSurfaceStyleWithTextures : IfcPresentationItem
	{
		#region Fields
		private IfcCollection<IfcSurfaceTexture> textures;
		#endregion
		
		#region Properties
		/// <summary>
		/// <div class="s-name">Textures</div>
		/// <div class="s-txt">2D surface textures, to be mapped to the surface being rendered. Several surface textures may be given. Depending on the graphic representation with its available algorithms, only one of the surface textures is used. In that case the recommended order of the surface textures in the list for selection is given with <a href="#IfcSurfaceStyleWithTextures.Textures">Textures</a>, which lists the higher preferred textures first.</div>
		/// </summary>
		[IfcPersistedProperty]
		[IfcCollectionItemType(ItemType = typeof(IfcSurfaceTexture))]
		public IfcCollection<IfcSurfaceTexture> Textures
		{
			get
			{
				return textures;
			}
			set
			{
				textures = value;
			}
		}
		#endregion
	}
}
