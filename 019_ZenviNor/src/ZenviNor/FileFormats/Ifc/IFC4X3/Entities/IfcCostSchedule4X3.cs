using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Step;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [ComVisible(false)]
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCostSchedule4X3 : IfcControl4X3
    {
        #region Implementation of IfcCostSchedule

        IfcCostScheduleTypeEnum4X3? predefinedType;
		[EntityAttribute]
        public IfcCostScheduleTypeEnum4X3? PredefinedType
        {
			get => predefinedType;
			set => predefinedType = value;
		}
		IfcLabel4X3 status;
		[EntityAttribute]
        public IfcLabel4X3 Status
        {
			get => status;
			set => status = value;
		}
		IfcDateTime4X3 submittedOn;
		[EntityAttribute]
        public IfcDateTime4X3 SubmittedOn
        {
			get => submittedOn;
			set => submittedOn = value;
		}
		IfcDateTime4X3 updateDate;
		[EntityAttribute]
        public IfcDateTime4X3 UpdateDate
        {
			get => updateDate;
			set => updateDate = value;
		}
        #endregion
    }
}
