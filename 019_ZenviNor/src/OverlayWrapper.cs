/*
 * Typed view over a PatternOverlayEffect. Each get/set pair forwards to one effect member under a
 * different name: ReadRecord and WriteRecord map to the layer factory, GetHandle and SetHandle to
 * the layout, enabled to the dirty flag, and mode to the flags.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;

[StringValue]
internal sealed class OverlayWrapper : ColorWrapperBase
{
	private PatternOverlayEffect overlayEffect;

	/// <summary>
	/// Throws unless the state reports LayerEffect.PatternOverlay, so the cast below always
	/// succeeds.
	/// </summary>
	internal OverlayWrapper(IDrawingState state)
	{
		if (state.GetSettings() != LayerEffect.PatternOverlay)
		{
			throw new Exception(ResourceStrings2.GetString(-923668349));
		}
		overlayEffect = (PatternOverlayEffect)state;
	}

	public PatternFill ReadRecord()
	{
		return overlayEffect.GetLayerFactory();
	}

	public void WriteRecord(PatternFill value)
	{
		overlayEffect.SetLayerFactory(value);
	}

	public ArgbColor4 GetHandle()
	{
		return overlayEffect.GetLayout();
	}

	public void SetHandle(ArgbColor4 value)
	{
		overlayEffect.SetLayout(value);
	}

	public bool GetEnabled()
	{
		return overlayEffect.GetIsDirty();
	}

	public void SetEnabled(bool value)
	{
		overlayEffect.SetIsDirty(value);
	}

	public byte GetMode()
	{
		return overlayEffect.GetFlags();
	}

	public void SetMode(byte value)
	{
		overlayEffect.SetFlags(value);
	}
}
