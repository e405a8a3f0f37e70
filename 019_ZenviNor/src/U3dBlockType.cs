/// <summary>
/// Maps 32-bit block type codes to named members. The uint base lets codes above int.MaxValue, such
/// as the 0xFFFFFF-prefixed ones, be declared without casts.
/// </summary>
internal enum U3dBlockType : uint
{
    /// <summary>
    /// Unknown is zero, the default value of the enum, so an unset field of this type reads as
    /// Unknown.
    /// </summary>
    Unknown = 0,
    FileHeaderU3D = 0x00443355,
    FileReferenceU3D = 0xFFFFFF12,
    FileModifierChainU3D = 0xFFFFFF14,
    FilePriorityUpdateU3D = 0xFFFFFF15,
    FileNewObjectTypeU3D = 0xFFFFFF16,
    NodeGroupU3D = 0xFFFFFF21,
    NodeModelU3D = 0xFFFFFF22,
    NodeLightU3D = 0xFFFFFF23,
    NodeViewU3D = 0xFFFFFF24,
    GeneratorCLODMeshU3D = 0xFFFFFF31,
    GeneratorCLODBaseMeshContinuationU3D = 0xFFFFFF3B,
    GeneratorCLODProgressiveMeshContinuationU3D = 0xFFFFFF3C,
    GeneratorPointSetU3D = 0xFFFFFF36,
    GeneratorPointSetContinuationU3D = 0xFFFFFF3E,
    GeneratorLineSetU3D = 0xFFFFFF37,
    GeneratorLineSetContinuationU3D = 0xFFFFFF3F,
    Modifier2DGlyphU3D = 0xFFFFFF41,
    ModifierSubdivisionU3D = 0xFFFFFF42,
    ModifierAnimationU3D = 0xFFFFFF43,
    ModifierBoneWeightsU3D = 0xFFFFFF44,
    ModifierShadingU3D = 0xFFFFFF45,
    ModifierCLODU3D = 0xFFFFFF46,
    ResourceLightU3D = 0xFFFFFF51,
    ResourceViewU3D = 0xFFFFFF52,
    ResourceLitTextureShaderU3D = 0xFFFFFF53,
    ResourceMaterialU3D = 0xFFFFFF54,
    ResourceTextureU3D = 0xFFFFFF55,
    ResourceTextureContinuationU3D = 0xFFFFFF5C,

    /// <summary>
    /// Declaration order differs from numeric order here, so Enum.GetValues, which sorts by value,
    /// lists this member before ResourceTextureContinuationU3D.
    /// </summary>
    ResourceMotionU3D = 0xFFFFFF56
}
