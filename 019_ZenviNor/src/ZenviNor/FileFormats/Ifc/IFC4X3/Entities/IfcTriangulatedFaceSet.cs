using System;
using ZenviNor.FileFormats.Ifc.IFC4X3.Collections;
using ZenviNor.FileFormats.Ifc.IFC4X3.Tools;
using ZenviNor.FileFormats.Ifc.IFC4X3.Model;
using ZenviNor.FileFormats.Ifc.IFC4X3.Database;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <remarks>
    ///  http://www.buildingsmart-tech.org/ifc/IFC4/final/html/schema/ifctessellationresource/lexical/ifctriangulatedfaceset.htm
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcTriangulatedFaceSet : IfcTessellatedFaceSet
    {
        #region Fields
        private IfcCollection2D<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcParameterValue> _normals;
        /// <summary>
        /// This optional attribute provides a possibility to supply per vertex normals for better shading, each normal given by values of the vector components.  If this attribute is not specified the geometry is assumed to be faceted.&#xD;
        /// </summary>
        [IfcProperty]
        [IfcCollectionItemType(ItemType = typeof(ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcParameterValue))]
        public IfcCollection2D<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcParameterValue> Normals
        {
        get
        {
            return this._normals;
        }
        set
        {
          _normals = value;
        }
        }
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcBoolean _closed;
        /// <summary>
        /// Attribute that indicates whether the set of triangles is closed.
        /// </summary>
        [IfcProperty]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcBoolean Closed
        {
        get
        {
            return this._closed;
        }
        set
        {
          _closed = value;
        }
        }
        private IfcCollection2D<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveInteger> _coordIndex;
        /// <summary>
        /// Index list to the coordinate list provided by the attribute Coordinates of the supertype IfcTessellatedFaceSet.  Each row of the list corresponds to the indices giving the three vertices of a triangle.  Positive values are one-based, such that a &quot;1&quot; refers to the first actual point.&#xD;
        /// </summary>
        [IfcProperty]
        [IfcCollectionItemType(ItemType = typeof(ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveInteger))]
        public IfcCollection2D<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveInteger> CoordIndex
        {
        get
        {
            return this._coordIndex;
        }
        set
        {
          _coordIndex = value;
        }
        }
        private IfcCollection<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveInteger> _pnIndex;
        [IfcProperty]
        [IfcCollectionItemType(ItemType = typeof(ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveInteger))]
        public IfcCollection<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveInteger> PnIndex
        {
        get
        {
            return this._pnIndex;
        }
        set
        {
          _pnIndex = value;
        }
        }
        #endregion
    } // class
} // namespace
