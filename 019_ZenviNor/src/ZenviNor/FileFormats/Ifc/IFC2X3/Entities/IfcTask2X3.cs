using System.Runtime.InteropServices;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
  [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
  [ComVisible(false)]
  public class IfcTask2X3 : IfcProcess2X3
  {
    private IfcIdentifier2X3 taskId;
    private IfcLabel2X3 status;
    private IfcLabel2X3 workMethod;
    private bool isMilestone;
    private long priority;

    [EntityAttribute]
    public IfcIdentifier2X3 TaskId
    {
      get
      {
        return this.taskId;
      }
      set => this.taskId = value;
    }

    [EntityAttribute]
    public IfcLabel2X3 Status
    {
      get
      {
        return this.status;
      }
      set => this.status = value;
    }

    [EntityAttribute]
    public IfcLabel2X3 WorkMethod
    {
      get
      {
        return this.workMethod;
      }
      set => this.workMethod = value;
    }

    [EntityAttribute]
    public bool IsMilestone
    {
      get
      {
        return this.isMilestone;
      }
      set => this.isMilestone = value;
    }

    [EntityAttribute]
    public long Priority
    {
      get
      {
        return this.priority;
      }
      set => this.priority = value;
    }
  }
}
