using ZenviNor.FileFormats.Ifc.IFC.IO;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// IfcConnectionVolumeGeometry is used to describe the geometric constraints that facilitate the physical connection of two objects at a volume or at a shell.
    /// </summary>
    /// <remarks>
    /// IFC Specification: https://standards.buildingsmart.org/IFC/RELEASE/IFC4_3/HTML/lexical/IfcConnectionVolumeGeometry.htm
    /// </remarks>
    [global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public class IfcConnectionVolumeGeometry4X3 : IfcConnectionGeometry4X3
	{		
		/// <summary>
		/// The relating and related volumes are kept apart; which field holds a value decides which
		/// element it belongs to.
		/// </summary>
		private IfcSolidOrShell4X3 _volumeOnRelatingElement;
		/// <summary>
		/// The volume on the relating element. It may be given by a solid model.
		/// </summary>
		[EntityAttribute]
		public IfcSolidOrShell4X3 VolumeOnRelatingElement { get { return _volumeOnRelatingElement; } set { _volumeOnRelatingElement = value; }} 

		/// <summary>
		/// The volume on the related element, stored as given with no check that it matches the
		/// relating side.
		/// </summary>
		private IfcSolidOrShell4X3 _volumeOnRelatedElement;
		/// <summary>
		/// The volume on the related element. It may be given by a solid model.
		/// </summary>
		[EntityAttribute]
		public IfcSolidOrShell4X3 VolumeOnRelatedElement { get { return _volumeOnRelatedElement; } set { _volumeOnRelatedElement = value; }} 
	}
}
