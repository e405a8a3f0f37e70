internal sealed partial class PbrMaterialProperties : ZenviNor.FileFormats.GLB.ExtraProperties
{
    /// <summary>
    /// The material argument is not kept, and GetChannels takes a material again when it builds
    /// channels.
    /// </summary>
    internal PbrMaterialProperties(ZenviNor.FileFormats.GLB.Material material) : base(null)
    {
    }

    protected override void OnValidateContent(ZenviNor.FileFormats.GLB.Validation.ValidationContext context)
    {
        base.OnValidateContent(context);
        // Only the three color components and roughness are range-checked, each to 0..1 inclusive.
        // A factor without a value skips its check, and textures are not checked here.
        if (colorFactor.HasValue)
        {
            ArgumentGuard.MustBeBetweenOrEqualTo<float>(colorFactor.Value.X, 0f, 1f, ResourceStrings2.GetString(-923345383));
            ArgumentGuard.MustBeBetweenOrEqualTo<float>(colorFactor.Value.Y, 0f, 1f, ResourceStrings2.GetString(-923345383));
            ArgumentGuard.MustBeBetweenOrEqualTo<float>(colorFactor.Value.Z, 0f, 1f, ResourceStrings2.GetString(-923345383));
        }
        if (roughnessFactor.HasValue)
        {
            ArgumentGuard.MustBeBetweenOrEqualTo<float>(roughnessFactor.Value, 0f, 1f, ResourceStrings2.GetString(-923344911));
        }
    }

    private static readonly System.Numerics.Vector3 DefaultColorFactor = System.Numerics.Vector3.Zero;
    /// <summary>
    /// Both factors start at their defaults, a zero vector and 0, which are the same defaults
    /// passed to SerializeProperty in WriteJson.
    /// </summary>
    private System.Nullable<System.Numerics.Vector3> colorFactor = new System.Nullable<System.Numerics.Vector3>(DefaultColorFactor);
    private TextureTransformExtra colorTexture;
    private System.Nullable<float> roughnessFactor = new System.Nullable<float>(0f);
    private TextureTransformExtra roughnessTexture;

    public System.Collections.Generic.IEnumerable<ZenviNor.FileFormats.GLB.MaterialChannel> GetChannels(ZenviNor.FileFormats.GLB.Material material)
    {
        // Each parameter pairs a default with getter and setter delegates over this object, so
        // edits made through a channel go through SetColorFactor and SetRoughnessFactor.
        MaterialParameter<System.Numerics.Vector3> color = new MaterialParameter<System.Numerics.Vector3>(TextureParameter.RGB, DefaultColorFactor, new System.Func<System.Numerics.Vector3>(GetColor), new System.Action<System.Numerics.Vector3>(SetColor));
        MaterialParameter<float> roughness = new MaterialParameter<float>(TextureParameter.RoughnessFactor, 0f, new System.Func<float>(GetRoughness), new System.Action<float>(SetRoughness));
        // Being an iterator, this builds new parameter and channel objects on every enumeration
        // and only when enumeration actually starts.
        yield return new ZenviNor.FileFormats.GLB.MaterialChannel(material, ResourceStrings2.GetString(-923345345), new System.Func<bool, TextureTransformExtra>(UseColorTexture), new ZenviNor.FileFormats.GLB.IMaterialParameter[] { (ZenviNor.FileFormats.GLB.IMaterialParameter)color });
        yield return new ZenviNor.FileFormats.GLB.MaterialChannel(material, ResourceStrings2.GetString(-923345394), new System.Func<bool, TextureTransformExtra>(UseRoughnessTexture), new ZenviNor.FileFormats.GLB.IMaterialParameter[] { (ZenviNor.FileFormats.GLB.IMaterialParameter)roughness });
    }

    /// <summary>
    /// With create false this returns null until a texture exists. With create true it makes one on
    /// first use and returns that same instance on later calls.
    /// </summary>
    private TextureTransformExtra UseColorTexture(bool create)
    {
        if (create && colorTexture == null)
        {
            colorTexture = new TextureTransformExtra();
        }
        return colorTexture;
    }

    private TextureTransformExtra UseRoughnessTexture(bool create)
    {
        if (create && roughnessTexture == null)
        {
            roughnessTexture = new TextureTransformExtra();
        }
        return roughnessTexture;
    }

    internal override void WriteJson(ValueWriter5 writer)
    {
        base.WriteJson(writer);
        // Each factor is passed along with its default for comparison, while each texture goes
        // through SerializePropertyObject as a nested object.
        ZenviNor.FileFormats.GLB.IO.JsonSerializable.SerializeProperty(writer, ResourceStrings2.GetString(-923344939), colorFactor, new System.Nullable<System.Numerics.Vector3>(DefaultColorFactor));
        ZenviNor.FileFormats.GLB.IO.JsonSerializable.SerializePropertyObject<TextureTransformExtra>(writer, ResourceStrings2.GetString(-923344978), colorTexture);
        ZenviNor.FileFormats.GLB.IO.JsonSerializable.SerializeProperty(writer, ResourceStrings2.GetString(-923345018), roughnessFactor, new System.Nullable<float>(0f));
        ZenviNor.FileFormats.GLB.IO.JsonSerializable.SerializePropertyObject<TextureTransformExtra>(writer, ResourceStrings2.GetString(-923344997), roughnessTexture);
    }

    /// <summary>
    /// These wrappers adapt the color and roughness factor accessors to the Func and Action
    /// delegate shapes that MaterialParameter takes.
    /// </summary>
    private System.Numerics.Vector3 GetColor()
    {
        return GetColorFactor();
    }

    private void SetColor(System.Numerics.Vector3 value)
    {
        SetColorFactor(value);
    }

    private float GetRoughness()
    {
        return GetRoughnessFactor();
    }

    private void SetRoughness(float value)
    {
        SetRoughnessFactor(value);
    }
}
