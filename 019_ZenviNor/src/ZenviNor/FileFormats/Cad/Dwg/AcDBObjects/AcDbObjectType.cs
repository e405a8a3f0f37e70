using System;
using System.Runtime.InteropServices;
namespace ZenviNor.FileFormats.Cad.Dwg.AcDBObjects
{
    /// <summary>
    /// AcDb object types.
    /// </summary>
    [ComVisible(false)]
    public enum AcDbObjectType
    {
        /// <summary>
        /// Unused.
        /// </summary>
        UNUSED = 0,

        /// <summary>
        /// Text object.
        /// </summary>
        TEXT = 1,

        /// <summary>
        /// Attribute object.
        /// </summary>
        ATTRIB = 2,

        /// <summary>
        /// Attribute definition object.
        /// </summary>
        ATTDEF = 3,

        /// <summary>
        /// Block object.
        /// </summary>
        BLOCK = 4,

        /// <summary>
        /// Block end object.
        /// </summary>
        ENDBLK = 5,

        /// <summary>
        /// Sequence end object.
        /// </summary>
        SEQEND = 6,

        /// <summary>
        /// Insert object.
        /// </summary>
        INSERT = 7,

        /// <summary>
        /// Multi line block insert object.
        /// </summary>
        MINSERT = 8,

        /// <summary>
        /// Two dimensional vertex.
        /// </summary>
        VERTEX_2D = 10,

        /// <summary>
        /// Three dimensional vertex.
        /// </summary>
        VERTEX_3D = 11,

        /// <summary>
        /// Mesh vertex.
        /// </summary>
        VERTEX_MESH = 12,

        /// <summary>
        /// Polyface mesh.
        /// </summary>
        VERTEX_PFACE = 13,

        /// <summary>
        /// Polyface mesh face.
        /// </summary>
        VERTEX_PFACE_FACE = 14,

        /// <summary>
        /// Two dimensional polyline.
        /// </summary>
        POLYLINE_2D = 15,

        /// <summary>
        /// Three dimensional polyline.
        /// </summary>
        POLYLINE_3D = 16,

        /// <summary>
        /// Arc object.
        /// </summary>
        ARC = 17,

        /// <summary>
        /// Circle object.
        /// </summary>
        CIRCLE = 18,

        /// <summary>
        /// Line object.
        /// </summary>
        LINE = 19,

        /// <summary>
        /// Ordinate dimension object.
        /// </summary>
        DIMENSION_ORDINATE = 20,

        /// <summary>
        /// Linear dimension object.
        /// </summary>
        DIMENSION_LINEAR = 21,

        /// <summary>
        /// Aligned dimension object.
        /// </summary>
        DIMENSION_ALIGNED = 22,

        /// <summary>
        /// 3 point angle dimension object.
        /// </summary>
        DIMENSION_ANG_3Pt = 23,

        /// <summary>
        /// Two line angle dimension.
        /// </summary>
        DIMENSION_ANG_2Ln = 24,

        /// <summary>
        /// Radius dimension object.
        /// </summary>
        DIMENSION_RADIUS = 25,

        /// <summary>
        /// Diameter dimension object.
        /// </summary>
        DIMENSION_DIAMETER = 26,

        /// <summary>
        /// Point object.
        /// </summary>
        POINT = 27,

        /// <summary>
        /// Three dimensional face object.
        /// </summary>
        FACE3D = 28,

        /// <summary>
        /// Polyline face object.
        /// </summary>
        POLYLINE_PFACE = 29,

        /// <summary>
        /// Polyline mesh object.
        /// </summary>
        POLYLINE_MESH = 30,

        /// <summary>
        /// Solid object.
        /// </summary>
        SOLID = 31,

        /// <summary>
        /// Trace object.
        /// </summary>
        TRACE = 32,

        /// <summary>
        /// Shape object.
        /// </summary>
        SHAPE = 33,

        /// <summary>
        /// Viewport object.
        /// </summary>
        VIEWPORT = 34,

        /// <summary>
        /// Ellipse object.
        /// </summary>
        ELLIPSE = 35,

        /// <summary>
        /// Spline object.
        /// </summary>
        SPLINE = 36,

        /// <summary>
        /// Region object.
        /// </summary>
        REGION = 37,

        /// <summary>
        /// Three dimensional solid object.
        /// </summary>
        SOLID3D = 38,

        /// <summary>
        /// Body object.
        /// </summary>
        BODY = 39,

        /// <summary>
        /// Ray object.
        /// </summary>
        RAY = 40,

        /// <summary>
        /// Xline object.
        /// </summary>
        XLINE = 41,

        /// <summary>
        /// Dictionary object.
        /// </summary>
        DICTIONARY = 42,

        /// <summary>
        /// Ole frame object.
        /// </summary>
        OLEFRAME = 43,

        /// <summary>
        /// Multi line text object.
        /// </summary>
        MTEXT = 44,

        /// <summary>
        /// Leader object.
        /// </summary>
        LEADER = 45,

        /// <summary>
        /// Tolerance object.
        /// </summary>
        TOLERANCE = 46,

        /// <summary>
        /// Multi line object.
        /// </summary>
        MLINE = 47,

        /// <summary>
        /// Block control object.
        /// </summary>
        BLOCK_CONTROL = 48,

        /// <summary>
        /// Block header object.
        /// </summary>
        BLOCK_HEADER = 49,

        /// <summary>
        /// Layer control object.
        /// </summary>
        LAYER_CONTROL = 50,

        /// <summary>
        /// Layer object.
        /// </summary>
        LAYER = 51,

        /// <summary>
        /// Style control object.
        /// </summary>
        STYLE_CONTROL = 52,

        /// <summary>
        /// Style object.
        /// </summary>
        STYLE = 53,

        /// <summary>
        /// Linetype control object.
        /// </summary>
        LTYPE_CONTROL = 56,

        /// <summary>
        /// Linetype object.
        /// </summary>
        LTYPE = 57,

        /// <summary>
        /// View control object.
        /// </summary>
        VIEW_CONTROL = 60,

        /// <summary>
        /// View object.
        /// </summary>
        VIEW = 61,

        /// <summary>
        /// User coordinate system control object.
        /// </summary>
        UCS_CONTROL = 62,

        /// <summary>
        /// User coordinate system object.
        /// </summary>
        UCS = 63,

        /// <summary>
        /// Viewport control object.
        /// </summary>
        VPORT_CONTROL = 64,

        /// <summary>
        /// Viewport object.
        /// </summary>
        VPORT = 65,

        /// <summary>
        /// Applications identification control object.
        /// </summary>
        APPID_BLOCK = 66,

        /// <summary>
        /// Applications identification object.
        /// </summary>
        APPID = 67,

        /// <summary>
        /// Dimension style control object.
        /// </summary>
        DIMSTYLE_BLOCK = 68,

        /// <summary>
        /// Dimension style object.
        /// </summary>
        DIMSTYLE = 69,

        /// <summary>
        /// Dictionary with default object.
        /// </summary>
        DICTIONARYWDFLT = 70,

        /// <summary>
        /// View port entry header object.
        /// </summary>
        VP_ENT_HDR = 71,

        /// <summary>
        /// Group object.
        /// </summary>
        GROUP = 72,

        /// <summary>
        /// Multi line style object.
        /// </summary>
        MLINESTYLE = 73,

        /// <summary>
        /// Ole2 frame  object.
        /// </summary>
        OLE2FRAME = 74,

        /// <summary>
        /// Dummy object.
        /// </summary>
        DUMMY = 75,

        /// <summary>
        /// Long transaction object.
        /// </summary>
        LONG_TRANSACTION = 76,

        /// <summary>
        /// Lightweight polyline object.
        /// </summary>
        LWPOLYLINE = 77,

        /// <summary>
        /// Hatch object.
        /// </summary>
        HATCH = 78,

        /// <summary>
        /// Xrecord object.
        /// </summary>
        XRECORD = 79,

        /// <summary>
        /// Acdb placeholder object.
        /// </summary>
        ACDBPLACEHOLDER = 80,

        /// <summary>
        /// Vba project object.
        /// </summary>
        VBA_PROJECT = 81,

        /// <summary>
        /// Layout object.
        /// </summary>
        LAYOUT = 82,

        /// <summary>
        /// Acad table object.
        /// </summary>
        ACAD_TABLE = 83,

        /// <summary>
        /// Table content object.
        /// </summary>
        TABLECONTENT = 84,

        /// <summary>
        /// Cell style map object.
        /// </summary>
        CELLSTYLEMAP = 85,

        /// <summary>
        /// Dbcolor object.
        /// </summary>
        DBCOLOR = 86,

        /// <summary>
        /// Dictionary variable object.
        /// </summary>
        DICTIONARYVAR = 87,

        /// <summary>
        /// Field object.
        /// </summary>
        FIELD = 88,

        /// <summary>
        /// Group 500 object.
        /// </summary>
        GROUP_500 = 89,

        /// <summary>
        /// Hatch 500 object.
        /// </summary>
        HATCH_500 = 90,

        /// <summary>
        /// Id buffer object.
        /// </summary>
        IDBUFFER = 91,

        /// <summary>
        /// Image object.
        /// </summary>
        IMAGE = 92,

        /// <summary>
        /// Image def object.
        /// </summary>
        IMAGEDEF = 93,

        /// <summary>
        /// Image def reactor object.
        /// </summary>
        IMAGEDEFREACTOR = 94,

        /// <summary>
        /// Layer index object.
        /// </summary>
        LAYER_INDEX = 95,

        /// <summary>
        /// Light object.
        /// </summary>
        LIGHT = 96,

        /// <summary>
        /// Lwp line object.
        /// </summary>
        LWPLINE = 97,

        /// <summary>
        /// Material object.
        /// </summary>
        MATERIAL = 98,

        /// <summary>
        /// Multileader object.
        /// </summary>
        MLEADER = 99,

        /// <summary>
        /// Multileader style object.
        /// </summary>
        MLEADERSTYLE = 100,

        /// <summary>
        /// Mesh object.
        /// </summary>
        MESH = 101,

        /// <summary>
        /// Ole frame 500 object.
        /// </summary>
        OLE2FRAME_500 = 102,

        /// <summary>
        /// Place holder object.
        /// </summary>
        PLACEHOLDER = 103,

        /// <summary>
        /// Plot settings object.
        /// </summary>
        PLOTSETTINGS = 104,

        /// <summary>
        /// Raster variables object.
        /// </summary>
        RASTERVARIABLES = 105,

        /// <summary>
        /// Scale object.
        /// </summary>
        SCALE = 106,

        /// <summary>
        /// Sort table ent object.
        /// </summary>
        SORTENTSTABLE = 107,

        /// <summary>
        /// Spatial filter object.
        /// </summary>
        SPATIAL_FILTER = 108,

        /// <summary>
        /// Spatial index object.
        /// </summary>
        SPATIAL_INDEX = 109,

        /// <summary>
        /// Sun object.
        /// </summary>
        SUN = 110,

        /// <summary>
        /// Table geometry object.
        /// </summary>
        TABLEGEOMETRY = 111,

        /// <summary>
        /// Table styles object.
        /// </summary>
        TABLESTYLES = 112,

        /// <summary>
        /// Section view style object.
        /// </summary>
        SECTIONVIEWSTYLE = 113,

        /// <summary>
        /// Detail view style object.
        /// </summary>
        DETAILVIEWSTYLE = 114,

        /// <summary>
        /// Rapid rt render setting object,
        /// </summary>
        RAPIDRTRENDERSETTINGS = 115,

        /// <summary>
        /// Acdb perss subent manager object.
        /// </summary>
        ACDBPERSSUBENTMANAGER = 116,

        /// <summary>
        /// Acdb assoc perss subent manager object.
        /// </summary>
        ACDBASSOCPERSSUBENTMANAGER = 117,

        /// <summary>
        /// Acad evaluation graph object.
        /// </summary>
        ACAD_EVALUATION_GRAPH = 118,

        /// <summary>
        /// Dim assoc object.
        /// </summary>
        DIMASSOC = 119,

        /// <summary>
        /// Arc dimension object.
        /// </summary>
        ARC_DIMENSION = 120,

        /// <summary>
        /// Large radial dimension object.
        /// </summary>
        LARGE_RADIAL_DIMENSION = 121,

        /// <summary>
        /// Field list object.
        /// </summary>
        FIELDLIST = 122,

        /// <summary>
        /// Soild background object.
        /// </summary>
        SOLID_BACKGROUND = 123,

        /// <summary>
        /// Gradient background object.
        /// </summary>
        GRADIENT_BACKGROUND = 124,

        /// <summary>
        /// Sky light background object.
        /// </summary>
        SKYLIGHT_BACKGROUND = 125,

        /// <summary>
        /// Acsh box class object.
        /// </summary>
        ACSH_BOX_CLASS = 126,

        /// <summary>
        /// Acsh cone class object.
        /// </summary>
        ACSH_CONE_CLASS = 127,

        /// <summary>
        /// Acsh cylinder class object.
        /// </summary>
        ACSH_CYLINDER_CLASS = 128,

        /// <summary>
        /// Acsh pyramid class object.
        /// </summary>
        ACSH_PYRAMID_CLASS = 129,

        /// <summary>
        /// Acsh sphere class object.
        /// </summary>
        ACSH_SPHERE_CLASS = 130,

        /// <summary>
        /// Acsh torus class object.
        /// </summary>
        ACSH_TORUS_CLASS = 131,

        /// <summary>
        /// Acsh wedge class object.
        /// </summary>
        ACSH_WEDGE_CLASS = 132,

        /// <summary>
        /// Vol vl obiect.
        /// </summary>
        VLO_VL = 133,

        /// <summary>
        /// Ls definitin object.
        /// </summary>
        LSDEFINITION = 134,

        /// <summary>
        /// Ls stroke pattern component object.
        /// </summary>
        LSSTROKEPATTERNCOMPONENT = 135,

        /// <summary>
        /// Ls internal component object.
        /// </summary>
        LSINTERNALCOMPONENT = 136,

        /// <summary>
        /// Ls compound component object.
        /// </summary>
        LSCOMPOUNDCOMPONENT = 137,

        /// <summary>
        /// Ls point component object.
        /// </summary>
        LSPOINTCOMPONENT = 138,

        /// <summary>
        /// Ls symbol component object.
        /// </summary>
        LSSYMBOLCOMPONENT = 139,

        /// <summary>
        /// Acdb assoc network object.
        /// </summary>
        ACDBASSOCNETWORK = 140,

        /// <summary>
        /// Acdb assoc variable object.
        /// </summary>
        ACDBASSOCVARIABLE = 141,

        /// <summary>
        /// Acdb assoc 2d constraint group object.
        /// </summary>
        ACDBASSOC2DCONSTRAINTGROUP = 142,

        /// <summary>
        /// Acdb assoc dependency object.
        /// </summary>
        ACDBASSOCDEPENDENCY = 143,

        /// <summary>
        /// Acdb assoc value dependency object.
        /// </summary>
        ACDBASSOCVALUEDEPENDENCY = 144,

        /// <summary>
        /// Acdb assoc geom dependency object.
        /// </summary>
        ACDBASSOCGEOMDEPENDENCY = 145,

        /// <summary>
        /// Acdb blk ref object context data class object.
        /// </summary>
        ACDB_BLKREFOBJECTCONTEXTDATA_CLASS = 146,

        /// <summary>
        /// Acdb text object context data class object.
        /// </summary>
        ACDB_TEXTOBJECTCONTEXTDATA_CLASS = 147,

        /// <summary>
        /// Acdb m text attribute object context data class object.
        /// </summary>
        ACDB_MTEXTATTRIBUTEOBJECTCONTEXTDATA_CLASS = 148,

        /// <summary>
        /// Acdb m text object context data class object.
        /// </summary>
        ACDB_MTEXTOBJECTCONTEXTDATA_CLASS = 149,

        /// <summary>
        /// Acdb ald im object context data class object.
        /// </summary>
        ACDB_ALDIMOBJECTCONTEXTDATA_CLASS = 150,

        /// <summary>
        /// Acdb ang im object context data class object.
        /// </summary>
        ACDB_ANGDIMOBJECTCONTEXTDATA_CLASS = 151,

        /// <summary>
        /// Acdb leader object context data class object.
        /// </summary>
        ACDB_LEADEROBJECTCONTEXTDATA_CLASS = 152,

        /// <summary>
        /// Acdb m leader object context data class object.
        /// </summary>
        ACDB_MLEADEROBJECTCONTEXTDATA_CLASS = 153,

        /// <summary>
        /// Acdb hatch scale context dta class object.
        /// </summary>
        ACDB_HATCHSCALECONTEXTDATA_CLASS = 154,

        /// <summary>
        /// Acdb radi im object context data class object.
        /// </summary>
        ACDB_RADIMOBJECTCONTEXTDATA_CLASS = 155,

        /// <summary>
        /// Acdb radi im lrg object context data class object.
        /// </summary>
        ACDB_RADIMLRGOBJECTCONTEXTDATA_CLASS = 156,

        /// <summary>
        /// Acdb dmd im object context data class object.
        /// </summary>
        ACDB_DMDIMOBJECTCONTEXTDATA_CLASS = 157,

        /// <summary>
        /// Acdb ord dim object context data class object.
        /// </summary>
        ACDB_ORDDIMOBJECTCONTEXTDATA_CLASS = 158,

        /// <summary>
        /// Acdb fcf object context data class object.
        /// </summary>
        ACDB_FCFOBJECTCONTEXTDATA_CLASS = 159,

        /// <summary>
        /// Vba project 500 object.
        /// </summary>
        VBA_PROJECT_500 = 160,

        /// <summary>
        /// Visual style object.
        /// </summary>
        VISUALSTYLE = 161,

        /// <summary>
        /// Wipeout variablev object.
        /// </summary>
        WIPEOUTVARIABLE = 162,

        /// <summary>
        /// Xrecord 500 object.
        /// </summary>
        XRECORD_500 = 163,

        /// <summary>
        /// Dgn underlay object.
        /// </summary>
        DGNUNDERLAY = 164,

        /// <summary>
        /// Dgn definition object.
        /// </summary>
        DGNDEFINITION = 165,

        /// <summary>
        /// Dwf underlay object.
        /// </summary>
        DWFUNDERLAY = 166,

        /// <summary>
        /// Dwf definition object.
        /// </summary>
        DWFDEFINITION = 167,

        /// <summary>
        /// Pdf underlay object.
        /// </summary>
        PDFUNDERLAY = 168,

        /// <summary>
        /// Pdf definitin object.
        /// </summary>
        PDFDEFINITION = 169,

        /// <summary>
        /// Aecidb image def object.
        /// </summary>
        AECIDBIMAGEDEF = 170,

        /// <summary>
        /// Image data object.
        /// </summary>
        IMAGEDATA = 171,

        /// <summary>
        /// Embedded image object.
        /// </summary>
        EMBEDDEDIMAGE = 172,

        /// <summary>
        /// Acidblock reference object.
        /// </summary>
        ACIDBLOCKREFERENCE = 173,

        /// <summary>
        /// Acad proxy entity object.
        /// </summary>
        ACAD_PROXY_ENTITY = 0x1F2,

        /// <summary>
        /// Acad proxy object.
        /// </summary>
        ACAD_PROXY_OBJECT = 0x1F3,

        /// <summary>
        /// Wipeout object.
        /// </summary>
        WIPEOUT = 0x1FD,

        /// <summary>
        /// History object.
        /// </summary>
        HISTORY = 0x206,

        /// <summary>
        /// Plane surface object.
        /// </summary>
        PLANESURFACE = 0x20A,

        /// <summary>
        /// Extruded surface object.
        /// </summary>
        EXTRUDEDSURFACE = 0x20F,

        /// <summary>
        /// Revolved surface object.
        /// </summary>
        REVOLVEDSURFACE = 0x216,

        /// <summary>
        /// Lofted surface object.
        /// </summary>
        LOFTEDSURFACE = 0x218,

        /// <summary>
        /// Swept surface.
        /// </summary>
        SWEPTSURFACE = 0x21A,

        /// <summary>
        /// R11 compatible common polyline object.
        /// </summary>
        R11_COMMON_POLYLINE = 0x1001,

        /// <summary>
        /// R11 compatible common vertex object.
        /// </summary>
        R11_COMMON_VERTEX = 0x1002,

        /// <summary>
        /// R11 compatible common dimensin object.
        /// </summary>
        R11_COMMON_DIMENSION = 0x1003
    }

    /// <summary>
    /// Base class for handle codes.
    /// </summary>
    [ComVisible(false)]
    public class HandleCodes
    {
        /// <summary>
        ///  Soft ownership reference.
        /// </summary>
        public const int SOFT_OWNERSHIP_REFERENCE = 0x2;

        /// <summary>
        ///  Hard ownership reference.
        /// </summary>
        public const int HARD_OWNERSHIP_REFERENCE = 0x3;

        /// <summary>
        /// Soft pointer reference.
        /// </summary>
        public const int SOFT_POINTER_REFERENCE = 0x4;

        /// <summary>
        /// Hard pointer reference.
        /// </summary>
        public const int HARD_POINTER_REFERENCE = 0x5;

        /// <summary>
        /// Handle plus one reference.
        /// </summary>
        public const int HANDLE_PLUS_ONE_REFERENCE = 0x06;

        /// <summary>
        /// Handle minus one reference.
        /// </summary>
        public const int HANDLE_MINUS_ONE_REFERENCE = 0x08;

        /// <summary>
        /// Handle plus offset reference.
        /// </summary>
        public const int HANDLE_PLUS_OFFSET_REFERENCE = 0x0A;

        /// <summary>
        /// Handle minus offset reference.
        /// </summary>
        public const int HANDLE_MINUS_OFFSET_REFERENCE = 0x0C;
    }
}
