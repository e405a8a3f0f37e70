using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcPresentationLayerWithStyle4 : IfcPresentationLayerAssignment4
{

 private IfcLogical4 layerOn;
		[EntityAttribute]
		public IfcLogical4 LayerOn
		{
			get { return layerOn; }
			set
			{
				layerOn = value;
			}

		}
 private IfcLogical4 layerFrozen;
		[EntityAttribute]
		public IfcLogical4 LayerFrozen
		{
			get { return layerFrozen; }
			set
			{
				layerFrozen = value;
			}

		}
 private IfcLogical4 layerBlocked;
		[EntityAttribute]
		public IfcLogical4 LayerBlocked
		{
			get { return layerBlocked; }
			set
			{
				layerBlocked = value;
			}

		}
 private IfcCollection<IfcPresentationStyle4> layerStyles;
		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcPresentationStyle4))]
		public IfcCollection<IfcPresentationStyle4> LayerStyles
		{
			get { return layerStyles; }
			set
			{
				layerStyles = value;
			}

		}
}
}
