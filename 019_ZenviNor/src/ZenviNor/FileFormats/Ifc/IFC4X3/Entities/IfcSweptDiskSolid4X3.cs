using System.Linq.Expressions;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public class IfcSweptDiskSolid4X3 : IfcSolidModel4X3, IPositionedLink, IGeometricItem2, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
{
        ICurve IPositionedLink.GetEntity() {
            return Directrix;
        }
        double IPositionedLink.GetOriginX() {
            return Radius.Value.Value;
        }
        double IPositionedLink.GetOriginY() {
            return InnerRadius != null ? InnerRadius.Value.Value  : 0.0d;
        }

        //explicit attr
        private IfcCurve4X3 gezy = null;
        private IfcPositiveLengthMeasure4X3 gezz = null;
        private IfcPositiveLengthMeasure4X3 gfaa = null;
        private IfcParameterValue4X3 gfab = null;
        private IfcParameterValue4X3 gfac = null;

		[EntityAttribute]
        public IfcCurve4X3 Directrix 
		{
			get { return gezy; }
			set { gezy = value; }
		}
		[EntityAttribute]
        public IfcPositiveLengthMeasure4X3 Radius 
		{
			get { return gezz; }
			set { gezz = value; }
		}
		[EntityAttribute]
        public IfcPositiveLengthMeasure4X3 InnerRadius 
		{
			get { return gfaa; }
			set { gfaa = value; }
		}
		[EntityAttribute]
        public IfcParameterValue4X3 StartParam 
		{
			get { return gfab; }
			set { gfab = value; }
		}
		[EntityAttribute]
        public IfcParameterValue4X3 EndParam 
		{
			get { return gfac; }
			set { gfac = value; }
		}
}
