using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>
    /// An IfcWorkTime describes either a recurring amount of time or a specific, defined, period of time that relates to tasks and / or sequences.
    /// </summary>
    /// <remarks>
    /// IFC definition: [URL 'https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcprocessextension/lexical/ifcworktime.htm'].
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public  class IfcWorkTime4 : IfcSchedulingTime4
    {
        private IfcRecurrencePattern4 recurrencePattern;
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDate4 start;
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDate4 finish;

        /// <summary>
        /// Attribute RecurrencePattern, reference to <see cref="IfcRecurrencePattern4"/>.
        /// </summary>
        /// <remarks>
        /// List of instances of definitions for recurring time periods, for any given IfcWorkTime.
        /// </remarks>
        /// <remarks>
        /// IFC definition: [URL 'https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcprocessextension/lexical/ifcworktime.htm'].
        /// </remarks>
        [EntityAttribute]
        public IfcRecurrencePattern4 RecurrencePattern
        {
            get
            {
                IfcRecurrencePattern4 result = this.recurrencePattern;
                return result;
            }
            set
            {
                recurrencePattern = value;
            }
        }

        /// <summary>
        /// Date at which the duration of time starts.
        /// </summary>
        /// <remarks>
        /// IFC definition: [URL 'https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcprocessextension/lexical/ifcworktime.htm'].
        /// </remarks>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDate4 Start
        {
            get
            {
                ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDate4 result = this.start;
                return result;
            }
            set
            {
                start = value;
            }
        }

        /// <summary>
        /// Date at which the duration of time finishes.
        /// </summary>
        /// <remarks>
        /// IFC definition: [URL 'https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcprocessextension/lexical/ifcworktime.htm'].
        /// </remarks>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDate4 Finish
        {
            get
            {
                ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDate4 result = this.finish;
                return result;
            }
            set
            {
                finish = value;
            }
        }
		
    }
} // namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
