namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    // ReSharper disable once CheckNamespace
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Text;
    using global::System.Text.RegularExpressions;
    using FileFormats.Ifc.IFC2X3.Types;


    /// <summary>
    /// The surface member varying describes surface objects that have a thickness that is changing along a thickness direction. The direction is defined by the VaryingThicknessLocation shape aspect. This shape aspect either has an associated geometric tangent vector (preferred) or associated dependent dimension values (stated between 0 and 100) which define the direction relative to the bounded profile.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0"), System.Runtime.InteropServices.ComVisible(false)]
    public class IfcStructuralSurfaceMemberVarying2X3 : IfcStructuralSurfaceMember2X3 

    {
        private IfcCollection<IfcPositiveLengthMeasure2X3> subsequentThickness; // IfcPositiveLengthMeasure (optional)
        private IfcShapeAspect2X3 varyingThicknessLocation; // IfcShapeAspect

        /// <summary>
        /// The thicknesses of the surface member in the sequence of the locations along the thickness direction given by the shape aspect. The first value consequently relates to the IfcParameterValue value 0 or to the dependent dimension value "0%" .
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcPositiveLengthMeasure2X3))]
        public IfcCollection<IfcPositiveLengthMeasure2X3> SubsequentThickness
        {
            get { return this.subsequentThickness; }
            set { this.subsequentThickness = value; }
        }

        /// <summary>
        /// The shape aspect which has a tangent (preferred) or its dependent dimension values associated which may be mapped to the corresponding IfcParameterValue values. This shape aspect also defines the direction of the correspondingly specified thicknesses relative to the bounded curve.
        /// </summary>
        [EntityAttribute]
        public IfcShapeAspect2X3 VaryingThicknessLocation
        {
            get { return this.varyingThicknessLocation; }
            set { this.varyingThicknessLocation = value; }
        }
    }
} // namespace
