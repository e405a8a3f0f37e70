namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    // ReSharper disable once CheckNamespace
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Text;
    using global::System.Text.RegularExpressions;
    using FileFormats.Ifc.IFC2X3.Types;


    /// <summary>
    /// When used in an IfcProfileDef, which is an abstract definition of a structural profile, to represent the geometric and physical properties of a structural steel profile. Subtypes are used to provide support for calculation practices used when performing structural analysis.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0"), System.Runtime.InteropServices.ComVisible(false)]
    public class IfcStructuralSteelProfileProperties2X3 : IfcStructuralProfileProperties2X3 

    {
        private IfcAreaMeasure2X3 shearAreaZ; // IfcAreaMeasure
        private IfcAreaMeasure2X3 shearAreaY; // IfcAreaMeasure
        private IfcPositiveRatioMeasure2X3 plasticShapeFactorY; // IfcPositiveRatioMeasure
        private IfcPositiveRatioMeasure2X3 plasticShapeFactorZ; // IfcPositiveRatioMeasure

        [EntityAttribute]
        public IfcAreaMeasure2X3 ShearAreaZ
        {
            get { return this.shearAreaZ; }
            set { this.shearAreaZ = value; }
        }

        [EntityAttribute]
        public IfcAreaMeasure2X3 ShearAreaY
        {
            get { return this.shearAreaY; }
            set { this.shearAreaY = value; }
        }

        [EntityAttribute]
        public IfcPositiveRatioMeasure2X3 PlasticShapeFactorY
        {
            get { return this.plasticShapeFactorY; }
            set { this.plasticShapeFactorY = value; }
        }

        [EntityAttribute]
        public IfcPositiveRatioMeasure2X3 PlasticShapeFactorZ
        {
            get { return this.plasticShapeFactorZ; }
            set { this.plasticShapeFactorZ = value; }
        }
    }
} // namespace
