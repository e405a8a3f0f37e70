/*
 * Models a library association with one select-typed attribute, RelatingLibrary. EstimateMaxSize
 * returns a non-null GetOverrideSize value as it is. Otherwise it adds the length of
 * RelatingLibrary's ToString text, plus two, to a fixed 200.
 */
using System;
using System.Xml.Serialization;
using ZenviNor.FileFormats.Ifc.Attributes;
using ZenviNor.FileFormats.Ifc.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities.Kernel;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRelAssociatesLibrary : IfcRelAssociates
    {
        #region Properties
        
        private IfcLibrarySelect relatingLibrary;
        [IfcEntityProperty]
        public IfcLibrarySelect RelatingLibrary { get { return relatingLibrary; } set { relatingLibrary = value; } }
        
        #endregion
        #region Methods
        
        public override uint EstimateMaxSize()
        {
            uint? total = GetOverrideSize();
            if(total != null) return (uint)total;
            // For example, a value whose text is 5 characters long yields 200 + 5 + 2 = 207, and a
            // null value yields 202.
            total = 200;
            // Adds the select value's text length plus two; a null value adds only the two.
            total += (uint)((RelatingLibrary?.ToString()?.Length ?? 0) + 2);
            return total.HasValue ? (uint)total : 0;
        }

        #endregion
    }
}
