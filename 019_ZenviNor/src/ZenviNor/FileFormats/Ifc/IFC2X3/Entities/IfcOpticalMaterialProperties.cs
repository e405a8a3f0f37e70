namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using System.CodeDom.Compiler;
    using ZenviNor.FileFormats.Ifc.IFC2X3.Types;


    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcOpticalMaterialProperties : IfcMaterialProperties
    {
        #region Fields
        private IfcPositiveRatioMeasure visibleTransmittance;
        private IfcPositiveRatioMeasure solarTransmittance;
        private IfcPositiveRatioMeasure thermalIrTransmittance;
        private IfcPositiveRatioMeasure thermalIrEmissivityBack;
        private IfcPositiveRatioMeasure thermalIrEmissivityFront;
        private IfcPositiveRatioMeasure visibleReflectanceBack;
        private IfcPositiveRatioMeasure visibleReflectanceFront;
        private IfcPositiveRatioMeasure solarReflectanceFront;
        private IfcPositiveRatioMeasure solarReflectanceBack;
        #endregion

        #region Properties
        [StepField]
        public IfcPositiveRatioMeasure VisibleTransmittance
        {
            get { return this.visibleTransmittance;  }
            set { this.visibleTransmittance = value;  }
        }

        [StepField]
        public IfcPositiveRatioMeasure SolarTransmittance
        {
            get { return this.solarTransmittance;  }
            set { this.solarTransmittance = value;  }
        }

        [StepField]
        public IfcPositiveRatioMeasure ThermalIrTransmittance
        {
            get { return this.thermalIrTransmittance;  }
            set { this.thermalIrTransmittance = value;  }
        }

        [StepField]
        public IfcPositiveRatioMeasure ThermalIrEmissivityBack
        {
            get { return this.thermalIrEmissivityBack;  }
            set { this.thermalIrEmissivityBack = value;  }
        }

        [StepField]
        public IfcPositiveRatioMeasure ThermalIrEmissivityFront
        {
            get { return this.thermalIrEmissivityFront;  }
            set { this.thermalIrEmissivityFront = value;  }
        }

        [StepField]
        public IfcPositiveRatioMeasure VisibleReflectanceBack
        {
            get { return this.visibleReflectanceBack;  }
            set { this.visibleReflectanceBack = value;  }
        }

        [StepField]
        public IfcPositiveRatioMeasure VisibleReflectanceFront
        {
            get { return this.visibleReflectanceFront;  }
            set { this.visibleReflectanceFront = value;  }
        }

        [StepField]
        public IfcPositiveRatioMeasure SolarReflectanceFront
        {
            get { return this.solarReflectanceFront;  }
            set { this.solarReflectanceFront = value;  }
        }

        [StepField]
        public IfcPositiveRatioMeasure SolarReflectanceBack
        {
            get { return this.solarReflectanceBack;  }
            set { this.solarReflectanceBack = value;  }
        }
        #endregion
    }
}
