namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using System.CodeDom.Compiler;
    using ZenviNor.FileFormats.Ifc.IFC2X3.Types;


    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcOpeningElement : IfcFeatureElementSubtraction
    {
        #region ReversedAttributes API

        private bool IsIsolatedOfRelFillsElement(IfcRelFillsElement relFillsElement)
        {
            if (relFillsElement.RelatingOpeningElement != null)
            {
                return relFillsElement.RelatingOpeningElement.Equals(this);
            }
            return false;
        }
        #endregion
    }
}
