/*
 * Holds a transmission factor and an optional texture transform. It writes both to JSON, checks
 * the factor's range, and exposes them to materials as one channel.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.GLB;

internal sealed partial class TransmissionExtension : ZenviNor.FileFormats.GLB.ExtraProperties
{
    private TextureTransformExtra textureTransform;

    /// <summary>
    /// Nullable and starting at 0.0. Validation checks it only when it has a value.
    /// </summary>
    private double? factor = 0.0;

    internal TransmissionExtension(ZenviNor.FileFormats.GLB.IO.JsonSerializable owner)
        : base(null)
    {
    }

    internal override void WriteJson(ValueWriter5 jsonWriter)
    {
        base.WriteJson(jsonWriter);
        ZenviNor.FileFormats.GLB.IO.JsonSerializable.fvoo(jsonWriter, ResourceStrings2.GetString(-923348748), this.factor, 0.0);
        ZenviNor.FileFormats.GLB.IO.JsonSerializable.fvor<TextureTransformExtra>(jsonWriter, ResourceStrings2.GetString(-923348789), this.textureTransform);
    }

    protected override void OnValidateContent(ZenviNor.FileFormats.GLB.Validation.ValidationContext result)
    {
        base.OnValidateContent(result);
        if (this.factor.HasValue)
        {
            ArgumentGuard.allk(this.factor.Value, (double)0, (double)1, ResourceStrings2.GetString(-923348831));
        }
    }

    public IEnumerable<MaterialChannel> GetChannels(Material owner)
    {
        // Yields exactly one channel, whose single float parameter has 0 as its default value.
        yield return new MaterialChannel(
            owner,
            ResourceStrings2.GetString(-923346252),
            this.GetTextureTransform,
            new IMaterialParameter[] { new MaterialParameter<float>(TextureParameter.TransmissionFactor, 0F, this.ReadFactor, this.WriteFactor) });
    }

    /// <summary>
    /// Creates the texture transform lazily, and only for writable access. Read-only callers get
    /// null until one exists.
    /// </summary>
    private TextureTransformExtra GetTextureTransform(bool writable)
    {
        if (writable && this.textureTransform is null)
        {
            this.textureTransform = new TextureTransformExtra();
        }

        return this.textureTransform;
    }

    /// <summary>
    /// The channel parameter reads and writes through these wrappers, which call asaw and asax
    /// rather than the factor field.
    /// </summary>
    private float ReadFactor()
    {
        return this.asaw();
    }

    private void WriteFactor(float value)
    {
        this.asax(value);
    }
}
