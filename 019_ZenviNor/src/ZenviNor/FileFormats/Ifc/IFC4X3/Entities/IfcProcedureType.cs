using ZenviNor.FileFormats.Ifc.IFC4X3;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.DataTypes;
using ZenviNor.FileFormats.Ifc.DynamicUtilities;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
using ZenviNor.FileFormats.Ifc.DynamicUtilities.ExpandoExtensions;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
   ///<summary>
   /// The type of procedure represents a class of procedure which are further distinguished by the particular kind of procedure being performed.
   /// <para>
   /// It provides a class of procedures that fundamentaly describe that procedure. The IfcProcedure is then a specific instance occurrence of 
   /// the procedure (with a given version, date and maintenance history etc). A type of procedure can be related to several instances of procedures.
   /// </para>
   /// </summary>
   /// HISTORY: New entity in IFC2x2 Addendum 2.  
   /// SeeAlso http://www.steptools.com/support/stdev_docs/ifcbim/part2/e386.html
   /// <seealso cref="IfcProcess"/>
   /// <seealso cref="IfcTask"/>
   /// <seealso cref="IfcTaskTime"/>
   /// <seealso cref="IfcProcedure"/>
   /// <seealso cref="IfcProcedureType"/>
   /// <seealso cref="IfcRelAssignsToProcess"/>
   [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
   public class IfcProcedureType : IfcTypeProcess
   {
      ///<summary>
      /// IfcProcedureTypeEnum is an enumeration.
      ///</summary>
      [IfcEntityProperty]
      public IfcProcedureTypeEnum? PredefinedType { get; set; }
   }
} 
