using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System;
using System.CodeDom.Compiler;
using System.Linq;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	//HIERARCHY
	//IfcGrid

	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcGrid : IfcProduct
	{
#region Private Methods
		private bool HostingStructure( IfcRelContainedInSpatialStructure r )
		{
			if( r.RelatedElements == null )
			{
				return false;
			}

			return r.RelatedElements.Contains( this );
		}
#endregion
#region Private Fields
		private IfcCollection<IfcGridAxis> uAxes;//0
		private IfcCollection<IfcGridAxis> vAxes;//1
		private IfcCollection<IfcGridAxis> wAxes;//2
#endregion

#region Public Properties
		[Order( 0 ), TypeKind( typeof( IfcGridAxis ))]
		public IfcCollection<IfcGridAxis> UAxes
		{
			get
			{
				return uAxes;
			}
			set
			{
				uAxes = value;
			}
		}

		[Order( 1 ), TypeKind( typeof( IfcGridAxis ))]
		public IfcCollection<IfcGridAxis> VAxes
		{
			get
			{
				return vAxes;
			}
			set
			{
				vAxes = value;
			}
		}

		[Order( 2 ), TypeKind( typeof( IfcGridAxis ))]
		public IfcCollection<IfcGridAxis> WAxes
		{
			get
			{
				return wAxes;
			}
			set
			{
				wAxes = value;
			}
		}

#endregion

	}
}
