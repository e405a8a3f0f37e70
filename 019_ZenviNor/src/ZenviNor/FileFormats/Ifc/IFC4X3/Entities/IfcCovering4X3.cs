using System;
using System.CodeDom.Compiler;
using System.Linq;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Step;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [ComVisible(false)]
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCovering4X3 : IfcBuiltElement4X3
    {
        #region Implementation of IfcCovering

        IfcCoveringTypeEnum4X3? predefinedType;
		[EntityAttribute]
        public IfcCoveringTypeEnum4X3? PredefinedType
        {
			get => predefinedType;
			set => predefinedType = value;
		}
        bool IsCoveringOfSpaces(IfcRelCoversSpaces4X3 relation)
        {
            if (relation.RelatedCoverings != null && relation.RelatedCoverings.Contains(this))
                return true;
            return false;
        }
        bool IsCoveringOfElements(IfcRelCoversBldgElements4X3 relation)
        {
            if (relation.RelatedCoverings != null && relation.RelatedCoverings.Contains(this))
                return true;
            return false;
        }
        #endregion
    }
}
