using System;
using System.Linq;
using ZenviNor.FileFormats.Ifc.IfcToolBox.BasicTypes;
using ZenviNor.FileFormats.Ifc.MemoryManagment;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IfcToolBox;
using ZenviNor.FileFormats.Ifc.StepParser;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    // This code was generated using the IfcDataModelGenerator 
    // Any changes made to this file will be lost if the code is regenerated. 
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcGridAxis : IfcEntityBase
    {
        private IfcLabel _axisTag;
        private IfcCurve _axisCurve;
        private IfcBoolean _sameSense;

        [IfcAttribute]
        public IfcLabel AxisTag
        {
            get
            {
                return _axisTag;
            }
            set
            {
                _axisTag = value;
            }
        }

        [IfcAttribute]
        public IfcCurve AxisCurve
        {
            get
            {
                return _axisCurve;
            }
            set
            {
                _axisCurve = value;
            }
        }

        [IfcAttribute]
        public IfcBoolean SameSense
        {
            get
            {
                return _sameSense;
            }
            set
            {
                _sameSense = value;
            }
        }

        private bool IsInWAxes(IfcGrid grid)
        {
            if (grid.WAxes == null) return false;
            return grid.WAxes.Contains(this);
        }

        private bool IsInVAxes(IfcGrid grid)
        {
            if (grid.VAxes == null) return false;
            return grid.VAxes.Contains(this);
        }

        private bool IsInUAxes(IfcGrid grid)
        {
            if (grid.UAxes == null) return false;
            return grid.UAxes.Contains(this);
        }

        private bool IsIntersectingAxes(IfcVirtualGridIntersection vgi)
        {
            if (vgi.IntersectingAxes == null) return false;
            return vgi.IntersectingAxes.Contains(this);
        }
    }
}
