using _i;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.SchemaMetadata;
using System.Linq;
using System.Linq.Expressions;

	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcStyledItem : IfcRepresentationItem, cts, uui, IIfcEntity, IDrawingEntity
	{
		private IfcRepresentationItem item;

		private IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcStyleAssignmentSelect> styles;

		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel name;

		IfcCollection<qxc> cts.__n2498306ed1c5c76c486e8654()
		{
			IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcStyleAssignmentSelect> matching = Styles.Where(
				new IfcPredicate<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcStyleAssignmentSelect>(style => style.Value is qxc));
			return matching.Select<qxc>(
				new IfcSelect<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcStyleAssignmentSelect, qxc>(style => (qxc)style.Value));
		}

		[zkb()]
		public IfcRepresentationItem Item
		{
			get
			{
				return item;
			}
			set
			{
				item = value;
			}
		}

		[zkb()]
		[yzj(fsyq = typeof(ZenviNor.FileFormats.Ifc.IFC4.Types.IfcStyleAssignmentSelect))]
		public IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcStyleAssignmentSelect> Styles
		{
			get
			{
				return styles;
			}
			set
			{
				styles = value;
			}
		}

		[zkb()]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}
	}
}
