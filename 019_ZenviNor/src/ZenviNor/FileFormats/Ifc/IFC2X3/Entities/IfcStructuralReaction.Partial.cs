using System;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcStructuralReaction : IfcStructuralActivity
    {
        private bool IsCauseOf(IfcStructuralAction action) { return action.CausedBy != null && action.CausedBy.Equals(this); }
    }
}
