/*
 * Holds an emissive-strength factor for a material, defaulting to 1.0, and exposes it as a float
 * MaterialParameter. The accessor reads the factor through the material's extension and, when set,
 * removes the extension for the default value or creates it otherwise.
 */
using System;
using ZenviNor.FileFormats.GLB;
using ZenviNor.FileFormats.GLB.IO;
using ZenviNor.FileFormats.GLB.Validation;

internal sealed partial class EmissiveStrengthExtension : ExtraProperties
{
  private double? strength = 1.0d;

  internal EmissiveStrengthExtension(Material material) : base(null)
  {
  }

  protected override void OnValidateContent(ValidationContext context)
  {
    base.OnValidateContent(context);
    // A null strength compares false here, so only a negative value fails validation.
    if (this.strength < 0.0d)
    {
      throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923346112));
    }
  }

  public float GetStrength()
  {
    double? value = this.strength;
    // A null strength reads as the default of 1.
    return (float)(value.HasValue ? value.Value : 1.0d);
  }

  public static MaterialParameter<float> CreateProperty(Material material)
  {
    StrengthAccessor accessor = new StrengthAccessor();
    accessor.material = material;
    return new MaterialParameter<float>(TextureParameter.EmissiveStrength, 1.0f, new Func<float>(accessor.GetValue), new Action<float>(accessor.SetValue));
  }

  internal override void WriteJson(ValueWriter5 writer)
  {
    base.WriteJson(writer);
    JsonSerializable.WriteProperty(writer, ResourceStrings2.GetString(-923346087), this.strength, 1.0d);
  }

  private sealed class StrengthAccessor
  {
    public Material material;

    internal float GetValue()
    {
      EmissiveStrengthExtension extension = this.material.GetExtension<EmissiveStrengthExtension>();
      return extension != null ? extension.GetStrength() : 1.0f;
    }

    internal void SetValue(float value)
    {
      // Negative inputs are clamped to 0; an input of exactly 1 then removes the extension, since
      // a missing extension already reads back as 1.
      value = Math.Max(0.0f, value);
      if (value == 1.0f)
      {
        this.material.RemoveExtensions<EmissiveStrengthExtension>();
        return;
      }
      this.material.UseExtension<EmissiveStrengthExtension>().SetStrength(value);
    }
  }
}
