#nullable disable
/// <summary>
/// Ushort chunk ids. These match the 3DS chunk ids, whose top nibble marks the group: 0x4xxx object
/// and mesh data, 0xAxxx materials, 0xBxxx keyframes.
/// </summary>
internal enum ChunkType : ushort
{
  /// <summary>
  /// Root chunk id 0x4D4D. Every other chunk nests under it.
  /// </summary>
  MAIN_CHUNK = 19789, // 0x4D4D
  /// <summary>
  /// Low ids such as 2, 0x0010 to 0x0013 and 0x0030/0x0031 are value sub-chunks that can appear
  /// inside several parent chunks.
  /// </summary>
  M3D_VERSION = 2,
  EDITOR_CHUNK = 15677, // 0x3D3D
  MESH_VERSION = 15678, // 0x3D3E
  VIEWPORT = 28673, // 0x7001
  /// <summary>
  /// Material block at 0xAFFF, holding the 0xA0xx to 0xA3xx material entries.
  /// </summary>
  MATERIAL_BLOCK = 45055, // 0xAFFF
  MATERIAL_NAME = 40960, // 0xA000
  AMBIENT_COLOR = 40976, // 0xA010
  BACKGROUND_COLOR = 4608, // 0x1200
  DIFFUSE_COLOR = 40992, // 0xA020
  SPECULAR_COLOR = 41008, // 0xA030
  SHININESS_PERCENT = 41024, // 0xA040
  SHIN2PCT_PERCENT = 41025, // 0xA041
  SHIN3PCT_PERCENT = 41026, // 0xA042
  TRANSPARENCY_PERCENT = 41040, // 0xA050
  TRANSP_FALLOF_PERCENT = 41042, // 0xA052
  REFLECTION_BLUR_PERCENT = 41043, // 0xA053
  SELF_ILLUM = 41088, // 0xA080
  TWO_SIDE = 41089, // 0xA081
  ADDITIVE = 41091, // 0xA083
  WIREFRAME = 41093, // 0xA085
  WIRESIZE = 41095, // 0xA087
  SHADING = 41216, // 0xA100
  /// <summary>
  /// Map chunks and their mask chunks are at even offsets, for example TEXTURE_1_MASK 0xA33E pairs
  /// with TEXTURE_MAP_1 0xA200.
  /// </summary>
  TEXTURE_MAP_1 = 41472, // 0xA200
  SPECULAR_MAP = 41476, // 0xA204
  OPACITY_MAP = 41488, // 0xA210
  REFLECTION_MAP = 41504, // 0xA220
  BUMP_MAP = 41520, // 0xA230
  TEXTURE_MAP_2 = 41786, // 0xA33A
  SHININESS_MAP = 41788, // 0xA33C
  TEXTURE_1_MASK = 41790, // 0xA33E
  TEXTURE_2_MASK = 41792, // 0xA340
  OPACITY_MASK = 41794, // 0xA342
  BUMP_MASK = 41796, // 0xA344
  SHININESS_MASK = 41798, // 0xA346
  SPECULAR_MASK = 41800, // 0xA348
  REFLECTION_MASK = 41804, // 0xA34C
  MAT_BUMP_PERCENT = 41554, // 0xA252
  MAPPING_FILENAME = 41728, // 0xA300
  MAP_TILING = 41809, // 0xA351
  MAP_TEXBLUR = 41811, // 0xA353
  MAP_U_SCALE = 41812, // 0xA354
  MAP_V_SCALE = 41814, // 0xA356
  MAP_U_OFFSET = 41816, // 0xA358
  MAP_V_OFFSET = 41818, // 0xA35A
  MAP_ANGLE = 41820, // 0xA35C
  MAP_COL1 = 41824, // 0xA360
  MAP_COL2 = 41826, // 0xA362
  MAP_R_COL = 41828, // 0xA364
  MAP_G_COL = 41830, // 0xA366
  MAP_B_COL = 41832, // 0xA368
  MASTER_SCALE = 256, // 0x0100
  AMBIENT_LIGHT = 8448, // 0x2100
  /// <summary>
  /// Mesh chunks are not listed in numeric order, for example FACES_LIST 0x4120 comes after
  /// MAPPING_COORDINATES_LIST 0x4140. Lookups must go by value, not by position.
  /// </summary>
  MESH = 16384, // 0x4000
  MESH_DATA = 16640, // 0x4100
  VERTICES_LIST = 16656, // 0x4110
  MAPPING_COORDINATES_LIST = 16704, // 0x4140
  FACES_LIST = 16672, // 0x4120
  VERTEX_OPTIONS = 16657, // 0x4111
  MESH_MATERIAL_GROUP = 16688, // 0x4130
  SMOOTHING_GROUP_LIST = 16720, // 0x4150
  LOCAL_COORDINATES_SYSTEM = 16736, // 0x4160
  MESH_COLOR_VISIBLE = 16741, // 0x4165
  MESH_TEXTURE_INFO = 16752, // 0x4170
  BOX_MAP = 16784, // 0x4190
  /// <summary>
  /// Light sub-chunks cover 0x4600 to 0x465B, written out of numeric order.
  /// </summary>
  LIGHT = 17920, // 0x4600
  SPOTLIGHT = 17936, // 0x4610
  ROLLOFF = 18006, // 0x4656
  ASPECTRATIO = 18007, // 0x4657
  SEE_CONE = 18000, // 0x4650
  SHADOWED = 17968, // 0x4630
  LOCAL_SHADOW2 = 17985, // 0x4641
  RAY_BIAS = 18008, // 0x4658
  RAYSHAD = 17959, // 0x4627
  LIGHT_OFF = 17952, // 0x4620
  LIGHT_ATTENUATION = 17957, // 0x4625
  INNER_RANGE = 18009, // 0x4659
  OUTER_RANGE = 18010, // 0x465A
  MULTIPLIER = 18011, // 0x465B
  EXCLUDE = 18004, // 0x4654
  CAMERA = 18176, // 0x4700
  CAM_SEE_CONE = 18192, // 0x4710
  CAM_RANGE = 18208, // 0x4720
  /// <summary>
  /// Keyframe section at 0xB000. Node tags are 0xB001 to 0xB007 and tracks are 0xB020 to 0xB028.
  /// </summary>
  KEYFRAME_CHUNK = 45056, // 0xB000
  AMBIENT_NODE_TAG = 45057, // 0xB001
  OBJECT_NODE_TAG = 45058, // 0xB002
  CAMERA_NODE_TAG = 45059, // 0xB003
  TARGET_NODE_TAG = 45060, // 0xB004
  LIGHT_NODE_TAG = 45061, // 0xB005
  LIGHT_TARGET_NODE_TAG = 45062, // 0xB006
  SPOTLIGHT_NODE_TAG = 45063, // 0xB007
  KEYFRAME_SEGMENT = 45064, // 0xB008
  CURRENT_TIME = 45065, // 0xB009
  KEYFRAME_HEADER = 45066, // 0xB00A
  NODE_HEADER = 45072, // 0xB010
  INSTANCE_NAME = 45073, // 0xB011
  OBJECT_PIVOT_POINT = 45075, // 0xB013
  BOUNDING_BOX = 45076, // 0xB014
  MORPH_SMOOTH = 45077, // 0xB015
  POSITION_TRACK = 45088, // 0xB020
  ROTATION_TRACK = 45089, // 0xB021
  SCALE_TRACK = 45090, // 0xB022
  FOV_TRACK_TAG = 45091, // 0xB023
  ROLL_TRACK_TAG = 45092, // 0xB024
  COLOR_TRACK_TAG = 45093, // 0xB025
  MORPH_TRACK_TAG = 45094, // 0xB026
  HOTSPOT_TRACK_TAG = 45095, // 0xB027
  FALLOFF_TRACK_TAG = 45096, // 0xB028
  NODE_ID = 45104, // 0xB030
  /// <summary>
  /// Color sub-chunks: 0x0010 float, 0x0011 24-bit, with 0x0012 and 0x0013 as the linear forms.
  /// </summary>
  COLOR_F = 16, // 0x0010
  COLOR_24 = 17, // 0x0011
  LIN_COLOR_24 = 18, // 0x0012
  LIN_COLOR_F = 19, // 0x0013
  INT_PERCENTAGE = 48, // 0x0030
  FLOAT_PERCENTAGE = 49, // 0x0031
}
