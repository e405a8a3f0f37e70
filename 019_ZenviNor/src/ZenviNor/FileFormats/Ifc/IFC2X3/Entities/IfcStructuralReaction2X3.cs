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
    /// IfcStructuralReaction is an abstract entity which is specialized into reactions, i.e. applied actions not representing known external actions.
    ///
    /// A reaction, conceptually being a load, must be in equilibrium with other actions and actions derived from loads. Therefore, the action represented by IfcStructuralReaction cannot stand alone, it must always complement actions from IfcStructuralAction. The semantic relationship to the generating actions is provided by the inverse relationship CausedBy.
    ///
    /// The reactions can either be found as an analysis result for IfcStructuralPlanarAction or IfcStructuralLinearAction (completing the set of loads exerted on surface or curve structural members) or provided as an input for completing the loads exerted on point connections, which could then be processed after completion as IfcStructuralPointAction. As such it is available both for analysis output and analysis input.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0"), System.Runtime.InteropServices.ComVisible(false)]
    public abstract class IfcStructuralReaction2X3 : IfcStructuralActivity2X3 

    {
        /// <summary>
        /// Returns true if the specified structural action is caused by this reaction.
        /// </summary>
        private bool CausesAction(IfcStructuralAction2X3 action)
        {
            if (action.CausedBy != null)
                return action.CausedBy.Equals(this);
            else
                return false;
        }
    }
} // namespace
