namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using System.Linq;
    using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

    /// <summary>
    /// <para>
    /// A structural analysis model is static or dynamic representation of the structural design of one or more analysis activities. The purpose of determining the response of the structure through analysis has to be specified.
    /// </para>
    /// <para>
    /// In order to provide a standardized form of structural model results it is allowed to group results which belong together from one or more analysis models. E. g. results of a linear static analysis could be provided as a group and results of a non linear modal analysis in another group. The definition of such result sets allows a standardized presentation of the results either visually or by tabular reports.
    /// </para>
    /// <para>
    /// If more than one analysis model is grouped into a class 1 structural load case, then all action sources are included in the result of the combined analysis. I.e. in that case a linear static and a nonlinear modal analysis may be combined accordingly.
    /// </para>
    /// <para>
    /// It is allowed to use 2 dimensional planar analysis types (in case that the geometric model is three dimensional geometry defined in a single 2D plane). The orientation of that plane is defined by the OrientationOf2DPlane attribute.
    /// </para>
    /// <para>
    /// A structural analysis model should not contain other structural items than structural loads and results.
    /// </para>
    /// <para>
    /// <para>HISTORY: New entity in IFC2x Plus. </para>
    /// </para>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcStructuralAnalysisModel2X3 : IfcSystem2X3
    {
        /// <summary>
        /// <para>
        /// Identifier of the type of the structural analysis model.
        /// </para>
        /// <para>
        /// <para>Keyword: PREDEFINEDTYPE</para>
        /// </para>
        /// </summary>
        [EntityAttribute]
        public IfcAnalysisModelTypeEnum2X3? PredefinedType
        {
            get
            {
                return this.predefinedType;
            }
            set
            {
                this.predefinedType = value;
            }
        }

        private IfcAnalysisModelTypeEnum2X3? predefinedType;

        /// <summary>
        /// <para>
        /// Orientation of the 2D plane as defined in position coordinates x, y and z in terms of the project world coordinate system.
        /// </para>
        /// <para>
        /// The LOCAL_PLACEMENT of the geometric representation context forms the project world coordinate system.
        /// </para>
        /// </summary>
        [EntityAttribute]
        public IfcAxis2Placement3D2X3 OrientationOf2DPlane
        {
            get
            {
                return this.orientationOf2DPlane;
            }
            set
            {
                this.orientationOf2DPlane = value;
            }
        }

        private IfcAxis2Placement3D2X3 orientationOf2DPlane;

        /// <summary>
        /// <para>
        /// The collection of structural load groups applied as load cases to the structural analysis model.
        /// </para>
        /// <para>
        /// Typically these are grouped into one or more load combination groups.However, no load case groups shall exist, if all action sources are grouped into one structural load case.
        /// </para>
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcStructuralLoadGroup2X3))]
        public IfcCollection<IfcStructuralLoadGroup2X3> LoadedBy
        {
            get
            {
                return this.loadedBy;
            }
            set
            {
                this.loadedBy = value;
            }
        }

        private IfcCollection<IfcStructuralLoadGroup2X3> loadedBy;

        /// <summary>
        /// <para>
        /// The structural analysis results attached to the structural analysis model.
        /// </para>
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcStructuralResultGroup2X3))]
        public IfcCollection<IfcStructuralResultGroup2X3> HasResults
        {
            get
            {
                return this.hasResults;
            }
            set
            {
                this.hasResults = value;
            }
        }

        private IfcCollection<IfcStructuralResultGroup2X3> hasResults;
    }
}
