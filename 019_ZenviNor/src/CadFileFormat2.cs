/// <summary>
/// Bit flags, each a distinct power of two, so formats combine with OR: Dxf | Dwg is 3; no member
/// takes 16384.
/// </summary>
[System.Flags]
[System.Obsolete("Re-write to FileFormatFamily")]
enum CadFileFormat2
{
    Dxf = 1,
    Dwg = 2,
    Dgn = 4,
    Dwf = 8,
    Ifc = 16,
    Stl = 32,
    IGES = 64,
    Cf2 = 128,
    Garmenix = 256,
    Svg = 512,
    Fbx = 1024,
    Plt = 2048,
    Dxb = 4096,
    Stp = 8192,
    Cgm = 32768,
    Glb = 65536,
    Gltf = 131072
}
