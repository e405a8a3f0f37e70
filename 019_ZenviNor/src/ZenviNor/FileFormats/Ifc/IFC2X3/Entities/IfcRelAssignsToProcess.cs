namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFCSelect.HelperPropertyGridEntities;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

        /// <summary>
        /// Definition from IFC2x3: The IfcRelAssignsToProcess defines the relationship where a set of objects are assigned to a process being performed by them. The objects themselves are either products (i.e. objects that are being made), actors (e.g. persons involved in the execution or use of factory process), or controls (e.g. a process plan that controls the execution of a process), all sub-types of IfcObject. The same objects may be assigned to other processes and/or operations in a similar manner.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
        public class IfcRelAssignsToProcess : IfcRelAssigns
        {
            /// <summary>
            /// Factory process, i.e. process, operation, procedure or activity to which the objects are assigned. The IfcProcess (or one of its subtypes) will point back to the objects that are related to it through the IfcRelAssignsToProcess (i.e. as inverse of RelatingProcess).
            /// </summary>
            private IfcProcess relatingProcess;
            /// <summary>
            /// Optional quantity of the related object used in the process.
            /// </summary>
            private IfcMeasureWithUnit quantityInProcess;
            [zkb]
            public IfcProcess RelatingProcess
            {
                get
                {
                    return this.relatingProcess;
                }
                set
                {
                    this.relatingProcess = value;
                }
            }
            /// <summary>
            /// Optional quantity of the related object used in the process.
            /// </summary>
            [zkb]
            public IfcMeasureWithUnit QuantityInProcess
            {
                get
                {
                    return this.quantityInProcess;
                }
                set
                {
                    this.quantityInProcess = value;
                }
            }
        }
}
