namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using System.CodeDom.Compiler;
    using ZenviNor.FileFormats.Ifc.IFC2X3.Types;


    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcOffsetCurve3D : IfcCurve,  
        IOffsetCurve, 
        ICurve,
        IGeometricRepresentationItem,
        IRepresentationItem,
        IIfcEntity,
        IDrawingEntity
    {
        #region Fields
        private IfcCurve basisCurve;
        private IfcLengthMeasure distance;
        private bool? selfIntersect;
        private IfcDirection refDirection;
        #endregion

        #region ReversedAttributes API
        ICurve IOffsetCurve.GetBasisCurve()
        {
            return this.BasisCurve;
        }

        double IOffsetCurve.GetDistance()
        {
            return this.Distance.Value;
        }

        IDirection IOffsetCurve.GetRefDirection()
        {
            return this.RefDirection;
        }
        #endregion

        #region Properties
        [StepField]
        public IfcCurve BasisCurve
        {
            get { return this.basisCurve;  }
            set { this.basisCurve = value;  }
        }

        [StepField]
        public IfcLengthMeasure Distance
        {
            get { return this.distance;  }
            set { this.distance = value;  }
        }

        [StepField]
        public bool? SelfIntersect
        {
            get { return this.selfIntersect;  }
            set { this.selfIntersect = value;  }
        }

        [StepField]
        public IfcDirection RefDirection
        {
            get { return this.refDirection;  }
            set { this.refDirection = value;  }
        }
        #endregion
    }
}
