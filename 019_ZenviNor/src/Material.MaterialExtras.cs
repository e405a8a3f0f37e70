/*
 * Holds a material's specular color and factor with their two textures, checks their ranges,
 * exposes them as editable channels and writes them out as JSON properties. The color starts at
 * one on every axis and the factor at 1, and the texture slots stay null until a channel asks for
 * them.
 */
using ZenviNor.FileFormats.GLB;
using ZenviNor.FileFormats.GLB.IO;
using ZenviNor.FileFormats.GLB.Validation;

using System.Collections.Generic;
using System.Numerics;

internal sealed partial class MaterialExtras : ExtraProperties
{
    private static readonly Vector3 defaultSpecularColor = Vector3.One;

    private Vector3? specularColor = defaultSpecularColor;
    private double? specularFactor = 1d;

    internal MaterialExtras(Material material) : base(null)
    {
    }

    protected override void OnValidateContent(ValidationContext result)
    {
        base.OnValidateContent(result);

        // A null value skips its check. When set, each color component must lie between 0 and
        // float.MaxValue, and the factor must lie between 0 and 1.
        if (this.specularColor.HasValue)
        {
            ArgumentGuard.allk(this.specularColor.Value.X, 0, float.MaxValue, ResourceStrings2.GetString(-923345078));
            ArgumentGuard.allk(this.specularColor.Value.Y, 0, float.MaxValue, ResourceStrings2.GetString(-923345078));
            ArgumentGuard.allk(this.specularColor.Value.Z, 0, float.MaxValue, ResourceStrings2.GetString(-923345078));
        }

        if (this.specularFactor.HasValue)
        {
            ArgumentGuard.allk(this.specularFactor.Value, 0, 1, ResourceStrings2.GetString(-923345198));
        }
    }

    /// <summary>
    /// Passed to a channel as its texture accessor. With create true it makes the slot on first use
    /// and reuses it afterwards; with false it may return null.
    /// </summary>
    private TextureTransformExtra UseSpecularTexture(bool create)
    {
        if (create && this.specularTexture == null)
        {
            this.specularTexture = new TextureTransformExtra();
        }

        return this.specularTexture;
    }

    private TextureTransformExtra UseMetallicTexture(bool create)
    {
        if (create && this.metallicTexture == null)
        {
            this.metallicTexture = new TextureTransformExtra();
        }

        return this.metallicTexture;
    }

    /// <summary>
    /// This is an iterator, so nothing is built until a caller enumerates it. The first channel
    /// pairs the specular texture with the color parameter, and the second pairs the metallic
    /// texture with the factor parameter.
    /// </summary>
    public IEnumerable<MaterialChannel> EnumerateChannels(Material material)
    {
        var colorParameter = new MaterialParameter<Vector3>(TextureParameter.RGB, defaultSpecularColor, ReadSpecularColor, WriteSpecularColor);
        var factorParameter = new MaterialParameter<float>(TextureParameter.SpecularFactor, 1f, ReadSpecularFactor, WriteSpecularFactor);

        yield return new MaterialChannel(material, ResourceStrings2.GetString(-923357657), UseSpecularTexture, new IMaterialParameter[] { colorParameter });

        yield return new MaterialChannel(material, ResourceStrings2.GetString(-923345025), UseMetallicTexture, new IMaterialParameter[] { factorParameter });
    }

    private TextureTransformExtra specularTexture;
    private TextureTransformExtra metallicTexture;

    internal override void SerializeProperties(ValueWriter5 context)
    {
        base.SerializeProperties(context);

        // Each property is passed together with its default, the same value the field starts with.
        JsonSerializable.fvoo(context, ResourceStrings2.GetString(-923345105), this.specularColor, defaultSpecularColor);
        JsonSerializable.fvor(context, ResourceStrings2.GetString(-923345147), this.specularTexture);

        JsonSerializable.fvoo(context, ResourceStrings2.GetString(-923345340), this.specularFactor, 1);
        JsonSerializable.fvor(context, ResourceStrings2.GetString(-923345126), this.metallicTexture);
    }

    /// <summary>
    /// These wrappers adapt the accessor methods to the read and write delegates that the
    /// parameters in EnumerateChannels take.
    /// </summary>
    private Vector3 ReadSpecularColor()
    {
        return GetSpecularColor();
    }

    private void WriteSpecularColor(Vector3 x)
    {
        SetSpecularColor(x);
    }

    private float ReadSpecularFactor()
    {
        return GetSpecularFactor();
    }

    private void WriteSpecularFactor(float x)
    {
        SetSpecularFactor(x);
    }
}
