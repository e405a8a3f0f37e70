/*
 * Holds an identification label for control objects. A private check reports whether an
 * assign-to-control relationship names this instance as its relating control, returning false when
 * that link is null.
 */
using System;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [System.Runtime.InteropServices.ComVisibleAttribute(false), System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcControl4X3 :IfcObject4X3
    {

        private IFC4X3.Types.IfcIdentifier4X3 gdai;
        [EntityAttribute]
        public IFC4X3.Types.IfcIdentifier4X3 Identification { get { return this.@gdai; } set { this.@gdai = value; } }



        bool RelatingControlIn(IfcRelAssignsToControl4X3 oRelCon)
        {
            // The cast to object forces a reference null test that ignores any overloaded ==
            // operator.
            if(!((object)oRelCon.RelatingControl == null))
            {
                // The result rests on the relating control's Equals implementation.
                return (oRelCon.RelatingControl.Equals(this));
            }
            return false;
        }


    }
} // namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
