namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using System.Dynamic;
    using System.Linq.Expressions;
    using ZenviNor.FileFormats.Ifc;
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

    [System.Runtime.InteropServices.ComVisible(false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcFillAreaStyleTiles4X3 : IfcGeometricRepresentationItem4X3
    {
            private IfcCollection<IfcVector4X3> _tilingPattern;
            private IfcCollection<IfcStyledItem4X3> _tiles;
            private IfcPositiveRatioMeasure4X3 _tilingScale;

        /// <summary>
        ///  TilingPattern : LIST [1:?] OF IfcVector
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcVector4X3))]
        public IfcCollection<IfcVector4X3> TilingPattern
        {
            get
            {
                return _tilingPattern;
            }

            set
            {
                _tilingPattern = value;
            }
        }


        /// <summary>
        ///  Tiles : SET [1:?] OF IfcStyledItem
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcStyledItem4X3))]
        public IfcCollection<IfcStyledItem4X3> Tiles
        {
            get
            {
                return _tiles;
            }

            set
            {
                _tiles = value;
            }
        }


        /// <summary>
        ///  TilingScale : IfcPositiveRatioMeasure
        /// </summary>
        [EntityAttribute]
        public IfcPositiveRatioMeasure4X3 TilingScale
        {
            get
            {
                return _tilingScale;
            }

            set
            {
                _tilingScale = value;
            }
        }
    }
}
