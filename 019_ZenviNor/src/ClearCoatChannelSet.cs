/*
 * Holds a material extension's two nullable factors, a normal-texture ScaleSetting and two
 * TextureTransformExtra slots. GetMaterialChannels exposes these as three MaterialChannel objects.
 * Each channel pairs a slot accessor with a MaterialParameter bound to getter and setter delegates
 * on this instance. Slots are allocated only when an accessor is called with create true.
 * OnValidateContent bounds-checks the factors, and WriteJsonFields emits the factors and slots
 * after the base fields.
 */
using System;
using System.Collections.Generic;

internal sealed partial class ClearCoatChannelSet : ZenviNor.FileFormats.GLB.ExtraProperties
{
	private ScaleSetting normalTexture;

	private TextureTransformExtra roughnessTexture;

	private TextureTransformExtra clearCoatTexture;

	/// <summary>
	/// Starts at 0.0, which matches both the default WriteJsonFields passes for this field and the
	/// 0f default of its MaterialParameter.
	/// </summary>
	private double? clearCoatFactor = 0.0;

	private double? roughnessFactor = 0.0;

	internal ClearCoatChannelSet(ZenviNor.FileFormats.GLB.Material material)
		: base((ZenviNor.FileFormats.GLB.Material)null)
	{
	}

	protected override void OnValidateContent(ZenviNor.FileFormats.GLB.Validation.ValidationContext context)
	{
		base.OnValidateContent(context);
		// Each factor goes to ArgumentGuard.allk with bounds 0.0 and 1.0 only when it has a value;
		// a null factor skips the call entirely.
		if (clearCoatFactor.HasValue)
		{
			ArgumentGuard.allk(clearCoatFactor.Value, 0.0, 1.0, ResourceStrings2.GetString(-923346432));
		}
		if (roughnessFactor.HasValue)
		{
			ArgumentGuard.allk(roughnessFactor.Value, 0.0, 1.0, ResourceStrings2.GetString(-923346407));
		}
	}

	/// <summary>
	/// With create false this returns the current slot, which may be null; with create true it
	/// allocates one on first use and keeps returning that same instance. GetNormalTexture follows
	/// the same rule.
	/// </summary>
	private TextureTransformExtra GetClearCoatTexture(bool create)
	{
		if (create && clearCoatTexture == null)
		{
			clearCoatTexture = new TextureTransformExtra();
		}
		return clearCoatTexture;
	}

	private ScaleSetting GetNormalTexture(bool create)
	{
		if (create && normalTexture == null)
		{
			normalTexture = new ScaleSetting();
		}
		return normalTexture;
	}

	/// <summary>
	/// Iterator method: no parameter or channel is built until enumeration starts, and every fresh
	/// enumeration builds new ones bound to this same instance and its fields.
	/// </summary>
	public IEnumerable<ZenviNor.FileFormats.GLB.MaterialChannel> GetMaterialChannels(ZenviNor.FileFormats.GLB.Material material)
	{
		MaterialParameter<float> clearCoatParameter = new MaterialParameter<float>(TextureParameter.ClearCoatFactor, 0f, new Func<float>(GetClearCoatFactorValue), new Action<float>(SetClearCoatFactorValue));
		MaterialParameter<float> roughnessParameter = new MaterialParameter<float>(TextureParameter.RoughnessFactor, 0f, new Func<float>(GetRoughnessFactorValue), new Action<float>(SetRoughnessFactorValue));
		// Its default comes from ScaleSetting.GetDefaultScale, the same value GetNormalScaleValue
		// reports while no normal slot exists.
		MaterialParameter<float> normalScaleParameter = new MaterialParameter<float>(TextureParameter.NormalScale, ScaleSetting.GetDefaultScale(), new Func<float>(GetNormalScaleValue), new Action<float>(SetNormalScaleValue));
		yield return new ZenviNor.FileFormats.GLB.MaterialChannel(material, ResourceStrings2.GetString(-923346268), new Func<bool, TextureTransformExtra>(GetClearCoatTexture), new ZenviNor.FileFormats.GLB.IMaterialParameter[] { clearCoatParameter });
		// The roughness slot uses an inline lambda with the same create-on-demand rule, assigning
		// the roughnessTexture field it captures.
		yield return new ZenviNor.FileFormats.GLB.MaterialChannel(material, ResourceStrings2.GetString(-923346337), new Func<bool, TextureTransformExtra>(create =>
		{
			if (create && roughnessTexture == null)
			{
				roughnessTexture = new TextureTransformExtra();
			}
			return roughnessTexture;
		}), new ZenviNor.FileFormats.GLB.IMaterialParameter[] { roughnessParameter });
		// GetNormalTexture returns ScaleSetting yet binds to a Func returning
		// TextureTransformExtra, so ScaleSetting must be a reference type derived from it.
		yield return new ZenviNor.FileFormats.GLB.MaterialChannel(material, ResourceStrings2.GetString(-923346378), new Func<bool, TextureTransformExtra>(GetNormalTexture), new ZenviNor.FileFormats.GLB.IMaterialParameter[] { normalScaleParameter });
	}

	internal override void WriteJsonFields(ValueWriter5 writer)
	{
		base.WriteJsonFields(writer);
		ZenviNor.FileFormats.GLB.IO.JsonSerializable.fvoo(writer, ResourceStrings2.GetString(-923345927), clearCoatFactor, (double?)0.0);
		ZenviNor.FileFormats.GLB.IO.JsonSerializable.fvor<ScaleSetting>(writer, ResourceStrings2.GetString(-923345965), normalTexture);
		ZenviNor.FileFormats.GLB.IO.JsonSerializable.fvoo(writer, ResourceStrings2.GetString(-923345994), roughnessFactor, (double?)0.0);
		ZenviNor.FileFormats.GLB.IO.JsonSerializable.fvor<TextureTransformExtra>(writer, ResourceStrings2.GetString(-923346025), roughnessTexture);
		ZenviNor.FileFormats.GLB.IO.JsonSerializable.fvor<TextureTransformExtra>(writer, ResourceStrings2.GetString(-923346057), clearCoatTexture);
	}

	private float GetClearCoatFactorValue()
	{
		return dozu();
	}

	private void SetClearCoatFactorValue(float value)
	{
		dozv(value);
	}

	private float GetRoughnessFactorValue()
	{
		return dozw();
	}

	private void SetRoughnessFactorValue(float value)
	{
		dozx(value);
	}

	private float GetNormalScaleValue()
	{
		ScaleSetting normal = GetNormalTexture(false);
		if (normal == null)
		{
			return ScaleSetting.GetDefaultScale();
		}
		return normal.fcqq();
	}

	/// <summary>
	/// Setting a scale forces the normal slot into existence, so even writing the default value
	/// leaves a non-null normalTexture for WriteJsonFields to emit.
	/// </summary>
	private void SetNormalScaleValue(float value)
	{
		ScaleSetting normal = GetNormalTexture(true);
		normal.fcqr(value);
	}
}
