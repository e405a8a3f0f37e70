using ZenviNor.FileFormats.Ifc.IfcExceptions;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcConditionCriterion2X3 : IfcControl2X3
    {
        //privates
        private IfcConditionCriterionSelect2X3 criterion;
        private IfcDateTimeSelect2X3 criterionDateTime;

        //public properties

        //4.14.3.2  Entity IfcConditionCriterion

        [EntityAttribute]
        public IfcConditionCriterionSelect2X3 Criterion
        {
            get { return criterion; }
            set { criterion = value; }
        }	//IfcConditionCriterionSelect2X3

        [EntityAttribute]
        public IfcDateTimeSelect2X3 CriterionDateTime
        {
            get { return criterionDateTime; }
            set { criterionDateTime = value; }
        }	//IfcDateTimeSelect2X3
    }
}
