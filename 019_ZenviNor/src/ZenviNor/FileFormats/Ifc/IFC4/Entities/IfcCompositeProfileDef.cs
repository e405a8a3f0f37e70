using System.Runtime.CompilerServices;
using System.Linq;
using System.Xml.XPath;

using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	///
	/// A profile of cross section type artefacts. It is used to create standard structural shapes, e.g. composite of I-beam and channel.
	/// HISTORY New entity in Release IFC2x2.
	///
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcCompositeProfileDef : IfcProfileDef, ICompositeProfileDef, IProfileDef, IIfcEntity, IDrawingEntity
	{
		private IfcCollection<IfcProfileDef> profiles;
		private IfcLabel label;
		
		IfcCollection<IProfileDef> ICompositeProfileDef.GetProfiles()
		{
			return Profiles.Select<IProfileDef>(profile => profile);
		}
			
		///
		/// The profiles constituting this profile.
		///
		[IfcPropertyMetadata(ItemType = typeof(IfcProfileDef))]
		[IfcEntityProperty]
		public IfcCollection<IfcProfileDef> Profiles 
		{
			get { return profiles; }
			set { this.profiles = value; }
		}

		///
		/// Optional name for this profile composite.
		///
		[IfcEntityProperty]
		public IfcLabel Label 
		{
			get { return label; }
			set { this.label = value; }
		}
	}
}
