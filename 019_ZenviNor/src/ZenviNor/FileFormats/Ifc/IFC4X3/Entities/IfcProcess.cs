using ZenviNor.FileFormats.Ifc.IFC4X3;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.DataTypes;
using ZenviNor.FileFormats.Ifc.DynamicUtilities;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
using ZenviNor.FileFormats.Ifc.DynamicUtilities.ExpandoExtensions;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
   ///<summary>
   /// IfcProcess is a subtype of IfcObject (refer to IfcKernel schema).
   /// <para>
   /// The data model about building planning will use those information:
   /// </para>
   /// <list type="bullet"> 
   /// <item>IfcProcess with IfcWorkPlan information about the work plan (i.e. which task will be executed at what times and what the context is).</item> 
   /// <item>IfcTask is a process which contains information about process creation time and a distinction of process kind that can be parent or child process. </item>
   /// <item>IfcWorkSchedule with IfcWorkPlan is used to plan dependent processes, such as the scheduling of related construction or maintenance tasks. </item>
   /// <item>The process model can be seen as a dynamic model what applies to a structural element were in the geometric model of the building structure so far (statical model).</item> 
   /// </list>
   /// </summary>
   [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
   public abstract class IfcProcess : IfcObject
   {
      ///<summary>
      /// Identifier that is assigned to this instance of a process. It is frequently used as process identifier in construction.
      ///<para><c>OQL_FWD = "where NOT EXISTS(SELF\IfcProcess.Name);"</c></para> 
      ///</summary>
      [IfcEntityProperty]
      public IfcIdentifier Identification { get; set; }

      ///<summary>
      /// A longer description or remarks about this instance of a process. It may include a statement about the coordinates of the instance.
      ///<para><c>OQL_FWD = "where NOT EXISTS(SELF\IfcProcess.Description);"</c></para>
      ///</summary>
      [IfcEntityProperty]
      public IfcText LongDescription { get; set; }
      
      ///<summary>
      /// Inverse Attribute - Reference to the task that this task follows. 
      ///</summary>
      private Boolean IsPredecessorTo(IfcRelSequence v)
      {
         // INVERSE ATTRIBUTE DEFINED IN ENTITY
         if (v.RelatingProcess != null) return v.RelatingProcess.Equals (this);
         return false;
      }

      ///<summary>
      /// Inverse Attribute - Reference to the task that this task follows. 
      ///</summary>
      private Boolean IsSuccessorFrom(IfcRelSequence v)
      {
         // INVERSE ATTRIBUTE DEFINED IN ENTITY
         if (v.RelatedProcess != null) return v.RelatedProcess.Equals (this);
         return false;
      }

      ///<summary>
      /// Inverse Attribute - Reference to the assigned process resources. 
      ///</summary>
      private Boolean IsAssignedTo(IfcRelAssignsToProcess v)
      {
         // INVERSE ATTRIBUTE DEFINED IN ENTITY
         if (v.RelatingProcess != null) return v.RelatingProcess.Equals (this);
         return false;
      }
   }
} 
