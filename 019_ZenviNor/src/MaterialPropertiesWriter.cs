/// <summary>
/// Writes the extra material fields in a fixed order: three doubles, then the illumination model,
/// channel flags and mode as integers. A missing nullable value is written as its type's default.
/// </summary>
internal class MaterialPropertiesWriter : CadMaterialRecord
{
    protected override void WriteExtraData()
    {
        base.WriteDouble(this.Material.Translucence.GetValueOrDefault());
        base.WriteDouble(this.Material.SelfIllumination.GetValueOrDefault());
        base.WriteDouble(this.Material.Reflectivity.GetValueOrDefault());
        this.WriteInteger((int)this.Material.IlluminationModel.GetValueOrDefault());
        // Unset channel flags are written as 63 rather than 0.
        this.WriteInteger(this.Material.ChannelFlags.HasValue ? (byte)this.Material.ChannelFlags.GetValueOrDefault() : 63);
        this.WriteInteger((int)this.Material.Mode.GetValueOrDefault());
    }
}
