using ZenviNor.FileFormats.Ifc.IFC4.Types;
using System;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public abstract class IfcControl4: IfcObject4
    {
        /// <summary>
        /// Alternate identification of the control object.
        /// </summary>
        private IfcIdentifier4 identification;

        [EntityAttributeAttribute]
        public IfcIdentifier4 Identification { get => identification; set { identification = value;} }

        /// <summary>
        /// Checks whether this control is the relating control of the assignment relationship.
        /// </summary>
        private bool IsRelatingControl(IfcRelAssignsToControl4 relationship)
        {
            {
                if ((object)relationship.RelatingControl != null)
                    return relationship.RelatingControl.Equals(this);
            }
            return false;
        }
    }
}
