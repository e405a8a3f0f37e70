/*
 * Keeps a layer's list of effect wrappers in step with the layer's effect entries. Attach points
 * it at a layer and a shared pattern block, then rebuilds the wrappers from the layer's channel
 * list. Each Add method writes a default descriptor block to the layer and builds the matching
 * effect object. It then swaps that effect into the layer's channels by exact runtime type and
 * wraps it. Pattern-based effects create the pattern block when none exists and announce it
 * through the settingsChanged event.
 */
using System;
using System.Collections.Generic;

[StringValue]
internal sealed class LayerEffects
{
	private PsdLayer layer;
	private PsdImageBlock patternBlock;
	private EventHandler<PayloadEventArgs> settingsChanged;
	/// <summary>
	/// Starts empty, so GetEffects returns an empty array until a non-null layer is loaded.
	/// </summary>
	private ColorWrapperBase[] effects = new ColorWrapperBase[0];

	/// <summary>
	/// The fields start null, so a null layer with a null pattern block gives Attach nothing to
	/// reload.
	/// </summary>
	internal LayerEffects(PsdLayer layer, PsdImageBlock patternBlock)
	{
		Attach(layer, patternBlock);
	}

	internal void AddSettingsChanged(EventHandler<PayloadEventArgs> handler)
	{
		// Lock-free subscribe: the combined delegate is swapped in only if the field still holds
		// the value that was read; otherwise the loop retries with the newer value.
		EventHandler<PayloadEventArgs> eventHandler = this.settingsChanged;
		EventHandler<PayloadEventArgs> obj;
		do
		{
			obj = eventHandler;
			EventHandler<PayloadEventArgs> value = (EventHandler<PayloadEventArgs>)Delegate.Combine(obj, handler);
			eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler<PayloadEventArgs>>(ref this.settingsChanged, value, obj);
		}
		while (eventHandler != obj);
	}

	/// <summary>
	/// Same retry loop as AddSettingsChanged, using Delegate.Remove.
	/// </summary>
	internal void RemoveSettingsChanged(EventHandler<PayloadEventArgs> handler)
	{
		EventHandler<PayloadEventArgs> eventHandler = this.settingsChanged;
		EventHandler<PayloadEventArgs> obj;
		do
		{
			obj = eventHandler;
			EventHandler<PayloadEventArgs> value3 = (EventHandler<PayloadEventArgs>)Delegate.Remove(obj, handler);
			eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler<PayloadEventArgs>>(ref this.settingsChanged, value3, obj);
		}
		while (eventHandler != obj);
	}

	/// <summary>
	/// Returns the current array. Later adds and removes assign a new array instead of editing this
	/// one.
	/// </summary>
	public ColorWrapperBase[] GetEffects()
	{
		return this.effects;
	}

	public ColorOverlayWrapper AddColorOverlay()
	{
		// Every Add method follows the same order. Add the default block, drop one descriptor by
		// resource key, and build the effect marked dirty. Then replace it in the layer's
		// channels, and finally replace the same-type wrapper in effects.
		PsdLayer psdLayer = this.layer;
		PsdResourceBlock block = ColorOverlayEffect.CreateDefaultGroup();
		psdLayer.AddDescriptor(block);
		psdLayer.RemoveDescriptor(ResourceStrings2.GetString(-923664637));
		ColorOverlayEffect effect = new ColorOverlayEffect(block);
		effect.SetIsDirty(true);
		ReplaceLayerResource(psdLayer, effect);
		ColorOverlayWrapper wrapper = CreateColorOverlayWrapper(effect);
		this.AddOrReplaceEffect(wrapper);
		return wrapper;
	}

	public GradientOverlayEffect AddGradientOverlay()
	{
		PsdLayer psdLayer = this.layer;
		PsdResourceBlock block = LayerStyleController.CreateDefaultDocument();
		psdLayer.AddDescriptor(block);
		psdLayer.RemoveDescriptor(ResourceStrings2.GetString(-923664610));
		LayerStyleController effect = new LayerStyleController(block);
		effect.SetIsDirty(true);
		ReplaceLayerResource(psdLayer, effect);
		GradientOverlayEffect wrapper = CreateGradientOverlayWrapper(effect);
		this.AddOrReplaceEffect(wrapper);
		return wrapper;
	}

	public OverlayWrapper AddPatternOverlay()
	{
		PsdLayer psdLayer = this.layer;
		PsdResourceBlock block = PatternOverlayEffect.CreateDefaultDocument();
		psdLayer.AddDescriptor(block);
		// The first pattern user creates the shared block and hands it to subscribers through the
		// event; otherwise the existing block is reset to defaults. The handler is copied to a
		// local before the null check.
		if (this.patternBlock == null)
		{
			this.patternBlock = PsdImageBlock.CreateDefault();
			EventHandler<PayloadEventArgs> eventHandler = this.settingsChanged;
			if (eventHandler != null)
			{
				eventHandler(this, new PayloadEventArgs(this.patternBlock));
			}
		}
		else
		{
			PsdImageBlock.InitializeDefaults(this.patternBlock);
		}
		PatternOverlayEffect effect = new PatternOverlayEffect(block);
		effect.SetIsDirty(true);
		// Defaults are applied first, and the description reuses the caption set on the next line.
		PatternFill.ApplyDefaults(effect.GetLayerFactory());
		this.patternBlock.SetCaption(ResourceStrings2.GetString(-923671083));
		effect.GetLayerFactory().SetDescription(this.patternBlock.GetCaption() + ResourceStrings2.GetString(-923292694));
		effect.GetLayerFactory().SetAuthor(this.patternBlock.GetName());
		ReplaceLayerResource(psdLayer, effect);
		OverlayWrapper wrapper = CreatePatternOverlayWrapper(effect);
		this.AddOrReplaceEffect(wrapper);
		return wrapper;
	}

	public EntityPropertyAdapter AddDropShadow()
	{
		PsdLayer psdLayer = this.layer;
		PsdResourceBlock block = DropShadowEffect.CreateDefaultGroup();
		psdLayer.AddDescriptor(block);
		psdLayer.RemoveDescriptor(ResourceStrings2.GetString(-923668234));
		DropShadowEffect effect = new DropShadowEffect(block);
		effect.SetIsDirty(true);
		ReplaceLayerResource(psdLayer, effect);
		EntityPropertyAdapter wrapper = CreateDropShadowWrapper(effect);
		this.AddOrReplaceEffect(wrapper);
		return wrapper;
	}

	public ShadowEffectWrapper AddInnerShadow()
	{
		PsdLayer psdLayer = this.layer;
		PsdResourceBlock block = InnerShadowEffect.CreateDefaultGroup();
		psdLayer.AddDescriptor(block);
		psdLayer.RemoveDescriptor(ResourceStrings2.GetString(-923668288));
		InnerShadowEffect effect = new InnerShadowEffect(block);
		effect.SetIsDirty(true);
		ReplaceLayerResource(psdLayer, effect);
		ShadowEffectWrapper wrapper = CreateInnerShadowWrapper(effect);
		this.AddOrReplaceEffect(wrapper);
		return wrapper;
	}

	public StrokeAdapter AddStroke(PaintType paintType)
	{
		PsdLayer psdLayer = this.layer;
		PsdResourceBlock block = HatchFill.CreateTemplate(paintType);
		psdLayer.AddDescriptor(block);
		psdLayer.RemoveDescriptor(ResourceStrings2.GetString(-923668263));
		HatchFill effect = new HatchFill(block);
		effect.SetIsDirty(true);
		// Only a pattern stroke touches the pattern block. Its fill options take the block's
		// caption, name and pixels, with rows set from the block's width and columns from its
		// height.
		if (paintType == PaintType.Pattern)
		{
			if (this.patternBlock == null)
			{
				this.patternBlock = PsdImageBlock.CreateDefault();
				EventHandler<PayloadEventArgs> eventHandler = this.settingsChanged;
				if (eventHandler != null)
				{
					eventHandler(this, new PayloadEventArgs(this.patternBlock));
				}
			}
			else
			{
				PsdImageBlock.InitializeDefaults(this.patternBlock);
			}
			IPageOptions options = (IPageOptions)effect.GetFillResult();
			options.SetDescription(this.patternBlock.GetCaption() + ResourceStrings2.GetString(-923292694));
			options.SetAuthor(this.patternBlock.GetName());
			options.SetBreakpoints(this.patternBlock.GetPixels());
			options.SetRows(this.patternBlock.GetWidth());
			options.SetColumns(this.patternBlock.GetHeight());
		}
		ReplaceLayerResource(psdLayer, effect);
		StrokeAdapter wrapper = CreateStrokeWrapper(effect);
		this.AddOrReplaceEffect(wrapper);
		return wrapper;
	}

	/// <summary>
	/// Drops every entry that is this same instance and keeps the others in order. The layer's
	/// channel list is not changed here.
	/// </summary>
	internal void RemoveEffect(ColorWrapperBase effect)
	{
		List<ColorWrapperBase> list = new List<ColorWrapperBase>();
		for (int i = 0; i < this.effects.Length; i++)
		{
			if (this.effects[i] != effect)
			{
				list.Add(this.effects[i]);
			}
		}
		this.effects = list.ToArray();
	}

	internal void Attach(PsdLayer layer, PsdImageBlock patternBlock)
	{
		// Reloads only when the layer or the pattern block is a different reference, so
		// reattaching the same pair keeps the existing wrappers.
		if (this.layer != layer || this.patternBlock != patternBlock)
		{
			this.layer = layer;
			this.patternBlock = patternBlock;
			this.LoadEffects(layer);
		}
	}

	private static ColorOverlayWrapper CreateColorOverlayWrapper(IDrawingState state)
	{
		return new ColorOverlayWrapper(state);
	}

	private static EntityPropertyAdapter CreateDropShadowWrapper(IDrawingState state)
	{
		return new EntityPropertyAdapter(state);
	}

	private static ShadowEffectWrapper CreateInnerShadowWrapper(IDrawingState state)
	{
		return new ShadowEffectWrapper(state);
	}

	private static StrokeAdapter CreateStrokeWrapper(IDrawingState state)
	{
		return new StrokeAdapter(state);
	}

	private static GradientOverlayEffect CreateGradientOverlayWrapper(IDrawingState state)
	{
		return new GradientOverlayEffect(state);
	}

	private static OverlayWrapper CreatePatternOverlayWrapper(IDrawingState state)
	{
		return new OverlayWrapper(state);
	}

	/// <summary>
	/// Replaces the first channel entry of exactly the same runtime type (subclasses don't match),
	/// or appends, then passes a new list to SetChannels.
	/// </summary>
	private static void ReplaceLayerResource(PsdLayer psdLayer, IDrawingState state)
	{
		Type type = state.GetType();
		List<IDrawingState> list = new List<IDrawingState>(psdLayer.GetChannels());
		bool result = false;
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i].GetType() == type)
			{
				list[i] = state;
				result = true;
				break;
			}
		}
		if (!result)
		{
			list.Add(state);
		}
		psdLayer.SetChannels(list);
	}

	private void LoadEffects(PsdLayer psdLayer)
	{
		// A null layer returns early and leaves effects unchanged.
		if (psdLayer == null)
		{
			return;
		}
		List<IDrawingState> list = psdLayer.GetChannels();
		List<ColorWrapperBase> list2 = new List<ColorWrapperBase>();
		foreach (IDrawingState state in list)
		{
			// Any exception while wrapping one entry skips only that entry, including the
			// NotSupportedException from CreateEffectWrapper; the other entries still load.
			try
			{
				ColorWrapperBase wrapper = this.CreateEffectWrapper(state);
				if (wrapper != null)
				{
					list2.Add(wrapper);
					IPageOptions options = null;
					OverlayWrapper overlay = wrapper as OverlayWrapper;
					if (overlay != null)
					{
						options = overlay.ReadRecord();
					}
					StrokeAdapter stroke = wrapper as StrokeAdapter;
					if (stroke != null && stroke.GetColor() is IPageOptions)
					{
						options = (IPageOptions)stroke.GetColor();
					}
					// Pattern overlays and pattern strokes receive the shared block's size and
					// pixels, but only when a block is attached.
					if (this.patternBlock != null && options != null)
					{
						options.SetRows(this.patternBlock.GetWidth());
						options.SetColumns(this.patternBlock.GetHeight());
						options.SetBreakpoints(this.patternBlock.GetPixels());
					}
				}
			}
			catch (Exception)
			{
			}
		}
		this.effects = list2.ToArray();
	}

	/// <summary>
	/// Replaces the first wrapper of the same runtime type at its position, or appends, so adding a
	/// kind again replaces rather than duplicates it.
	/// </summary>
	private void AddOrReplaceEffect(ColorWrapperBase effect)
	{
		Type type = effect.GetType();
		List<ColorWrapperBase> list = new List<ColorWrapperBase>(this.effects);
		bool result = false;
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i].GetType() == type)
			{
				list[i] = effect;
				result = true;
				break;
			}
		}
		if (!result)
		{
			list.Add(effect);
		}
		this.effects = list.ToArray();
	}

	private ColorWrapperBase CreateEffectWrapper(IDrawingState state)
	{
		// Each case casts state to that kind's class, so a mismatch throws InvalidCastException.
		// OuterGlow, Satin, InnerGlow and any other value throw NotSupportedException.
		LayerEffect effectType = state.GetSettings();
		switch (effectType)
		{
		case LayerEffect.ColorOverlay:
			return CreateColorOverlayWrapper((ColorOverlayEffect)state);
		case LayerEffect.InnerShadow:
			return CreateInnerShadowWrapper((InnerShadowEffect)state);
		case LayerEffect.DropShadow:
			return CreateDropShadowWrapper((DropShadowEffect)state);
		case LayerEffect.Stroke:
			return CreateStrokeWrapper((HatchFill)state);
		case LayerEffect.GradientOverlay:
			return CreateGradientOverlayWrapper((LayerStyleController)state);
		case LayerEffect.PatternOverlay:
			return CreatePatternOverlayWrapper((PatternOverlayEffect)state);
		case LayerEffect.OuterGlow:
		case LayerEffect.Satin:
		case LayerEffect.InnerGlow:
		default:
			LayerEffect unsupported = state.GetSettings();
			throw new NotSupportedException(ResourceStrings2.GetString(-923668298) + unsupported.ToString() + ResourceStrings2.GetString(-923662924));
		}
	}
}
