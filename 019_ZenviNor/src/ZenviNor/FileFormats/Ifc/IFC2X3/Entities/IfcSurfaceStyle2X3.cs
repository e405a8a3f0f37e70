using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// Defines an IfcSurfaceStyle. NOTE  IfcSurfaceStyle may assign either the shading or rendering style. When applying the IfcSurfaceStyle to an IfcProduct within an IfcStyledItem, the IfcSurfaceStyle can differentiate the application based on the available SurfaceSide and overwrite the rendered appearance data derived from the IfcMaterial, if associated to the IfcProduct. Therefore, the sum of IfcSurfaceStyle’s of an IfcProduct instance for a certain SurfaveSide can override the rendering data or material defaults of the IfcProduct  Informal Proposition:  Only one IfcSurfaceStyle shall be assigned to a single SurfaceSide of an IfcProduct instance.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcSurfaceStyle2X3 : IfcPresentationStyle2X3
    {
		
		
		private IfcSurfaceSide2X3? _side;
		private IfcCollection<IfcSurfaceStyleElementSelect2X3> _styles;
		
		/// <summary>
		/// The side(s) which shall receive the surface style
		/// </summary>
		
        [EntityAttribute]
		public IfcSurfaceSide2X3? Side
		{
            get
			{
			    return this._side; 
			}
            set
			{
			    this._side = value; 
			}
		}
		
		/// <summary>
		/// The shading or rendering styles.
		/// </summary>
		
        [EntityAttribute]
		[TypeReference(TargetType = typeof(IfcSurfaceStyleElementSelect2X3))]
		public IfcCollection<IfcSurfaceStyleElementSelect2X3> Styles
		{
            get
			{
			    return this._styles; 
			}
            set
			{
			    this._styles = value; 
			}
		}
	}
}
