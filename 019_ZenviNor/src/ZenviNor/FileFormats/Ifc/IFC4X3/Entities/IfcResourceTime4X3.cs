using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
  [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
  [System.Runtime.InteropServices.ComVisible(false)]
  public class IfcResourceTime4X3 : IfcSchedulingTime4X3
  {
    private IfcDuration4X3 scheduleWork;
    private IfcPositiveRatioMeasure4X3 scheduleUsage;
    private IfcDateTime4X3 scheduleStart;
    private IfcDateTime4X3 scheduleFinish;
    private IfcLabel4X3 scheduleContour;
    private IfcDuration4X3 levelingDelay;
    private IfcBoolean4X3 isOverAllocated;
    private IfcDateTime4X3 statusTime;
    private IfcDuration4X3 actualWork;
    private IfcPositiveRatioMeasure4X3 actualUsage;
    private IfcDateTime4X3 actualStart;
    private IfcDateTime4X3 actualFinish;
    private IfcDuration4X3 remainingWork;
    private IfcPositiveRatioMeasure4X3 remainingUsage;
    private IfcPositiveRatioMeasure4X3 completion;

    [EntityAttribute]
    public IfcDuration4X3 ScheduleWork
    {
      get => this.scheduleWork;
      set => this.scheduleWork = value;
    }

    [EntityAttribute]
    public IfcPositiveRatioMeasure4X3 ScheduleUsage
    {
      get => this.scheduleUsage;
      set => this.scheduleUsage = value;
    }

    [EntityAttribute]
    public IfcDateTime4X3 ScheduleStart
    {
      get => this.scheduleStart;
      set => this.scheduleStart = value;
    }

    [EntityAttribute]
    public IfcDateTime4X3 ScheduleFinish
    {
      get => this.scheduleFinish;
      set => this.scheduleFinish = value;
    }

    [EntityAttribute]
    public IfcLabel4X3 ScheduleContour
    {
      get => this.scheduleContour;
      set => this.scheduleContour = value;
    }

    [EntityAttribute]
    public IfcDuration4X3 LevelingDelay
    {
      get => this.levelingDelay;
      set => this.levelingDelay = value;
    }

    [EntityAttribute]
    public IfcBoolean4X3 IsOverAllocated
    {
      get => this.isOverAllocated;
      set => this.isOverAllocated = value;
    }

    [EntityAttribute]
    public IfcDateTime4X3 StatusTime
    {
      get => this.statusTime;
      set => this.statusTime = value;
    }

    [EntityAttribute]
    public IfcDuration4X3 ActualWork
    {
      get => this.actualWork;
      set => this.actualWork = value;
    }

    [EntityAttribute]
    public IfcPositiveRatioMeasure4X3 ActualUsage
    {
      get => this.actualUsage;
      set => this.actualUsage = value;
    }

    [EntityAttribute]
    public IfcDateTime4X3 ActualStart
    {
      get => this.actualStart;
      set => this.actualStart = value;
    }

    [EntityAttribute]
    public IfcDateTime4X3 ActualFinish
    {
      get => this.actualFinish;
      set => this.actualFinish = value;
    }

    [EntityAttribute]
    public IfcDuration4X3 RemainingWork
    {
      get => this.remainingWork;
      set => this.remainingWork = value;
    }

    [EntityAttribute]
    public IfcPositiveRatioMeasure4X3 RemainingUsage
    {
      get => this.remainingUsage;
      set => this.remainingUsage = value;
    }

    [EntityAttribute]
    public IfcPositiveRatioMeasure4X3 Completion
    {
      get => this.completion;
      set => this.completion = value;
    }
  }
}
