/*
 * Holds a material's iridescence settings: strength, index of refraction, a thickness range and
 * two optional textures. It exposes them through validation range checks, two material channels
 * built from getter and setter delegates, and JSON output. The nullable fields start at 0, 1.3,
 * 400 and 100, and the same numbers reappear as channel defaults, validation fallbacks and JSON
 * defaults, so changing a default means changing each place it appears.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.GLB;
using ZenviNor.FileFormats.GLB.IO;
using ZenviNor.FileFormats.GLB.Validation;

internal sealed partial class IridescenceProperties : ExtraProperties
{
    private TextureTransformExtra _iridescenceTexture;
    private TextureTransformExtra _thicknessTexture;
    private double? _iridescenceFactor = 0d;
    private double? _indexOfRefraction = 1.3;
    private double? _thicknessMaximum = 400d;
    private double? _thicknessMinimum = 100d;

    internal IridescenceProperties(Material material) : base(null)
    {
    }

    protected override void OnValidateContent(ValidationContext context)
    {
        base.OnValidateContent(context);
        // Factor must fall within 0..1 and index of refraction at or above 1. Each is checked only
        // when set.
        if (_iridescenceFactor.HasValue)
            ArgumentGuard.CheckRange(_iridescenceFactor.Value, 0d, 1d, ResourceStrings2.GetString(-923345725));
        if (_indexOfRefraction.HasValue)
            ArgumentGuard.CheckRange(_indexOfRefraction.Value, 1d, double.MaxValue, ResourceStrings2.GetString(-923345702));

        // Unset thickness bounds fall back to their defaults, so the pair is always checked.
        // Example: minimum 500 with no maximum is checked against 400 and falls outside the range.
        double minimum = _thicknessMinimum ?? 100d;
        double maximum = _thicknessMaximum ?? 400d;
        // Each bound is checked against the other, so the minimum must lie in 0..maximum and the
        // maximum at or above the minimum.
        ArgumentGuard.CheckRange(minimum, 0d, maximum, ResourceStrings2.GetString(-923345740));
        ArgumentGuard.CheckRange(maximum, minimum, double.MaxValue, ResourceStrings2.GetString(-923345775));
    }

    private TextureTransformExtra GetIridescenceTexture(bool create)
    {
        // A texture is created only when create is true; with false the result can be null. These
        // two methods are handed to MaterialChannel as delegates.
        if (create && _iridescenceTexture == null)
            _iridescenceTexture = new TextureTransformExtra();
        return _iridescenceTexture;
    }

    private TextureTransformExtra GetThicknessTexture(bool create)
    {
        if (create && _thicknessTexture == null)
            _thicknessTexture = new TextureTransformExtra();
        return _thicknessTexture;
    }

    /// <summary>
    /// This is an iterator, so the channels are built only when enumerated, and each enumeration
    /// creates new parameter objects bound to this instance. The channel defaults 0, 1.3, 100 and
    /// 400 mirror the field initializers.
    /// </summary>
    public IEnumerable<MaterialChannel> EnumerateChannels(Material material)
    {
        var factor = new MaterialParameter<float>(TextureParameter.IridescenceFactor, 0f, GetIridescenceFactor, SetIridescenceFactor);
        var indexOfRefraction = new MaterialParameter<float>(TextureParameter.IndexOfRefraction, 1.3f, GetIndexOfRefraction, SetIndexOfRefraction);
        yield return new MaterialChannel(material, ResourceStrings2.GetString(-923346160), GetIridescenceTexture, new IMaterialParameter[] { factor, indexOfRefraction });

        var minimum = new MaterialParameter<float>(TextureParameter.Minimum, 100f, GetThicknessMinimum, SetThicknessMinimum);
        var maximum = new MaterialParameter<float>(TextureParameter.Maximum, 400f, GetThicknessMaximum, SetThicknessMaximum);
        yield return new MaterialChannel(material, ResourceStrings2.GetString(-923345682), GetThicknessTexture, new IMaterialParameter[] { minimum, maximum });
    }

    internal override void WriteJson(ValueWriter5 writer)
    {
        base.WriteJson(writer);
        // Each value is passed together with the default that matches its field initializer.
        JsonSerializable.WriteNullable(writer, ResourceStrings2.GetString(-923345794), _iridescenceFactor, 0d);
        JsonSerializable.WriteNullable(writer, ResourceStrings2.GetString(-923345834), _indexOfRefraction, 1.3);
        JsonSerializable.WriteObject(writer, ResourceStrings2.GetString(-923345887), _iridescenceTexture);
        JsonSerializable.WriteNullable(writer, ResourceStrings2.GetString(-923345864), _thicknessMaximum, 400d);
        JsonSerializable.WriteNullable(writer, ResourceStrings2.GetString(-923345434), _thicknessMinimum, 100d);
        JsonSerializable.WriteObject(writer, ResourceStrings2.GetString(-923345468), _thicknessTexture);
    }

    private float GetIridescenceFactor()
    {
        return GetIridescenceFactorValue();
    }

    private void SetIridescenceFactor(float value)
    {
        SetIridescenceFactorValue(value);
    }

    private float GetIndexOfRefraction()
    {
        return GetIndexOfRefractionValue();
    }

    private void SetIndexOfRefraction(float value)
    {
        SetIndexOfRefractionValue(value);
    }

    private float GetThicknessMinimum()
    {
        return GetThicknessMinimumValue();
    }

    private void SetThicknessMinimum(float value)
    {
        SetThicknessMinimumValue(value);
    }

    private float GetThicknessMaximum()
    {
        return GetThicknessMaximumValue();
    }

    private void SetThicknessMaximum(float value)
    {
        SetThicknessMaximumValue(value);
    }
}
