using System;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    // ReSharper disable once CheckNamespace
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Text;
    using global::System.Text.RegularExpressions;
    using FileFormats.Ifc.IFC2X3.Types;


    /// <summary>
    /// Subcontract resources are Elements or Crews that are temporarily owned by a subcontractor.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0"), System.Runtime.InteropServices.ComVisible(false)]
    public class IfcSubContractResource2X3 : IfcConstructionResource2X3 

    {
        private IfcActorSelect2X3 subContractor; // IfcActorSelect
        private IfcText2X3 jobDescription; // IfcText

        /// <summary>
        /// Specifies any actor providing the work (Carries) that is specified by IfcSubContractResource.Usage business case. NOTE This could be a reference to a IfcActor or an IfcOrganization.
        /// </summary>
        [EntityAttribute]
        public IfcActorSelect2X3 SubContractor
        {
            get { return this.subContractor; }
            set { this.subContractor = value; }
        }

        /// <summary>
        /// Plain text description of the functionality that is provided by the subcontractor over a period of time. NOTE Attribute should be used in relation to IfcResourceTime.ScheduleUsage business case.
        /// </summary>
        [EntityAttribute]
        public IfcText2X3 JobDescription
        {
            get { return this.jobDescription; }
            set { this.jobDescription = value; }
        }
    }
} // namespace
