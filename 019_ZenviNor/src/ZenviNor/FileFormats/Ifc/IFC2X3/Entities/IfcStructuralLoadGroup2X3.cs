namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using System;
    using System.Linq;
    using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

    /// <summary>
    /// <para>
    /// A structural load group is a set of structural loads defined at the object level. It allows to define total design loads and to keep track of the composition of compound actions in the design.
    /// 
    /// The load group has no physical representation and is not necessarily placed as a geometric object. It is related to items or locations to indicate which part of the analytical (or real) structure the loads are further applied, at the same time defines how much of a load (given by the individual structural load definitions) part of the defined group is applied.
    /// </para>
    /// <para>
    /// The structural load group is addressed as a single (class 1 or class 2) structural load case and classified dependent on the ActionType as a permanent load, variable load or accidental load. The load case group my contain one or several specific loads that is to be applied directly to the structural model or to items within that model.
    /// </para>
    /// <para>
    /// Within a class 1 structural structural load case (ActionType = .NOTDEFINED.) all referenced loads shall be of the ActionSource = .NOTDEFINED. (even those with concomitant actions, which require the Coefficients defined at the individual structural loads e.g. to calculate wind or thermal effects etc.). No other action type shall be included in the grouping.
    /// </para>
    /// <para>
    /// Even with only referencing class 2 structural load cases in a class 1 case, no more specific actiontype shall be set. The structural load group then is used for further grouping of the combined load results, using arbitrary combination methods (IfcLoadGroupTypeEnum).
    /// </para>
    /// <para>
    /// A non defined structural load case shall allow to mix all possible load action types.
    /// </para>
    /// <para>
    /// A note on the use of ActionType enum PERMANENT_G, VARIABLE_Q and EXTRAORDINARY_A:
    /// 
    /// These values a modifications to the results evaluation for this structural load case. Depending on the value of last value (,x) of load factor combination, the load results are handled more dramatically according to their condition in this manner. Remark: Don't mix this load grouping with the stress grouping parameters!
    /// </para>
    /// <list type="bullet">
    /// <item>
    /// <description>1 for PERMANENT_G: the load is related to gravitational, hence constant loads, that represent the ‘selfweight‘ of the individual building elements. It often used to build the load combination group in a non-safety designing or checking, where e.g. the movable or stationary live loads (variable ActionType values) are removed from this summation for the elements own weight.</description>
    /// </item>
    /// <item>
    /// <description>0 for VARIABLE_Q: this is for load results of the live loads of individuals or for snow, ice loads, etc.</description>
    /// </item>
    /// <item>
    /// <description>-1 for EXTRAORDINARY_A: e.g. modifies loads resulting from crashing vehicles or asteroid collision.</description>
    /// </item>
    /// </list>
    /// <para>
    /// <para>HISTORY: New entity in IFC2X</para>
    /// </para>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcStructuralLoadGroup2X3 : IfcGroup2X3
    {
        /// <summary>
        /// <para>
        /// Summary of the structural load on the structural model stored in the structural load group. This can be used when the structural analysis model is recreated, or for a 'light weight' IFC structural analysis model with only selected actions applied.
        /// </para>
        /// <para>
        /// <para>Keyword: PREDEFINEDTYPE</para>
        /// </para>
        /// </summary>
        [EntityAttribute]
        public IfcLoadGroupTypeEnum2X3? PredefinedType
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

        private IfcLoadGroupTypeEnum2X3? predefinedType;

        /// <summary>
        /// <para>
        /// The nature of the action(s) grouped as the structural load case, i.e. type of class 1 action in the load model.
        /// </para>
        /// <para>
        /// <para>Keyword: ACTIONTYPE</para>
        /// </para>
        /// </summary>
        [EntityAttribute]
        public IfcActionTypeEnum2X3? ActionType
        {
            get
            {
                return this.actionType;
            }
            set
            {
                this.actionType = value;
            }
        }

        private IfcActionTypeEnum2X3? actionType;

        /// <summary>
        /// <para>
        /// The type of action being defined in this structural load case. Either this action is class 1 load case grouping (all sources allowed), i.e. equals NOTDEFINED, or all referenced structural loads shall be of this action source (if set) class 2 load case.
        /// </para>
        /// <para>
        /// <para>Keyword: ACTIONSOURCE</para>
        /// </para>
        /// </summary>
        [EntityAttribute]
        public IfcActionSourceTypeEnum2X3? ActionSource
        {
            get
            {
                return this.actionSource;
            }
            set
            {
                this.actionSource = value;
            }
        }

        private IfcActionSourceTypeEnum2X3? actionSource;

        /// <summary>
        /// <para>
        /// Applicable to class 1 structural load case, defines the factor that is applied overall to the grouped loads e.g. to allow different load reduction for the permanent (constant 1.0 or 0.0) or alternating loads (0.8, from SNT ('bridge way') load calculation method in EC1 Part 3).
        /// </para>
        /// </summary>
        [EntityAttribute]
        public IfcPositiveRatioMeasure2X3 Coefficient
        {
            get
            {
                return this.coefficient;
            }
            set
            {
                this.coefficient = value;
            }
        }

        private IfcPositiveRatioMeasure2X3 coefficient;

        /// <summary>
        /// <para>
        /// Description of the purpose of the load group.
        /// </para>
        /// </summary>
        [EntityAttribute]
        public IfcLabel2X3 Purpose
        {
            get
            {
                return this.purpose;
            }
            set
            {
                this.purpose = value;
            }
        }

        private IfcLabel2X3 purpose;

        private bool IsResultForThisGroup(IfcStructuralResultGroup2X3 resultGroup)
        {
            if ((resultGroup.ResultForLoadGroup != null))
            {
                return resultGroup.ResultForLoadGroup.Equals(this);
            }
            else
            {
                return false;
            }
        }

        private bool IsLoadedByModel(IfcStructuralAnalysisModel2X3 model)
        {
            if ((model.LoadedBy != null))
            {
                return model.LoadedBy.Contains(this);
            }
            else
            {
                return false;
            }
        }
    }
}
