using System;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    // ReSharper disable once CheckNamespace
    using System.Linq;
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Text;
    using global::System.Text.RegularExpressions;
    using FileFormats.Ifc.IFC2X3.Types;


    /// <summary>
    /// This entity groups a set of results together for analysis under a single series of assumptions or a single loading case or combination. 
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0"), System.Runtime.InteropServices.ComVisible(false)]
    public class IfcStructuralResultGroup2X3 : IfcGroup2X3 

    {
        private IfcAnalysisTheoryTypeEnum2X3? theoryType; // IfcAnalysisTheoryTypeEnum
        private IfcStructuralLoadGroup2X3 resultForLoadGroup; // IfcStructuralLoadGroup
        private bool isLinear; // LOGICAL

        /// <summary>
        /// Identifies the theory type used for the structural analysis. The theory type may for instance restrict the solution to linear theory or may suppress higher order effects such as P-Delta effects, but usually the results shall be understood as the effect of the complete loading.
        /// </summary>
        [EntityAttribute]
        public IfcAnalysisTheoryTypeEnum2X3? TheoryType
        {
            get { return this.theoryType; }
            set { this.theoryType = value; }
        }

        /// <summary>
        /// The structural load group which states for which loads these analysis results are valid.
        /// </summary>
        [EntityAttribute]
        public IfcStructuralLoadGroup2X3 ResultForLoadGroup
        {
            get { return this.resultForLoadGroup; }
            set { this.resultForLoadGroup = value; }
        }

        /// <summary>
        /// Value set to true, for linear analysis or false for non-linear analysis. 
        /// Rule: If IsLinear is true the TheoryType shall not be second order or full second order. 
        /// </summary>
        [EntityAttribute]
        public bool IsLinear
        {
            get { return this.isLinear; }
            set { this.isLinear = value; }
        }

        /// <summary>
        /// Returns true if the specified structural analysis model holds these results.
        /// </summary>
        private bool IsResultOf(IfcStructuralAnalysisModel2X3 model)
        {
            if (model.HasResults != null)
                return model.HasResults.Contains(this);
            else
                return false;
        }
    }
} // namespace
