namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using System;
    using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

    /// <summary>
    /// <para>
    /// A structural item is the supertype of: structural member and structural connection. This allows both items to be assigned to the structural analysis model and/or to have the structural actions applied directly.
    /// </para>
    /// <para>
    /// <para>HISTORY: New entity in IFC Release 1.0.</para>
    /// </para>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public abstract class IfcStructuralItem2X3 : IfcProduct2X3
    {
        private bool IsRelatingElement(IfcRelConnectsStructuralActivity2X3 relation)
        {
            if ((relation.RelatingElement != null))
            {
                return relation.RelatingElement.Equals(this);
            }
            else
            {
                return false;
            }
        }
    }
}
