namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFCSelect.HelperPropertyGridEntities;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

        /// <summary>
        /// Definition from IFC2x3: The IfcRelAssociatesClassification defines an association of classifications from some source to one or many IfcRoot objects of the IFC database. IfcRelAssociatesClassification establishes a relationship between an IfcRoot and IfcClassification, and optionally between an IfcRoot and IfcClassificationReference in order to record the classification information.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
        public class IfcRelAssociatesClassification : IfcRelAssociates
        {
            /// <summary>
            /// Reference to the entity that is used for association with the IFC object.
            /// </summary>
            private IfcClassificationNotationSelect relatingClassification;
            [zkb]
            public IfcClassificationNotationSelect RelatingClassification
            {
                get
                {
                    return this.relatingClassification;
                }
                set
                {
                    this.relatingClassification = value;
                }
            }
        }
}
