namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

    /// <summary>
    /// <para>
    /// A structural linear action varying with respect to a local x-axis along a single line allows several ways of defining its position varying displacements across the line. This VaryingAppliedLoadLocation can be represented by one of the following representation forms:
    /// </para>
    /// <para>
    /// <list type="bullet">
    /// <item>
    /// IfcShapeAspect with all its additional representation forms, on its own the material properties are not defined, but can be overridden by the required IfcStructuralLoadStatic.
    /// </item>
    /// </list>
    /// </para>
    /// <para>
    /// If further structural actions, e.g. set of concentrated loads, are assigned to the overall structural curve or curve segment, the IfcSegmentedReferenceCurve can be used, which is a sub-type of the IfcCompositeCurve. Each segment of that set of curve segments could be the location for other structural load sets or points.
    /// </para>
    /// <para>
    /// Use of IfcCurveSegment or explicit definition of IfcShapeAspect not allowed.
    /// </para>
    /// <para>
    /// <para>NOTE  Corresponds to the UML class 'Structural Load Linear Force Varying' in the UOS.</para>
    /// <para>HISTORY: New entity in IFC2x Addendum 1</para>
    /// </para>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcStructuralLinearActionVarying2X3 : IfcStructuralLinearAction2X3
    {
        /// <summary>
        /// <para>
        /// The shape aspect defining the variation of the applied load. It contains the definition(s) of the segmentation of the structural curve segment, which either the AppliedLoad or the SubsequentAppliedLoads apply to . Each segment is a shape representation of type 'CurveSegment'. The segments are defined along the local x-axis (parametric representation) of the linear action.
        /// </para>
        /// </summary>
        [EntityAttribute]
        public IfcShapeAspect2X3 VaryingAppliedLoadLocation
        {
            get
            {
                return this.varyingAppliedLoadLocation;
            }
            set
            {
                this.varyingAppliedLoadLocation = value;
            }
        }

        private IfcShapeAspect2X3 varyingAppliedLoadLocation;

        /// <summary>
        /// <para>
        /// The load values assigned to each segment of the VaryingAppliedLoadLocation.Currently only the IfcStructuralLinearActionLoad, IfcStructuralPlanarActionLoad, IfcStructuralPointActionLoad are supported here.
        /// </para>
        /// <para>
        /// If no initial values are assigned, only subsequent ones are defined by this attribute value.
        /// </para>
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcStructuralLoad2X3))]
        public IfcCollection<IfcStructuralLoad2X3> SubsequentAppliedLoads
        {
            get
            {
                return this.subsequentAppliedLoads;
            }
            set
            {
                this.subsequentAppliedLoads = value;
            }
        }

        private IfcCollection<IfcStructuralLoad2X3> subsequentAppliedLoads;
    }
}
