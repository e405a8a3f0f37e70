using System;
using System.Runtime.CompilerServices;

/// <summary>
/// Represents a wrapper for the gradient overlay effect.
/// </summary>
[StringValue]
internal sealed class GradientOverlayEffect : ColorWrapperBase
{
	private LayerStyleController _wrappedInstance;

	/// <summary>
	/// Initializes a new instance of the <see cref="GradientOverlayEffect"/> class.
	/// </summary>
	/// <param name="info">Wrapped instance.</param>
	/// <exception cref="System.Exception">If the wrapped instance is not a gradient overlay.</exception>
	internal GradientOverlayEffect(IDrawingState info)
	{
		// Only gradient overlay effects are accepted. The cast after the check also throws if info
		// is not a LayerStyleController.
		if (info.GetSettings() != LayerEffect.GradientOverlay)
		{
			throw new Exception(ResourceStrings2.GetString(-923668349));
		}

		_wrappedInstance = (LayerStyleController)info;
	}

	/// <summary>
	/// Gets the gradient stops.
	/// </summary>
	public GradientFillWrapper GetGradientStops()
	{
		GradientFillWrapper stops = _wrappedInstance.GetLayerList();
		return stops;
	}

	/// <summary>
	/// Sets the gradient stops.
	/// </summary>
	public void SetGradientStops(GradientFillWrapper value)
	{
		_wrappedInstance.SetLayerList(value);
	}

	/// <summary>
	/// Gets the gradient.
	/// </summary>
	[SpecialName]
	public ArgbColor4 ReadGradient()
	{
		ArgbColor4 gradient = _wrappedInstance.GetLayout();
		return gradient;
	}

	/// <summary>
	/// Sets the gradient.
	/// </summary>
	[SpecialName]
	public void WriteGradient(ArgbColor4 value)
	{
		_wrappedInstance.SetLayout(value);
	}

	/// <summary>
	/// Gets a value indicating whether the effect is enabled.
	/// </summary>
	[SpecialName]
	public bool ReadIsEnabled()
	{
		// The enabled state is stored in the controller's dirty flag, so reads and writes go
		// through GetIsDirty and SetIsDirty.
		bool isEnabled = _wrappedInstance.GetIsDirty();
		return isEnabled;
	}

	/// <summary>
	/// Sets a value indicating whether the effect is enabled.
	/// </summary>
	[SpecialName]
	public void WriteIsEnabled(bool value)
	{
		_wrappedInstance.SetIsDirty(value);
	}

	/// <summary>
	/// Gets the opacity.
	/// </summary>
	[SpecialName]
	public byte ReadOpacity()
	{
		// The opacity is stored in the controller's flags byte.
		byte opacity = _wrappedInstance.GetFlags();
		return opacity;
	}

	/// <summary>
	/// Sets the opacity.
	/// </summary>
	[SpecialName]
	public void WriteOpacity(byte value)
	{
		_wrappedInstance.SetFlags(value);
	}
}
