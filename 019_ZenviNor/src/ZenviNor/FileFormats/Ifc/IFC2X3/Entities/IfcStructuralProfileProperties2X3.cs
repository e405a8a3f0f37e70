namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    // ReSharper disable once CheckNamespace
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Text;
    using global::System.Text.RegularExpressions;
    using FileFormats.Ifc.IFC2X3.Types;


    /// <summary>
    /// When used in an IfcProfileDef, which is an abstract definition of a structural profile, to represent the geometric and physical properties of an IfcStructuralProfile.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0"), System.Runtime.InteropServices.ComVisible(false)]
    public class IfcStructuralProfileProperties2X3 : IfcGeneralProfileProperties2X3 

    {
        private IfcMomentOfInertiaMeasure2X3 torsionalConstantX; // IfcMomentOfInertiaMeasure
        private IfcMomentOfInertiaMeasure2X3 momentOfInertiaYZ; // IfcMomentOfInertiaMeasure
        private IfcMomentOfInertiaMeasure2X3 momentOfInertiaY; // IfcMomentOfInertiaMeasure
        private IfcMomentOfInertiaMeasure2X3 momentOfInertiaZ; // IfcMomentOfInertiaMeasure
        private IfcWarpingConstantMeasure2X3 warpingConstant; // IfcWarpingConstantMeasure
        private IfcLengthMeasure2X3 shearCentreZ; // IfcLengthMeasure
        private IfcLengthMeasure2X3 shearCentreY; // IfcLengthMeasure
        private IfcAreaMeasure2X3 shearDeformationAreaZ; // IfcAreaMeasure
        private IfcAreaMeasure2X3 shearDeformationAreaY; // IfcAreaMeasure
        private IfcSectionModulusMeasure2X3 maximumSectionModulusY; // IfcSectionModulusMeasure
        private IfcSectionModulusMeasure2X3 minimumSectionModulusY; // IfcSectionModulusMeasure
        private IfcSectionModulusMeasure2X3 maximumSectionModulusZ; // IfcSectionModulusMeasure
        private IfcSectionModulusMeasure2X3 minimumSectionModulusZ; // IfcSectionModulusMeasure
        private IfcSectionModulusMeasure2X3 torsionalSectionModulus; // IfcSectionModulusMeasure
        private IfcLengthMeasure2X3 centreOfGravityInX; // IfcLengthMeasure
        private IfcLengthMeasure2X3 centreOfGravityInY; // IfcLengthMeasure

        [EntityAttribute]
        public IfcMomentOfInertiaMeasure2X3 TorsionalConstantX
        {
            get { return this.torsionalConstantX; }
            set { this.torsionalConstantX = value; }
        }

        [EntityAttribute]
        public IfcMomentOfInertiaMeasure2X3 MomentOfInertiaYZ
        {
            get { return this.momentOfInertiaYZ; }
            set { this.momentOfInertiaYZ = value; }
        }

        [EntityAttribute]
        public IfcMomentOfInertiaMeasure2X3 MomentOfInertiaY
        {
            get { return this.momentOfInertiaY; }
            set { this.momentOfInertiaY = value; }
        }

        [EntityAttribute]
        public IfcMomentOfInertiaMeasure2X3 MomentOfInertiaZ
        {
            get { return this.momentOfInertiaZ; }
            set { this.momentOfInertiaZ = value; }
        }

        [EntityAttribute]
        public IfcWarpingConstantMeasure2X3 WarpingConstant
        {
            get { return this.warpingConstant; }
            set { this.warpingConstant = value; }
        }

        [EntityAttribute]
        public IfcLengthMeasure2X3 ShearCentreZ
        {
            get { return this.shearCentreZ; }
            set { this.shearCentreZ = value; }
        }

        [EntityAttribute]
        public IfcLengthMeasure2X3 ShearCentreY
        {
            get { return this.shearCentreY; }
            set { this.shearCentreY = value; }
        }

        [EntityAttribute]
        public IfcAreaMeasure2X3 ShearDeformationAreaZ
        {
            get { return this.shearDeformationAreaZ; }
            set { this.shearDeformationAreaZ = value; }
        }

        [EntityAttribute]
        public IfcAreaMeasure2X3 ShearDeformationAreaY
        {
            get { return this.shearDeformationAreaY; }
            set { this.shearDeformationAreaY = value; }
        }

        [EntityAttribute]
        public IfcSectionModulusMeasure2X3 MaximumSectionModulusY
        {
            get { return this.maximumSectionModulusY; }
            set { this.maximumSectionModulusY = value; }
        }

        [EntityAttribute]
        public IfcSectionModulusMeasure2X3 MinimumSectionModulusY
        {
            get { return this.minimumSectionModulusY; }
            set { this.minimumSectionModulusY = value; }
        }

        [EntityAttribute]
        public IfcSectionModulusMeasure2X3 MaximumSectionModulusZ
        {
            get { return this.maximumSectionModulusZ; }
            set { this.maximumSectionModulusZ = value; }
        }

        [EntityAttribute]
        public IfcSectionModulusMeasure2X3 MinimumSectionModulusZ
        {
            get { return this.minimumSectionModulusZ; }
            set { this.minimumSectionModulusZ = value; }
        }

        [EntityAttribute]
        public IfcSectionModulusMeasure2X3 TorsionalSectionModulus
        {
            get { return this.torsionalSectionModulus; }
            set { this.torsionalSectionModulus = value; }
        }

        [EntityAttribute]
        public IfcLengthMeasure2X3 CentreOfGravityInX
        {
            get { return this.centreOfGravityInX; }
            set { this.centreOfGravityInX = value; }
        }

        [EntityAttribute]
        public IfcLengthMeasure2X3 CentreOfGravityInY
        {
            get { return this.centreOfGravityInY; }
            set { this.centreOfGravityInY = value; }
        }
    }
} // namespace
