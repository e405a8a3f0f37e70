using System;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

#pragma warning disable 1591
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcSpatialStructureElement : IfcSpatialElement
	{
		private Nullable<IfcElementCompositionEnum> compositionType;

		[zkb]
		public Nullable<IfcElementCompositionEnum> CompositionType
		{
			get { return compositionType;}
			set { compositionType = value;}
		}
	}
}
