using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.BaseClasses;
using ZenviNor.FileFormats.Ifc.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.System;
using ZenviNor.FileFormats.Ifc.DrawingSettings;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCircleProfileDef : IfcParameterizedProfileDef, IIfcCircleProfileDef, IIfcParameterizedProfileDef, IIfcProfileDef, IIfcEntity, IDrawingEntity
    {
        private IfcPositiveLengthMeasure radius;

        double IIfcCircleProfileDef.GetRadius()
        {
            return Radius.Value.Value;
        }

        [IfcAttribute]
        public IfcPositiveLengthMeasure Radius
        {
            get => radius;
            set => radius = value;
        }
    }
}
