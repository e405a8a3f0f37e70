using System.Runtime.CompilerServices;
using System.Xml.XPath;

using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	///
	/// The entity IfcConnectionVolumeGeometry defines a volume geometry for connection between two topologically connected elements. It may also be used to describe the overlap of two interfering elements.
	/// HISTORY New entity in IFC Release 2x.
	///
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcConnectionVolumeGeometry : IfcConnectionGeometry
	{
		private IfcSolidOrShell volumeOnRelatingElement;
		private IfcSolidOrShell volumeOnRelatedElement;
		
		///
		/// Geometric description of a volume or set of volumes that represent the volume geometry on the relating element.
		///
		[IfcEntityProperty]
		public IfcSolidOrShell VolumeOnRelatingElement 
		{
			get { return volumeOnRelatingElement; }
			set { this.volumeOnRelatingElement = value; }
		}

		///
		/// Geometric description of a volume or set of volumes that represent the volume geometry on the related element.
		///
		[IfcEntityProperty]
		public IfcSolidOrShell VolumeOnRelatedElement 
		{
			get { return volumeOnRelatedElement; }
			set { this.volumeOnRelatedElement = value; }
		}
	}
}
