  using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
  namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
  {
   [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), System.Runtime.InteropServices.ComVisible(false)]
   public class IfcCalendarDate2X3 : IfcEntityBase
   {
    private IfcDayInMonthNumber2X3 dayComponent;
    private IfcMonthInYearNumber2X3 monthComponent;
    private IfcYearNumber2X3 yearComponent;
    /// <summary>
    /// The component of the define calendar date that is the day as part of a month in a year in accordance to ISO 8601.
    /// </summary>
    [EntityAttribute]
    public IfcDayInMonthNumber2X3 DayComponent
    {
     get {return dayComponent;}
     set {dayComponent = value;}
    }
    /// <summary>
    /// The component of the define calendar date that is the month as part of a year in accordance to ISO 8601.
    /// </summary>
    [EntityAttribute]
    public IfcMonthInYearNumber2X3 MonthComponent
    {
     get {return monthComponent;}
     set {monthComponent = value;}
    }
    /// <summary>
    /// The component of the define calendar date that is the year according the ISO 8601.
    /// </summary>
    [EntityAttribute]
    public IfcYearNumber2X3 YearComponent
    {
     get {return yearComponent;}
     set {yearComponent = value;}
    }
   }
  }
