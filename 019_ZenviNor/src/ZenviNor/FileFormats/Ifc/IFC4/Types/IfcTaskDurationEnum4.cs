using System.Linq;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    /// <summary>
    /// DEFINITION: This is an enumeration indicating the two basic methods for the calculation of a task's
    /// "scheduled/calculated time". In the ELAPSEDTIME method the ScheduleStart and ScheduleFinish are
    /// determined by using the ScheduleDuration information and moving forward (forward pass) or
    /// backwards (backward pass)from work plan or work schedule's baseline start date. This method
    /// operates in terms of elapsed days calculated on a 24 hour basis. The WORKTIME method calculation
    /// uses a different approach. The ScheduleStart and ScheduleFinish are determined by using the
    /// ScheduleDuration, adopting the start time in the WorkWeek's DefaultWorkStart property (or
    /// DefaultWorkTimeOfDay.StartTime if DefaultWorkStart not set) and calculating an actual time interval
    /// with respect to the WorkCalendars assigned to Work Schedule or Work Plan.
    /// </summary>
    /// <remarks>
    /// NOTE: An element associated with this object may also reference one or more attributes in the tables below.
    /// </remarks>
    /// <remarks>
    /// IFC2X4 CHANGE: Definition made more precise (with former text now added as Note and Remark.
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum IfcTaskDurationEnum4
    {
        ELAPSEDTIME,
        WORKTIME,
        NOTDEFINED
    }
}
