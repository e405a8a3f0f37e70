using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Ifc.IFC4X3.Collections;
using ZenviNor.FileFormats.Ifc.IFC4X3.Tools;
using ZenviNor.FileFormats.Ifc.IFC4X3.Model;
using ZenviNor.FileFormats.Ifc.IFC4X3.Database;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    ///  NOTE    IfcTriangulatedIrregularNetwork is also known as TIN.&#xD;
    /// </summary>
    /// <remarks>
    ///  http://www.buildingsmart-tech.org/ifc/IFC4/final/html/schema/ifctessellationresource/lexical/ifctriangulatedirregularnetwork.htm
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcTriangulatedIrregularNetwork : IfcTriangulatedFaceSet
    {
        #region Fields
        private IfcCollection<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcInteger> _flags;
        /// <summary>
        /// 	List of flags&#xD;
        /// </summary>
        [IfcProperty]
        [IfcCollectionItemType(ItemType = typeof(ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcInteger))]
        public IfcCollection<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcInteger> Flags
        {
        get
        {
            return this._flags;
        }
        set
        {
          _flags = value;
        }
        }
        #endregion
    } // class
} // namespace
