using ZenviNor.FileFormats.Cad.CadConsts;

/// <summary>
/// Reads additional material information.
/// </summary>
internal class MaterialDataReader : MaterialWriter
{
    /// <summary>
    /// Reads additional record information.
    /// </summary>
    protected override void ReadExtra()
    {
        // Fields are read in a fixed order that must match the stream layout.
        material.Translucence = ReadDoubleField();
        material.SelfIllumination = ReadDoubleField();
        material.Reflectivity = ReadDoubleField();
        // The integers are cast to enums without a range check, so unknown numbers pass through as
        // raw values.
        material.IlluminationModel = (CadMaterialIlluminationModel)ReadInt();
        material.ChannelFlags = (CadMaterialChannelFlag)ReadInt();
        material.Mode = (CadMaterialMode)ReadInt();
    }
}
