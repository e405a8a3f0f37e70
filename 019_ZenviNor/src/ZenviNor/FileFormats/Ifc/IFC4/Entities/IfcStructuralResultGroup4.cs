/*
 * Groups analysis results on top of IfcGroup4 with an optional theory type, the load group they
 * answer and a linearity flag. A private check asks whether a given analysis model lists this
 * group among its results.
 */
using System;
using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>
    /// IfcStructuralResultGroup provides the assignment of result sets to a group.
    /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcStructuralResultGroup4 : IfcGroup4
    {
                private IfcAnalysisTheoryTypeEnum4? _theoryType;
        [EntityAttribute]
        public IfcAnalysisTheoryTypeEnum4? TheoryType
        {
            get
            {
                return _theoryType;
            }
            set
            {
                _theoryType = value;
            }
        }

        [EntityAttribute]
        public IfcStructuralLoadGroup4 ResultForLoadGroup { get; set; }

                private IfcBoolean4 _isLinear;
        [EntityAttribute]
        public IfcBoolean4 IsLinear
        {
            get
            {
                return _isLinear;
            }
            set
            {
                _isLinear = value;
            }
        }

        /// <summary>
        /// Returns false when HasResults is null, because &amp;&amp; then skips the Contains call;
        /// a null isGroupedBy throws instead of returning false.
        /// </summary>
        private bool IsGroupOfAnalysisModel (IfcStructuralAnalysisModel4 isGroupedBy)
        {
            return isGroupedBy.HasResults != null && isGroupedBy.HasResults.Contains(this);
        }
    }
}
