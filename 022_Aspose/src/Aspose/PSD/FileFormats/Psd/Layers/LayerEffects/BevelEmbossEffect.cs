/*
 * Wraps a bevel-and-emboss effect record taken from a blending layer, so that its opacity, blend
 * mode, visibility and effect bounds can be read and changed. Getters read from the record, and
 * setters pass the value to the record's Configure overload for that argument type.
 */
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Core.Blending;

namespace Aspose.PSD.FileFormats.Psd.Layers.LayerEffects;

public class BevelEmbossEffect : ILayerEffect, ILayerEffectWithSettings
{
	private readonly BevelEmbossRecord record;

	internal BevelEmbossEffect(IBlendingLayer blendingLayer)
	{
		// Rejects any layer whose effect type is not bevel/emboss before the cast below.
		if (blendingLayer.GetEffectType() != LayerEffectsTypes.BevelEmboss)
		{
			throw new PsdImageArgumentException(StringTable.GetString(1625605346));
		}
		record = (BevelEmbossRecord)blendingLayer;
	}

	public LayerEffectsTypes EffectType => LayerEffectsTypes.BevelEmboss;

	public byte Opacity
	{
		get
		{
			return ((LayerEffectBase)record).GetOpacity();
		}
		set
		{
			record.Configure(value);
		}
	}

	public BlendMode BlendMode
	{
		get
		{
			return ((LayerEffectBase)record).GetBlendMode();
		}
		set
		{
			record.Configure(value);
		}
	}

	public bool IsVisible
	{
		get
		{
			return ((LayerEffectBase)record).GetIsVisible();
		}
		set
		{
			record.Configure(value);
		}
	}

	/// <summary>
	/// Exposes the wrapped record only through the settings interface.
	/// </summary>
	IBlendingLayer ILayerEffectWithSettings.GetEffect()
	{
		return record;
	}

	/// <summary>
	/// The record computes the bounds from the layer rectangle and global angle.
	/// </summary>
	public Rectangle GetEffectBounds(Rectangle layerBounds, int globalAngle)
	{
		return record.Configure(layerBounds, globalAngle);
	}
}
