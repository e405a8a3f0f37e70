using System;

namespace ZenviNor.FileFormats.Cad.CadConsts
{

    /// <summary>
    /// Dxf object types
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public static class CadSubClassName
    {
        #region Class Names Fields
        /// <summary>
        /// APPTABLERECORD
        /// </summary>
        public const string APPTABLERECORD = "AcDbRegAppTableRecord";
        /// <summary>
        /// UCSTABLERECORD
        /// </summary>
        public const string UCSTABLERECORD = "AcDbUCSTableRecord";
        /// <summary>
        /// Arc
        /// </summary>
        public const string ARC = "AcDbArc";
        /// <summary>
        /// AttributeDefinition
        /// </summary>
        public const string ATTDEF = "AcDbAttributeDefinition";
        /// <summary>
        /// Attrib
        /// </summary>
        public const string ATTRIB = "AcDbText";
        /// <summary>
        /// Block
        /// </summary>
        public const string SYMBOL_TABLE = "AcDbSymbolTable";
        /// <summary>
        /// BlockRecord
        /// </summary>
        public const string BLOCK_RECORD = "AcDbBlockTableRecord";
        /// <summary>
        /// BlockEntity
        /// </summary>
        public const string BLOCK_ENTITY = "AcDbBlockBegin";
        /// <summary>
        /// BlockEnd
        /// </summary>
        public const string END_BLOCK_ENTITY = "AcDbBlockEnd";
        /// <summary>
        /// BlockReference
        /// </summary>
        public const string BLOCK_REFERENCE = "AcDbBlockReference";
        /// <summary>
        /// BreakData
        /// </summary>
        public const string BREAKDATA = "AcDbBreakData";
        /// <summary>
        /// BreakDataRef
        /// </summary>
        public const string BREAKDATA_POINT_REF = "AcDbBreakPointRef";
        /// <summary>
        /// Circle
        /// </summary>
        public const string CIRCLE = "AcDbCircle";
        /// <summary>
        /// Color
        /// </summary>
        public const string DBCOLOR = "AcDbColor";
        /// <summary>
        /// Attribute
        /// </summary>
        public const string DBATTRIBUTE = "AcDbAttribute";
        /// <summary>
        /// Dimension
        /// </summary>
        public const string DIMENSION = "AcDbDimension";
        /// <summary>
        /// Insert
        /// </summary>
        public const string INSERT = "AcDbBlockReference";
        /// <summary>
        /// Id Buffer
        /// </summary>
        public const string IDBUFFER = "AcDbIdBuffer";
        /// <summary>
        /// DimensionTwoLines
        /// </summary>
        public const string DIMENSION2LINES = "AcDb2LineAngularDimension";
        /// <summary>
        /// DimensionAligned
        /// </summary>
        public const string DIMENSIONALIGNED = "AcDbAlignedDimension";
        /// <summary>
        /// ProxyObject
        /// </summary>
        public const string ACAD_PROXY_OBJECT = "AcDbProxyObject";
        /// <summary>
        /// DimensionStyleTable
        /// </summary>
        public const string DIMSTYLE_TABLE = "AcDbDimStyleTable";
        /// <summary>
        /// RenderEnvironment
        /// </summary>
        public const string RENDERENVIRONMENT = "AcDbRenderEnvironment";
        /// <summary>
        /// RenderGlobal
        /// </summary>
        public const string RENDERGLOBAL = "AcDbRenderGlobal";
        /// <summary>
        /// NavisworksModelDef
        /// </summary>
        public const string ACDBNAVISWORKSMODELDEF = "AcDbNavisworksModelDef";
        /// <summary>
        /// Rapid rt render environment
        /// </summary>
        public const string RAPIDRTRENDERENVIRONMENT = "AcDbIBLBackground";
        /// <summary>
        /// ProxyEntity
        /// </summary>
        public const string ACAD_PROXY_ENTITY = "AcDbProxyEntity";
        /// <summary>
        /// Light
        /// </summary>
        public const string LIGHT = "AcDbLight";

        /// <summary>
        /// Data Table
        /// </summary>
        public const string DATATABLE = "AcDbDataTable";

        /// <summary>
        /// LightList
        /// </summary>
        public const string LIGHT_LIST = "AcDbLightList";
        /// <summary>
        /// Filter
        /// </summary>
        public const string FILTER = "AcDbFilter";
        /// <summary>
        /// SpatialFilter
        /// </summary>
        public const string SPATIAL_FILTER = "AcDbSpatialFilter";
        /// <summary>
        /// LayerFilter
        /// </summary>
        public const string LAYER_FILTER = "AcDbLayerFilter";
        /// <summary>
        /// BlockRepresentationData
        /// </summary>
        public const string ACDB_BLOCKREPRESENTATION_DATA = "AcDbBlockRepresentationData";
        /// <summary>
        /// ObjectContextData
        /// </summary>
        public const string ACDB_OBJECT_CONTEXT_DATA = "AcDbObjectContextData";
        /// <summary>
        /// AnnotScaleObjectContextData
        /// </summary>
        public const string ACDB_ANNOT_SCALE_OBJECT_CONTEXT_DATA = "AcDbAnnotScaleObjectContextData";
        /// <summary>
        /// DimensionObjectContextData
        /// </summary>
        public const string ACDB_DIMENSION_OBJECT_CONTEXT_DATA = "AcDbDimensionObjectContextData";
        /// <summary>
        /// AlignedDimensionObjectContextData
        /// </summary>
        public const string ACDB_ALIGNED_DIMENSION_OBJECT_CONTEXT_DATA = "AcDbAlignedDimensionObjectContextData";
        /// <summary>
        /// DynamicBlockPurgePreventerVersion
        /// </summary>
        public const string ACDB_DYNAMICBLOCKPURGEPREVENTER_VERSION = "AcDbDynamicBlockPurgePreventer";
        /// <summary>
        /// EvalGraph
        /// </summary>
        public const string ACAD_EVALUATION_GRAPH = "AcDbEvalGraph";
        /// <summary>
        /// LayerIndexMain
        /// </summary>
        public const string LAYER_INDEX_MAIN = "AcDbIndex";
        /// <summary>
        /// Vba Project
        /// </summary>
        public const string VBA_PROJECT = "AcDbVbaProject";
        /// <summary>
        /// LayerIndexSecond
        /// </summary>
        public const string LAYER_INDEX_SECOND = "AcDbLayerIndex";
        /// <summary>
        /// AmgFilterDat
        /// </summary>
        public const string ACAMGFILTERDAT = "AcAmgFilterDat";
        /// <summary>
        /// DimassocAssPersSubentManager
        /// </summary>
        public const string ACDBASSOCPERSSUBENTMANAGER = "AcDbAssocPersSubentManager";
        /// <summary>
        /// DimassocPersSubentManager
        /// </summary>
        public const string ACDBPERSSUBENTMANAGER = "AcDbPersSubentManager";
        /// <summary>
        /// DimensionAngular
        /// </summary>
        public const string DIMENSIONANGULAR = "AcDb3PointAngularDimension";
        /// <summary>
        /// DimAssoc
        /// </summary>
        public const string DIMASSOC = "AcDbDimAssoc";
        /// <summary>
        /// DimensionDiametric
        /// </summary>
        public const string DIMENSIONDIAMETRIC = "AcDbDiametricDimension";
        /// <summary>
        /// DimensionLinear
        /// </summary>
        public const string DIMENSIONLINEAR = "AcDbAlignedDimension";
        /// <summary>
        /// DimensionOrdinate
        /// </summary>
        public const string DIMENSIONORDINATE = "AcDbOrdinateDimension";
        /// <summary>
        /// DimensionRadial
        /// </summary>
        public const string DIMENSIONRADIAL = "AcDbRadialDimension";
        /// <summary>
        /// DimensionRotated
        /// </summary>
        public const string DIMENSIONROTATED = "AcDbRotatedDimension";
        /// <summary>
        /// DimensionStyleTableRecord
        /// </summary>
        public const string DIMSTYLE_TABLE_RECORD = "AcDbDimStyleTableRecord";
        /// <summary>
        /// Group
        /// </summary>
        public const string GROUP = "AcDbGroup";
        /// <summary>
        /// LayerTableRecord
        /// </summary>
        public const string LAYER_TABLE_RECORD = "AcDbLayerTableRecord";
        /// <summary>
        /// ViewportTableRecord
        /// </summary>
        public const string VIEWPORT_TABLE_RECORD = "AcDbViewportTableRecord";
        /// <summary>
        /// ViewTableRecord
        /// </summary>
        public const string VIEW_TABLE_RECORD = "AcDbViewTableRecord";
        /// <summary>
        /// SymbolTableRecord
        /// </summary>
        public const string SYMBOL_TABLE_RECORD = "AcDbSymbolTableRecord";
        /// <summary>
        /// Ellipse
        /// </summary>
        public const string ELLIPSE = "AcDbEllipse";
        /// <summary>
        /// Entity
        /// </summary>
        public const string ENTITY = "AcDbEntity";
        /// <summary>
        /// Face3d
        /// </summary>
        public const string FACE3D = "AcDbFace";
        /// <summary>
        /// FieldList
        /// </summary>
        public const string FIELDLIST = "AcDbFieldList";
        /// <summary>
        /// Field
        /// </summary>
        public const string FIELD = "AcDbField";
        /// <summary>
        /// GeoData
        /// </summary>
        public const string GEODATA = "AcDbGeoData";
        /// <summary>
        /// FieldListIdSet
        /// </summary>
        public const string FIELDLIST_ID_SET = "AcDbIdSet";
        /// <summary>
        /// Hatch
        /// </summary>
        public const string HATCH = "AcDbHatch";
        /// <summary>
        /// Helix
        /// </summary>
        public const string HELIX = "AcDbHelix";
        /// <summary>
        /// CoordinationModel
        /// </summary>
        public const string COORDINATION_MODEL = "AcDbNavisworksModel";
        /// <summary>
        /// RenderSettings
        /// </summary>
        public const string RENDER_SETTINGS = "AcDbRenderSettings";
        /// <summary>
        /// RapidRTRenderSettings
        /// </summary>
        public const string RAPID_RT_RENDER_SETTINGS = "AcDbRapidRTRenderSettings";
        /// <summary>
        /// MentalRayRenderSettings
        /// </summary>
        public const string MENTAL_RAY_RENDER_SETTINGS = "AcDbMentalRayRenderSettings";
        /// <summary>
        /// Leader
        /// </summary>
        public const string LEADER = "AcDbLeader";
        /// <summary>
        /// Line
        /// </summary>
        public const string LINE = "AcDbLine";
        /// <summary>
        /// Lwpolyline
        /// </summary>
        public const string LWPOLYLINE = "AcDbPolyline";
        /// <summary>
        /// Layout
        /// </summary>
        public const string LAYOUT = "AcDbLayout";
        /// <summary>
        /// SpatialIndex
        /// </summary>
        public const string SPATIAL_INDEX = "AcDbSpatialIndex";
        /// <summary>
        /// SubDmesh
        /// </summary>
        public const string MESH = "AcDbSubDMesh";
        /// <summary>
        /// Modeler geometry
        /// </summary>
        public const string MODELERGEOMETRY = "AcDbModelerGeometry";
        /// <summary>
        /// MText
        /// </summary>
        public const string MTEXT = "AcDbMText";
        /// <summary>
        /// Multileader
        /// </summary>
        public const string MULTILEADER = "AcDbMLeader";
        /// <summary>
        /// MultileaderContextData
        /// </summary>
        public const string MLEADERCONTEXTDATA = "MLEADERCONTEXTDATA";
        /// <summary>
        /// None
        /// </summary>
        public const string NONE = "";
        /// <summary>
        /// PlotSettings
        /// </summary>
        public const string PLOTSETTINGS = "AcDbPlotSettings";
        /// <summary>
        /// Point
        /// </summary>
        public const string POINT = "AcDbPoint";
        /// <summary>
        /// Polyline
        /// </summary>
        public const string POLYLINE = "AcDb2dPolyline";
        /// <summary>
        /// Polyline3d
        /// </summary>
        public const string POLYLINE3D = "AcDb3dPolyline";
        /// <summary>
        /// PolyfaceMesh
        /// </summary>
        public const string POLYFACEMESH = "AcDbPolyFaceMesh";
        /// <summary>
        /// PolygonMesh
        /// </summary>
        public const string POLYGONMESH = "AcDbPolygonMesh";
        /// <summary>
        /// ProxyEntity
        /// </summary>
        public const string PROXY_ENTITY = "AcDbProxyEntity";
        /// <summary>
        /// Ray
        /// </summary>
        public const string RAY = "AcDbRay";
        /// <summary>
        /// Ole2Frame
        /// </summary>
        public const string OLE2FRAME = "AcDbOle2Frame";
        /// <summary>
        /// OleFrame
        /// </summary>
        public const string OLEFRAME = "AcDbOleFrame";
        /// <summary>
        /// Section
        /// </summary>
        public const string SECTION = "AcDbSection";
        /// <summary>
        /// SectionManager
        /// </summary>
        public const string SECTIONMANAGER = "AcDbSectionManager";
        /// <summary>
        /// SectionSettings
        /// </summary>
        public const string SECTIONSETTINGS = "AcDbSectionSettings";
        /// <summary>
        /// Seqend
        /// </summary>
        public const string SEQEND = "SEQEND";
        /// <summary>
        /// Shape
        /// </summary>
        public const string SHAPE = "AcDbShape";
        /// <summary>
        /// Solid
        /// </summary>
        public const string SOLID = "AcDbTrace";
        /// <summary>
        /// Solid3d
        /// </summary>
        public const string SOLID3D = "AcDb3dSolid";
        /// <summary>
        /// Spline
        /// </summary>
        public const string SPLINE = "AcDbSpline";
        /// <summary>
        /// StyleTableRecord
        /// </summary>
        public const string STYLE_TABLE_RECORD = "AcDbTextStyleTableRecord";
        /// <summary>
        /// LtypeTableRecord
        /// </summary>
        public const string LTYPE_TABLE_RECORD = "AcDbLinetypeTableRecord";
        /// <summary>
        /// Sun
        /// </summary>
        public const string SUN = "AcDbSun";
        /// <summary>
        /// SurfacePlanar
        /// </summary>
        public const string SURFACEPLANAR = "AcDbSurface";

        /// <summary>
        /// SurfaceLofted
        /// </summary>
        public const string SURFACELOFTED = "AcDbLoftedSurface";

        /// <summary>
        /// SurfaceRevolved
        /// </summary>
        public const string SURFACEREVOLVED = "AcDbRevolvedSurface";

        /// <summary>
        /// SurfaceSwept
        /// </summary>
        public const string SURFACESWEPT = "AcDbSweptSurface";

        /// <summary>
        /// SurfaceExtruded
        /// </summary>
        public const string SURFACEXTRUDED = "AcDbExtrudedSurface";
        /// <summary>
        /// Table
        /// </summary>
        public const string TABLE_ENTITY = "AcDbTable";
        /// <summary>
        /// Table
        /// </summary>
        public const string TABLE_SECTION = "AcDbSymbolTable";
        /// <summary>
        /// Text
        /// </summary>
        public const string TEXT = "AcDbText";
        /// <summary>
        /// Tolerance
        /// </summary>
        public const string TOLERANCE = "AcDbFcf";
        /// <summary>
        /// Trace
        /// </summary>
        public const string TRACE = "AcDbTrace";
        /// <summary>
        /// Underlay
        /// </summary>
        public const string UNDERLAY = "AcDbUnderlayReference";
        /// <summary>
        /// UnderlayDefinition
        /// </summary>
        public const string UNDERLAYDEFINITION = "AcDbUnderlayDefinition";
        /// <summary>
        /// Vertex
        /// </summary>
        public const string VERTEX = "AcDbVertex";
        /// <summary>
        /// Vertex2d
        /// </summary>
        public const string VERTEX2D = "AcDb2dVertex";
        /// <summary>
        /// Vertex3d
        /// </summary>
        public const string VERTEX3D = "AcDb3dPolylineVertex";
        /// <summary>
        /// PolyfaceMeshVertex
        /// </summary>
        public const string POLYFACEMESHVERTEX = "AcDbPolyFaceMeshVertex";
        /// <summary>
        /// PolygonMeshVertex
        /// </summary>
        public const string POLYGONMESHVERTEX = "AcDbPolygonMeshVertex";
        /// <summary>
        /// FaceRecord
        /// </summary>
        public const string FACERECORD = "AcDbFaceRecord";
        /// <summary>
        /// Viewport
        /// </summary>
        public const string VIEWPORT = "AcDbViewport";
        /// <summary>
        /// Xline
        /// </summary>
        public const string XLINE = "AcDbXline";
        /// <summary>
        /// Xrecord
        /// </summary>
        public const string XRECORD = "AcDbXrecord";
        /// <summary>
        /// CELLSTYLEMAP
        /// </summary>
        public const string CELLSTYLEMAP = "AcDbCellStyleMap";
        /// <summary>
        /// RasterVariables
        /// </summary>
        public const string RASTERVARIABLES = "AcDbRasterVariables";
        /// <summary>
        /// WipeoutVariables
        /// </summary>
        public const string WIPEOUTVARIABLES = "AcDbWipeoutVariables";
        /// <summary>
        /// Wipeout
        /// </summary>
        public const string WIPEOUT = "AcDbWipeout";
        /// <summary>
        /// SunStudy
        /// </summary>
        public const string SUNSTUDY = "AcDbSunStudy";
        /// <summary>
        /// Mline
        /// </summary>
        public const string MLINE = "AcDbMline";
        /// <summary>
        /// MLeaderStyle
        /// </summary>
        public const string MLEADERSTYLE = "AcDbMLeaderStyle";
        /// <summary>
        /// RasterImage
        /// </summary>
        public const string RASTERIMAGE = "AcDbRasterImage";
        /// <summary>
        /// RasterImageDef
        /// </summary>
        public const string RASTERIMAGEDEF = "AcDbRasterImageDef";
        /// <summary>
        /// RasterImageDefReactor
        /// </summary>
        public const string RASTERIMAGEDEFREACTOR = "AcDbRasterImageDefReactor";

        /// <summary>
        /// The constants in this block are internal. Unlike the public ones above, they can be
        /// reached only from this assembly. As const values, their text is copied into each use at
        /// compile time, so a changed string applies once the assembly is rebuilt. This first label
        /// has no "AcDb" prefix, so any grouping of labels by that prefix leaves it out.
        /// </summary>
        internal const string DICTIONARYVAR = "DictionaryVariables";
        /// <summary>
        /// "AcDbDictionary" is the opening part of DICTIONARYWITHDEFAULT's
        /// "AcDbDictionaryWithDefault", so a prefix test takes both. It does not match
        /// ACM_DATA_DICTIONARY, whose text starts with "Acm" rather than "AcDb".
        /// </summary>
        internal const string DICTIONARY = "AcDbDictionary";
        /// <summary>
        /// This and the two Acm labels below start with "Acm", not "AcDb". A test for the "AcDb"
        /// prefix passes over all three.
        /// </summary>
        internal const string ACM_DATA_DICTIONARY = "AcmDataDictionary";
        /// <summary>
        /// "AcmDataEntry" is the opening part of ACM_DATA_ENTERY_BLOCK's "AcmDataEntryBlock". The
        /// same ordering rule applies as for the dictionary pair.
        /// </summary>
        internal const string ACM_DATA_ENTERY = "AcmDataEntry";
        internal const string ACM_DATA_ENTERY_BLOCK = "AcmDataEntryBlock";
        internal const string SORTENTSTABLE = "AcDbSortentsTable";
        /// <summary>
        /// Starts with DICTIONARY's full text. Whole-string comparison is what keeps a plain
        /// dictionary label from being taken for this one, or the reverse.
        /// </summary>
        internal const string DICTIONARYWITHDEFAULT = "AcDbDictionaryWithDefault";
        /// <summary>
        /// The same text is held by SECTIONVIEWSTYLEMODEL further down. Editing either string
        /// splits or re-joins the two, and that changes which branch an equality test on this label
        /// reaches.
        /// </summary>
        internal const string MODELDOCVIEWSTYLE = "AcDbModelDocViewStyle";
        internal const string EVAL_EXPR = "AcDbEvalExpr";
        /// <summary>
        /// "AcDbBlockGrip" is the opening part of BLOCK_GRIP_EXPR's "AcDbBlockGripExpr". Other grip
        /// labels such as "AcDbBlockXYGrip" put their extra word before "Grip", so they do not
        /// share this prefix.
        /// </summary>
        internal const string BLOCK_GRIP = "AcDbBlockGrip";
        internal const string BLOCK_ALIGMENT_GRIP = "AcDbBlockAlignmentGrip";
        internal const string BLOCK_BASEPOINT_PARAMETER = "AcDbBlockBasepointParameter";
        /// <summary>
        /// "AcDbBlockAction" is the opening part of BLOCK_ACTION_WITH_BASE_PT's
        /// "AcDbBlockActionWithBasePt". The stretch, flip, scale, move and rotation labels insert
        /// their word before "Action", so a prefix test on this text does not catch them.
        /// </summary>
        internal const string BLOCK_ACTION = "AcDbBlockAction";
        internal const string BLOCK_STRETCH_ACTION = "AcDbBlockStretchAction";
        internal const string BLOCK_ACTION_WITH_BASE_PT = "AcDbBlockActionWithBasePt";
        internal const string BLOCK_FLIP_ACTION = "AcDbBlockFlipAction";
        internal const string BLOCK_SCALE_ACTION = "AcDbBlockScaleAction";
        internal const string BLOCK_MOVE_ACTION = "AcDbBlockMoveAction";
        /// <summary>
        /// The text reads "AcDbBlockRotationAction". Code matching on the word "Rotate" would not
        /// find it.
        /// </summary>
        internal const string BLOCK_ROTATE_ACTION = "AcDbBlockRotationAction";
        internal const string BLOCK_LINEAR_GRIP = "AcDbBlockLinearGrip";
        /// <summary>
        /// "AcDbShHistory" is the opening part of SH_HISTORY_NODE's "AcDbShHistoryNode". A
        /// StartsWith test for this label also accepts the node label. Only a whole-string
        /// comparison, or testing the longer label first, keeps the two apart.
        /// </summary>
        internal const string ACSH_HISTORY_CLASS = "AcDbShHistory";
        internal const string BLOCK_GRIP_EXPR = "AcDbBlockGripExpr";
        internal const string BLOCK_ROTATION_GRIP = "AcDbBlockRotationGrip";
        internal const string BLOCK_VISIBILITY_GRIP = "AcDbBlockVisibilityGrip";
        internal const string BLOCK_XY_GRIP = "AcDbBlockXYGrip";
        internal const string BLOCK_ELEMENT = "AcDbBlockElement";
        internal const string BLOCK_PARAMETER = "AcDbBlockParameter";
        internal const string BLOCK_FLIP_PARAMETER = "AcDbBlockFlipParameter";
        internal const string BLOCK_ROTATION_PARAMETER = "AcDbBlockRotationParameter";
        /// <summary>
        /// Differs from BLOCK_2_PT_PARAMETER's text by the single digit only. Any match looser than
        /// whole-string equality has to keep that digit in view.
        /// </summary>
        internal const string BLOCK_1_PT_PARAMETER = "AcDbBlock1PtParameter";
        /// <summary>
        /// The text is "AcDbBlockPointParameter". Only the string reaches the file, so renaming the
        /// identifier changes nothing read or written, while editing the string changes both.
        /// </summary>
        internal const string BLOCK_POINTER_PARAMETER = "AcDbBlockPointParameter";
        internal const string BLOCK_2_PT_PARAMETER = "AcDbBlock2PtParameter";
        internal const string BLOCK_VISIBILITY_PARAMETER = "AcDbBlockVisibilityParameter";
        internal const string BLOCK_LINEAR_PARAMETER = "AcDbBlockLinearParameter";
        internal const string BLOCK_ALIGMENT_PARAMETER = "AcDbBlockAlignmentParameter";
        internal const string ACDBASSOCNETWORK = "AcDbAssocNetwork";
        /// <summary>
        /// The text is "AcDbAssocAction", which does not contain "Network". It is not a longer form
        /// of ACDBASSOCNETWORK's "AcDbAssocNetwork", and neither label is a prefix of the other.
        /// </summary>
        internal const string ACDBASSOCNETWORK_ACTION = "AcDbAssocAction";
        internal const string DETAILVIEWSTYLE = "AcDbDetailViewStyle";
        internal const string MATERIAL = "AcDbMaterial";
        internal const string BLOCK_FLIP_GRIP = "AcDbBlockFlipGrip";
        internal const string MLINESTYLE = "AcDbMlineStyle";
        /// <summary>
        /// "AcDbScale" is not the opening part of any other label in this class.
        /// </summary>
        internal const string SCALE = "AcDbScale";
        /// <summary>
        /// Holds the same text as MODELDOCVIEWSTYLE, "AcDbModelDocViewStyle". A label read back
        /// cannot show which of the two constants it came from. A C# switch that lists both as case
        /// labels will not compile, because the case values repeat. Code that has to treat the two
        /// apart must decide on something other than this label.
        /// </summary>
        internal const string SECTIONVIEWSTYLEMODEL = "AcDbModelDocViewStyle";
        /// <summary>
        /// The text is "AcDbSkyBackground"; the word "Light" in the identifier is not part of it.
        /// </summary>
        internal const string SKYLIGHT_BACKGROUND = "AcDbSkyBackground";
        /// <summary>
        /// Begins with ACSH_HISTORY_CLASS's text, so under any prefix match this longer label has
        /// to be tried before the shorter one.
        /// </summary>
        internal const string SH_HISTORY_NODE = "AcDbShHistoryNode";
        /// <summary>
        /// "AcDbShPrimitive" and SH_PYRAMID's "AcDbShPyramid" share only "AcDbSh", which is also
        /// the start of both history labels. A test on that shared start covers all four.
        /// </summary>
        internal const string SH_PRIMITIVE = "AcDbShPrimitive";
        internal const string SH_PYRAMID = "AcDbShPyramid";
        /// <summary>
        /// The text is "AcDbSectionViewStyle", not the "AcDbModelDocViewStyle" held by
        /// SECTIONVIEWSTYLEMODEL. The similar names do not mean the labels match.
        /// </summary>
        internal const string SECTIONVIEWSTYLE = "AcDbSectionViewStyle";
        internal const string TABLESTYLE = "AcDbTableStyle";
        /// <summary>
        /// "AcDbTableGeometry", TABLESTYLE's "AcDbTableStyle", TABLE_CONTENT's "AcDbTableContent"
        /// and the public "AcDbTable" all begin with "AcDbTable". A prefix test for the table
        /// entity label therefore also takes these three.
        /// </summary>
        internal const string TABLEGEOMETRY = "AcDbTableGeometry";
        internal const string VISUALSTYLE = "AcDbVisualStyle";
        internal const string LINKED_DATA = "AcDbLinkedData";
        /// <summary>
        /// "AcDbLinkedTableData" does not begin with LINKED_DATA's "AcDbLinkedData", so the two
        /// never collide under a prefix test. FORMATED_TABLE_DATA's "AcDbFormattedTableData" is
        /// likewise distinct.
        /// </summary>
        internal const string LINKED_TABLE_DATA = "AcDbLinkedTableData";
        internal const string FORMATED_TABLE_DATA = "AcDbFormattedTableData";
        internal const string TABLE_CONTENT = "AcDbTableContent";

        /// <summary>
        /// Also carries no "AcDb" prefix and has no "Acm" one either. Only a comparison with the
        /// full text identifies it.
        /// </summary>
        internal const string GRAPHICS_DATA_CONTAINER = "GraphicsDataContainer";

        #endregion
    }
}
