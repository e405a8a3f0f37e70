/*
 * Converts a PsdImage's animation data into a Timeline object and back. BuildTimeline reads the
 * image's animated-data section into frames and frame sets, then reads each layer's MlstResource
 * into LayerState objects, attaching each state to a frame by its frame id. ApplyTimelineToImage
 * goes the other way: it writes the frames, a single frame set and the per-layer states into the
 * image. It creates the section resource and the per-layer ShmdResource and MlstResource
 * containers only when the timeline has at least one frame. Existing descriptors and lists are
 * reused by index and trimmed to the frame count rather than replaced, and NormalizeFrameOffsets
 * and GetLayerIds are helpers over the same frame and layer arrays.
 */
using System;
using System.Collections.Generic;

[InternalMarker]
internal static partial class TimelineConverter
{
	/// <summary>
	/// Returns null for a null image. Both lookups below pass false, so building a timeline never
	/// adds resources to the image. An image without an animated-data section still goes through
	/// ReadLayerStates.
	/// </summary>
	internal static Aspose.PSD.FileFormats.Psd.Layers.Animation.Timeline BuildTimeline(Aspose.PSD.FileFormats.Psd.PsdImage psdImage)
	{
		if (psdImage == null)
		{
			return null;
		}

		Aspose.PSD.FileFormats.Psd.Layers.Animation.Timeline result = new Aspose.PSD.FileFormats.Psd.Layers.Animation.Timeline();
		// Hands the image to the timeline's amil overload before any data is read; the section and
		// layer-state reads below then fill this same instance.
		result.amil(psdImage);
		Aspose.PSD.FileFormats.Psd.Layers.LayerResources.AnimatedDataSectionStructure animatedDataSectionStructure = GetAnimatedDataSection(psdImage, false);
		ReadAnimatedData(result, animatedDataSectionStructure);

		Aspose.PSD.FileFormats.Psd.Layers.LayerResources.MlstResource[] mlstResources;
		// Produces one slot per layer, in psdImage.Layers order; a slot stays null for a layer
		// without an MlstResource.
		GetMlstResources(psdImage.Layers, out mlstResources, false);
		ReadLayerStates(result, mlstResources);

		return result;
	}

	/// <summary>
	/// Reads frames before frame sets, both from the same Items array of the section.
	/// </summary>
	private static void ReadAnimatedData(Aspose.PSD.FileFormats.Psd.Layers.Animation.Timeline timeline, Aspose.PSD.FileFormats.Psd.Layers.LayerResources.AnimatedDataSectionStructure animatedDataSectionStructure)
	{
		// Clearing happens before the null check, so the frame list is emptied even when the image
		// has no section and nothing is read.
		timeline.amil().Clear();

		if (animatedDataSectionStructure == null)
		{
			return;
		}

		ReadFrames(timeline, animatedDataSectionStructure.Items);
		ReadFrameSets(timeline, animatedDataSectionStructure.Items);
	}

	/// <summary>
	/// Each non-null MlstResource is flattened into a string-keyed dictionary and read on its own.
	/// The array position is not used here; the layer id comes from the resource's own data.
	/// </summary>
	private static void ReadLayerStates(Aspose.PSD.FileFormats.Psd.Layers.Animation.Timeline timeline, Aspose.PSD.FileFormats.Psd.Layers.LayerResources.MlstResource[] mlstResources)
	{
		for (int i = 0; i < mlstResources.Length; i++)
		{
			Aspose.PSD.FileFormats.Psd.Layers.LayerResources.MlstResource mlstResource = mlstResources[i];
			if (mlstResource != null)
			{
				Dictionary<string, Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure> items = Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure.amxu(mlstResource.Items, null, null);
				ReadLayerStates(timeline, items);
			}
		}
	}

	/// <summary>
	/// Reads one layer's list of states. The list's entry count decides how many states are read,
	/// and each state's values are found under keys with a per-index prefix. Missing Enabled, blend
	/// mode and opacity values fall back to the previous state, and the first state falls back to a
	/// default-constructed LayerState.
	/// </summary>
	private static void ReadLayerStates(Aspose.PSD.FileFormats.Psd.Layers.Animation.Timeline timeline, Dictionary<string, Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure> items)
	{
		Aspose.PSD.FileFormats.Psd.Layers.Animation.LayerState layerState = null;

		int layerId;
		// This is the same key under which WriteLayerStates stores LayerState.Id. A resource
		// without it gives -1, and every state read below carries that id.
		if (TryGetStructure<Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.IntegerStructure>(items, StringTable.DecodeString(2109605095), out Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.IntegerStructure pstruct))
		{
			layerId = pstruct.Value;
		}
		else
		{
			layerId = -1;
		}

		int stateCount;
		// Only the list's entry count is used; the states themselves are read through the prefixed
		// keys.
		if (TryGetStructure<Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.ListStructure>(items, StringTable.DecodeString(2109604882), out Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.ListStructure listStructure))
		{
			stateCount = listStructure.anhz().Count;
		}
		else
		{
			stateCount = 0;
		}

		// Seeds the fallback chain: state 0 inherits from this default state, and later states
		// inherit from their predecessor, because layerState is reassigned at the end of each
		// pass.
		layerState = new Aspose.PSD.FileFormats.Psd.Layers.Animation.LayerState
		{
			Id = 0
		};

		for (int index = 0; index < stateCount; index++)
		{
			// Builds the prefix from fixed text, the index in decimal, then more fixed text. For
			// example, index 2 puts "2" between the two fragments, and every key for that state
			// starts with this prefix.
			string text = StringTable.DecodeString(2109604889) + index + StringTable.DecodeString(2109604874);
			Aspose.PSD.FileFormats.Psd.Layers.Animation.LayerState newState = new Aspose.PSD.FileFormats.Psd.Layers.Animation.LayerState();
			newState.Id = layerId;
			Aspose.PSD.FileFormats.Psd.Layers.Animation.LayerState state = newState;
			state.Enabled = (TryGetStructure<Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.BooleanStructure>(items, text + StringTable.DecodeString(2109604915), out Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.BooleanStructure booleanStructure) ? booleanStructure.Value : layerState.Enabled);
			ReadStateEffects(items, text, state);
			// ReadTransform falls back to the new state's own values, not the previous state's, so
			// a missing offset stays at the LayerState default.
			ReadTransform(items, text, state);
			ReadBlendOptions(items, text, state, layerState);

			int frameIdValue;
			// A missing frame id becomes -1 and is still passed to timeline.avgg, so the state is
			// attached to whatever frame avgg returns for -1.
			if (TryGetStructure<Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.IntegerStructure>(items, text + StringTable.DecodeString(2109604926), out Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.IntegerStructure pstruct2))
			{
				frameIdValue = pstruct2.Value;
			}
			else
			{
				frameIdValue = -1;
			}
			int id = frameIdValue;
			Aspose.PSD.FileFormats.Psd.Layers.Animation.Frame frame = timeline.avgg(id);
			// Within a frame, states accumulate in the order layers' resources are read.
			// WriteLayerStates and NormalizeFrameOffsets index amhp by layer position, which lines
			// up when every layer has exactly one state per frame.
			frame.amhp().Add(state);
			layerState = state;
		}
	}

	/// <summary>
	/// When the effects descriptor is missing, null is passed to StateEffects.amid. Otherwise the
	/// descriptor's anhr() entries go through EffectDescriptorFactory.ReadStructures first. The key
	/// is appended to the prefix with no separator.
	/// </summary>
	private static void ReadStateEffects(Dictionary<string, Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure> layerResources, string prefix, Aspose.PSD.FileFormats.Psd.Layers.Animation.LayerState layerState)
	{
		LayerEffectsSettings effectsSettings = null;
		prefix += StringTable.DecodeString(2109604905);
		if (TryGetStructure<Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.DescriptorStructure>(layerResources, prefix, out Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.DescriptorStructure pstruct))
		{
			effectsSettings = EffectDescriptorFactory.ReadStructures(pstruct.anhr().ToArray());
		}
		layerState.StateEffects.amid(effectsSettings);
	}

	/// <summary>
	/// Each of the three values comes from its prefixed key when present, else from defaultState,
	/// which is the previous state in the chain or the seed state. Blend mode is passed through
	/// BlendModeDecoder.kgy.
	/// </summary>
	private static void ReadBlendOptions(Dictionary<string, Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure> layerResources, string prefix, Aspose.PSD.FileFormats.Psd.Layers.Animation.LayerState layerState, Aspose.PSD.FileFormats.Psd.Layers.Animation.LayerState defaultState)
	{
		layerState.BlendMode = (TryGetStructure<Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.EnumeratedDescriptorStructure>(layerResources, prefix + StringTable.DecodeString(2109604948), out Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.EnumeratedDescriptorStructure enumeratedDescriptorStructure) ? BlendModeDecoder.kgy(enumeratedDescriptorStructure) : defaultState.BlendMode);
		layerState.Opacity = (TryGetStructure<Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.UnitStructure>(layerResources, prefix + StringTable.DecodeString(2109604940), out Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.UnitStructure unitStructure) ? unitStructure.Value : defaultState.Opacity);
		layerState.FillOpacity = (TryGetStructure<Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.UnitStructure>(layerResources, prefix + StringTable.DecodeString(2109604964), out Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.UnitStructure unitStructure2) ? unitStructure2.Value : defaultState.FillOpacity);
	}

	/// <summary>
	/// X and Y are looked up separately, so a state with only one of them keeps the other
	/// coordinate from its current PositionOffset. For example, an X value of 10, no Y key and a
	/// current offset of (0,4) give (10,4).
	/// </summary>
	private static void ReadTransform(Dictionary<string, Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure> layerResources, string prefix, Aspose.PSD.FileFormats.Psd.Layers.Animation.LayerState layerState)
	{
		layerState.HorizontalFXRf = (TryGetStructure<Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.DoubleStructure>(layerResources, prefix + StringTable.DecodeString(2109610887), out Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.DoubleStructure doubleStructure) ? doubleStructure.Value : layerState.HorizontalFXRf);
		layerState.VerticalFXRf = (TryGetStructure<Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.DoubleStructure>(layerResources, prefix + StringTable.DecodeString(2109610935), out Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.DoubleStructure doubleStructure2) ? doubleStructure2.Value : layerState.VerticalFXRf);

		int xValue;
		if (!TryGetStructure<Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.IntegerStructure>(layerResources, prefix + StringTable.DecodeString(2109610919), out Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.IntegerStructure integerStructure))
		{
			Aspose.PSD.Point positionOffset = layerState.PositionOffset;
			xValue = positionOffset.X;
		}
		else
		{
			xValue = integerStructure.Value;
		}

		int x = xValue;
		int yValue;
		if (TryGetStructure<Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.IntegerStructure>(layerResources, prefix + StringTable.DecodeString(2109610967), out Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.IntegerStructure integerStructure2))
		{
			yValue = integerStructure2.Value;
		}
		else
		{
			Aspose.PSD.Point positionOffset2 = layerState.PositionOffset;
			yValue = positionOffset2.Y;
		}

		int y = yValue;
		layerState.PositionOffset = new Aspose.PSD.Point(x, y);
	}

	/// <summary>
	/// Both arguments must be non-null. hasFrames controls creation: with no frames, only an
	/// existing section and existing MlstResources are written; with frames, missing ones are
	/// created first. Frames and the frame set are written before the per-layer states.
	/// </summary>
	public static void ApplyTimelineToImage(Aspose.PSD.FileFormats.Psd.Layers.Animation.Timeline timeline, Aspose.PSD.FileFormats.Psd.PsdImage psdImage)
	{
		bool hasFrames = timeline.amil().Count > 0;
		Aspose.PSD.FileFormats.Psd.Layers.LayerResources.AnimatedDataSectionStructure animatedDataSectionStructure = GetAnimatedDataSection(psdImage, hasFrames);
		WriteAnimatedData(timeline, animatedDataSectionStructure);

		Aspose.PSD.FileFormats.Psd.Layers.LayerResources.MlstResource[] mlstResources;
		GetMlstResources(psdImage.Layers, out mlstResources, hasFrames);
		WriteLayerStates(timeline.amil(), mlstResources);
	}

	/// <summary>
	/// Only the frame at activeIndex has its states applied to the layers through layer.ammo, and
	/// every frame's offset for a layer becomes relative to the active frame's. Pattern settings
	/// without pattern data go to BlendingOptions.amna for every frame. Each frame's amhp list
	/// needs at least layers.Length entries in layer order. An activeIndex outside the frame range
	/// skips the offset step.
	/// </summary>
	internal static void NormalizeFrameOffsets(Aspose.PSD.FileFormats.Psd.Layers.Animation.Frame[] frames, int activeIndex, Aspose.PSD.FileFormats.Psd.Layers.Layer[] layers)
	{
		for (int i = 0; i < frames.Length; i++)
		{
			Aspose.PSD.FileFormats.Psd.Layers.Animation.Frame frame = frames[i];
			bool isActive = activeIndex == i;
			int j = 0;

			while (j < layers.Length)
			{
				Aspose.PSD.FileFormats.Psd.Layers.Layer layer = layers[j];
				Aspose.PSD.FileFormats.Psd.Layers.Animation.LayerState layerState = frame.amhp()[j];

				Aspose.PSD.FileFormats.Psd.Layers.FillSettings.PatternFillSettings[] patternSettings;
				// A state without effect settings contributes no pattern settings.
				if (layerState.StateEffects.amic() != null)
				{
					patternSettings = GetPatternFillSettings(layerState.StateEffects.amic().GetEffects());
				}
				else
				{
					patternSettings = new Aspose.PSD.FileFormats.Psd.Layers.FillSettings.PatternFillSettings[0];
				}

				foreach (Aspose.PSD.FileFormats.Psd.Layers.FillSettings.PatternFillSettings patternFillSettings in patternSettings)
				{
					if (patternFillSettings.PatternData == null)
					{
						layer.BlendingOptions.amna(patternFillSettings);
					}
				}

				if (isActive)
				{
					layer.ammo(layerState);
					// Captured before the loop below, so it keeps the active frame's original
					// offset even after that frame's own entry is rewritten. For example, an
					// active offset of (5,3) turns another frame's (8,1) into (3,-2) and the
					// active frame's into (0,0).
					Aspose.PSD.Point positionOffset = layerState.PositionOffset;

					// Covers all frames, including ones the outer loop has already passed, because
					// layer j is adjusted in every frame at once.
					int k = 0;
					while (k < frames.Length)
					{
						Aspose.PSD.Point positionOffset2 = frames[k].amhp()[j].PositionOffset;
						positionOffset2 = new Aspose.PSD.Point(positionOffset2.X - positionOffset.X, positionOffset2.Y - positionOffset.Y);
						frames[k].amhp()[j].PositionOffset = positionOffset2;
						k++;
					}
				}
				j++;
			}
		}
	}

	/// <summary>
	/// Does nothing when the section is null, which happens when the timeline has no frames and the
	/// image had no section. Items is copied into a list so entries can be added, and the list is
	/// stored back through ampe after frames and the frame set are written.
	/// </summary>
	private static void WriteAnimatedData(Aspose.PSD.FileFormats.Psd.Layers.Animation.Timeline timeline, Aspose.PSD.FileFormats.Psd.Layers.LayerResources.AnimatedDataSectionStructure animatedDataSectionStructure)
	{
		if (animatedDataSectionStructure == null)
		{
			return;
		}
		List<Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure> items = new List<Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure>(animatedDataSectionStructure.Items);

		Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure.amxu(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.IntegerStructure(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109605230)), timeline.AFSt), items);
		WriteFrames(timeline.amil(), items);
		WriteFrameSets(timeline, items);
		animatedDataSectionStructure.ampe(items.ToArray());
	}

	/// <summary>
	/// Reuses descriptors by index and trims the extras. With 5 existing descriptors and 3 frames,
	/// the list is cut to 3 and all three are rewritten; with 2 and 4, two are reused and two are
	/// created. Each frame gets its Id, its avge() value and its Delay.
	/// </summary>
	private static void WriteFrames(List<Aspose.PSD.FileFormats.Psd.Layers.Animation.Frame> frames, List<Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure> items)
	{
		Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.ListStructure listStructure = TimelineConverter.GetOrAddList(StringTable.DecodeString(2109605036), items);
		TimelineConverter.TrimList(listStructure, frames.Count);

		for (int i = 0; i < frames.Count; i++)
		{
			Aspose.PSD.FileFormats.Psd.Layers.Animation.Frame frame = frames[i];
			Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.DescriptorStructure descriptorStructure = TimelineConverter.GetOrAddDescriptor(i, listStructure);

			Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure.amxu(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.IntegerStructure(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109605083)), frame.Id), descriptorStructure.anhr());
			Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure.amxu(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.DoubleStructure(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109605062)), frame.avge()), descriptorStructure.anhr());
			Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure.amxu(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.IntegerStructure(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109605069)), frame.Delay), descriptorStructure.anhr());

			// CreateDisposalMethodDescriptor uses the same key, type and names that
			// ReadDisposalMethod checks, so DoNotDispose and Dispose map back to themselves.
			if (frame.DisposalMethod != Aspose.PSD.FileFormats.Psd.Layers.Animation.FrameDisposalMethod.Automatic)
			{
				Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure.amxu(TimelineConverter.CreateDisposalMethodDescriptor(frame.DisposalMethod), descriptorStructure.anhr());
			}
		}
	}

	/// <summary>
	/// Writes a single frame set, always into descriptor 0 of the frame-set list; any other
	/// descriptors in that list are left as they are. The set records FsID, ActiveFrameIndex, the
	/// ordered frame ids and the loop count.
	/// </summary>
	private static void WriteFrameSets(Aspose.PSD.FileFormats.Psd.Layers.Animation.Timeline timeline, List<Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure> items)
	{
		Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.ListStructure listStructure = TimelineConverter.GetOrAddList(StringTable.DecodeString(2109605013), items);
		Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.DescriptorStructure descriptorStructure = TimelineConverter.GetOrAddDescriptor(0, listStructure);

		Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure.amxu(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.IntegerStructure(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109604992)), timeline.FsID), descriptorStructure.anhr());
		Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure.amxu(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.IntegerStructure(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109605007)), timeline.ActiveFrameIndex), descriptorStructure.anhr());

		Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.ListStructure listStructure2 = TimelineConverter.GetOrAddList(StringTable.DecodeString(2109605025), descriptorStructure.anhr());
		// The id list is trimmed to the frame count and then filled position by position, so its
		// order follows the order of timeline.amil().
		TimelineConverter.TrimList(listStructure2, timeline.amil().Count);

		for (int i = 0; i < timeline.amil().Count; i++)
		{
			Aspose.PSD.FileFormats.Psd.Layers.Animation.Frame frame = timeline.amil()[i];
			Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.IntegerStructure integerStructure;
			if (i < listStructure2.Types.Length)
			{
				// An existing entry is reused through the Types array. If the entry at i is
				// another structure type, this cast throws InvalidCastException.
				integerStructure = (Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.IntegerStructure)listStructure2.Types[i];
			}
			else
			{
				integerStructure = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.IntegerStructure(Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID.amqu());
				listStructure2.anhz().Add(integerStructure);
			}
			integerStructure.Value = frame.Id;
		}

		Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure.amxu(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.IntegerStructure(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109605050)), (int)timeline.LoopesCount), descriptorStructure.anhr());
	}

	/// <summary>
	/// Walks the per-layer array from GetMlstResources and passes the array index on as the layer
	/// index, so each frame's amhp list must hold states in psdImage.Layers order.
	/// </summary>
	private static void WriteLayerStates(List<Aspose.PSD.FileFormats.Psd.Layers.Animation.Frame> frames, Aspose.PSD.FileFormats.Psd.Layers.LayerResources.MlstResource[] mlstResources)
	{
		for (int i = 0; i < mlstResources.Length; i++)
		{
			Aspose.PSD.FileFormats.Psd.Layers.LayerResources.MlstResource mlstResource = mlstResources[i];
			if (mlstResource != null)
			{
				TimelineConverter.WriteLayerStates(frames, mlstResource, i);
			}
		}
	}

	/// <summary>
	/// Descriptor i holds this layer's state in frame i. The list is trimmed to frames.Count, and
	/// the loop stops at the first frame with no state at layerIndex, so descriptors from there on
	/// keep their earlier contents. The last written state's Id is stored as the layer id; with no
	/// frames written, no id entry is added.
	/// </summary>
	private static void WriteLayerStates(List<Aspose.PSD.FileFormats.Psd.Layers.Animation.Frame> frames, Aspose.PSD.FileFormats.Psd.Layers.LayerResources.MlstResource mlstResource, int layerIndex)
	{
		List<Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure> items = new List<Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure>(mlstResource.Items);

		Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.ListStructure listStructure = TimelineConverter.GetOrAddList(StringTable.DecodeString(2109604882), items);
		TimelineConverter.TrimList(listStructure, frames.Count);

		Aspose.PSD.FileFormats.Psd.Layers.Animation.LayerState layerState = null;
		for (int i = 0; i < frames.Count; i++)
		{
			Aspose.PSD.FileFormats.Psd.Layers.Animation.Frame frame = frames[i];
			if (layerIndex >= frame.amhp().Count)
			{
				break;
			}

			layerState = frame.amhp()[layerIndex];

			Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.DescriptorStructure descriptorStructure = TimelineConverter.GetOrAddDescriptor(i, listStructure);
			// Uses the same key that ReadLayerStates appends to each state's prefix for Enabled.
			Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure.amxu(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.BooleanStructure(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109604915)), layerState.Enabled), descriptorStructure.anhr());

			TimelineConverter.WriteStateEffects(layerState, descriptorStructure);
			TimelineConverter.WriteBlendOptions(layerState, descriptorStructure);
			TimelineConverter.WriteTransform(layerState, descriptorStructure);

			// frame.Id is passed to amxu together with the nested list that GetOrAddList returns
			// for this descriptor.
			Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.ListStructure listStructure2 = TimelineConverter.GetOrAddList(StringTable.DecodeString(2109610951), descriptorStructure.anhr());

			Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure.amxu(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.IntegerStructure(Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID.amqu(), frame.Id), listStructure2.anhz());
		}

		if (layerState != null)
		{
			Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure.amxu(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.IntegerStructure(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109605095)), layerState.Id), items);
		}
		// Stored back only after the optional layer-id entry has been added to items.
		mlstResource.amxs(items.ToArray());
	}

	/// <summary>
	/// Compares the state's effects with a default-constructed LayerEffectsSettings: same effect
	/// count, same visibility, and an opacity difference below double.Epsilon, which for doubles
	/// means exactly equal. Only the count of effects is compared, not which effects they are. When
	/// all three match, only the effects key is passed to amxu; otherwise the settings are rebuilt
	/// and their structures are wrapped in a new descriptor under that key.
	/// </summary>
	private static void WriteStateEffects(Aspose.PSD.FileFormats.Psd.Layers.Animation.LayerState layerState, Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.DescriptorStructure parentDescriptor)
	{
		LayerEffectsSettings defaultSettings = new LayerEffectsSettings();
		if (layerState.StateEffects.Effects.Length == defaultSettings.GetEffects().Count && Math.Abs(layerState.StateEffects.avgf() - defaultSettings.GetOpacity()) < double.Epsilon && layerState.StateEffects.IsVisible == defaultSettings.IsEnabled())
		{
			Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure.amxu(StringTable.DecodeString(2109604905), parentDescriptor.anhr());
		}
		else
		{
			layerState.StateEffects.amic().Rebuild();
			Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.DescriptorStructure pstruct = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.DescriptorStructure(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109604905)), new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109610994)), StringTable.DecodeString(2109579731), layerState.StateEffects.amic().GetStructures().ToArray());

			Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure.amxu(pstruct, parentDescriptor.anhr());
		}
	}

	/// <summary>
	/// Builds a fresh nested descriptor on each call, holding the blend mode name from
	/// BlendModeConverter.BlendModeName and both opacities as percent units. It then hands the
	/// descriptor to amxu with the parent's entries.
	/// </summary>
	private static void WriteBlendOptions(Aspose.PSD.FileFormats.Psd.Layers.Animation.LayerState layerState, Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.DescriptorStructure parentDescriptor)
	{
		Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.DescriptorStructure descriptorStructure = TimelineConverter.CreateDescriptor(StringTable.DecodeString(2109611001));
		Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure.amxu(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.EnumeratedDescriptorStructure(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109610988)), new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109610779)), new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(BlendModeConverter.BlendModeName(layerState.BlendMode))), descriptorStructure.anhr());
		Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure.amxu(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.UnitStructure(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109610758)), layerState.Opacity, Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.UnitTypes.Percent), descriptorStructure.anhr());
		Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure.amxu(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.UnitStructure(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109610765)), layerState.FillOpacity, Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.UnitTypes.Percent), descriptorStructure.anhr());

		Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure.amxu(descriptorStructure, parentDescriptor.anhr());
	}

	/// <summary>
	/// Writes two nested descriptors: one holds HorizontalFXRf and VerticalFXRf as doubles, the
	/// other holds PositionOffset X and Y as integers. Both use the same pair of key strings for
	/// their two members.
	/// </summary>
	private static void WriteTransform(Aspose.PSD.FileFormats.Psd.Layers.Animation.LayerState layerState, Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.DescriptorStructure parentDescriptor)
	{
		Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.DescriptorStructure descriptorStructure = TimelineConverter.CreateDescriptor(StringTable.DecodeString(2109610787));
		Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure.amxu(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.DoubleStructure(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109617989)), layerState.HorizontalFXRf), descriptorStructure.anhr());
		Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure.amxu(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.DoubleStructure(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109610798)), layerState.VerticalFXRf), descriptorStructure.anhr());
		Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure.amxu(descriptorStructure, parentDescriptor.anhr());

		Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.DescriptorStructure descriptorStructure2 = TimelineConverter.CreateDescriptor(StringTable.DecodeString(2109610837));
		Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure.amxu(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.IntegerStructure(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109617989)), layerState.PositionOffset.X), descriptorStructure2.anhr());
		Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure.amxu(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.IntegerStructure(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109610798)), layerState.PositionOffset.Y), descriptorStructure2.anhr());
		Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure.amxu(descriptorStructure2, parentDescriptor.anhr());
	}

	/// <summary>
	/// Collects pattern fill settings from two effect types. Each PatternOverlayEffect2 contributes
	/// its settings, and a StrokeEffect contributes only when its fill settings are
	/// PatternFillSettings. Other effects are ignored, and no matches give an empty array.
	/// </summary>
	private static Aspose.PSD.FileFormats.Psd.Layers.FillSettings.PatternFillSettings[] GetPatternFillSettings(List<ILayerPainter> effects)
	{
		List<Aspose.PSD.FileFormats.Psd.Layers.FillSettings.PatternFillSettings> list = new List<Aspose.PSD.FileFormats.Psd.Layers.FillSettings.PatternFillSettings>();
		foreach (ILayerPainter effect in effects)
		{
			PatternOverlayEffect2 patternOverlay = effect as PatternOverlayEffect2;
			if (patternOverlay != null)
			{
				list.Add(patternOverlay.GetPatternSettings());
			}
			else
			{
				StrokeEffect strokeEffect = effect as StrokeEffect;
				if (strokeEffect != null && strokeEffect.GetFillSettings() is Aspose.PSD.FileFormats.Psd.Layers.FillSettings.PatternFillSettings)
				{
					list.Add(strokeEffect.GetFillSettings() as Aspose.PSD.FileFormats.Psd.Layers.FillSettings.PatternFillSettings);
				}
			}
		}
		return list.ToArray();
	}

	/// <summary>
	/// Returns the structure of the first AnimatedDataSectionResource found among the image
	/// resources. With addIfNotExists, a missing resource is appended with ID 4000, replacing
	/// ImageResources with the extended array, and a missing structure is attached through anrz.
	/// Without the flag, the result may be null and the image is unchanged.
	/// </summary>
	private static Aspose.PSD.FileFormats.Psd.Layers.LayerResources.AnimatedDataSectionStructure GetAnimatedDataSection(Aspose.PSD.FileFormats.Psd.PsdImage psdImage, bool addIfNotExists)
	{
		Aspose.PSD.FileFormats.Psd.Resources.AnimatedDataSectionResource animatedDataSectionResource = null;
		Aspose.PSD.FileFormats.Psd.Layers.LayerResources.AnimatedDataSectionStructure animatedDataSectionStructure = null;

		List<Aspose.PSD.FileFormats.Psd.ResourceBlock> list = new List<Aspose.PSD.FileFormats.Psd.ResourceBlock>(psdImage.ImageResources);
		foreach (Aspose.PSD.FileFormats.Psd.ResourceBlock resourceBlock in list)
		{
			// Reassigned on every pass, so after a loop without a match this variable is null,
			// which the creation branch below relies on.
			animatedDataSectionResource = (resourceBlock as Aspose.PSD.FileFormats.Psd.Resources.AnimatedDataSectionResource);
			if (animatedDataSectionResource != null)
			{
				animatedDataSectionStructure = animatedDataSectionResource.AnimatedDataSection;
				break;
			}
		}

		if (addIfNotExists && (animatedDataSectionResource == null || animatedDataSectionStructure == null))
		{
			if (animatedDataSectionResource == null)
			{
				animatedDataSectionResource = new Aspose.PSD.FileFormats.Psd.Resources.AnimatedDataSectionResource();
				animatedDataSectionResource.ID = 4000;
				list.Add(animatedDataSectionResource);
				psdImage.ImageResources = list.ToArray();
			}
			if (animatedDataSectionStructure == null)
			{
				animatedDataSectionStructure = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.AnimatedDataSectionStructure();
				animatedDataSectionResource.anrz(animatedDataSectionStructure);
			}
		}

		return animatedDataSectionStructure;
	}

	/// <summary>
	/// Fills one slot per layer with the first MlstResource among that layer's ShmdResource
	/// sub-resources. With addIfNotExists, the first pass creates missing ShmdResources, and the
	/// second pass gives every layer still without an MlstResource a new one. Without the flag, the
	/// layers are not modified and empty slots stay null.
	/// </summary>
	private static void GetMlstResources(Aspose.PSD.FileFormats.Psd.Layers.Layer[] layers, out Aspose.PSD.FileFormats.Psd.Layers.LayerResources.MlstResource[] mlstResources, bool addIfNotExists)
	{
		mlstResources = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.MlstResource[layers.Length];
		Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ShmdResource[] shmdResources = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ShmdResource[layers.Length];

		for (int i = 0; i < layers.Length; i++)
		{
			Aspose.PSD.FileFormats.Psd.Layers.Layer layer = layers[i];
			// Fetched by a numeric key; a resource of any other type under that key counts as
			// missing.
			Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ShmdResource shmdResource = layer.ammo(1936223588) as Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ShmdResource;
			if (addIfNotExists && shmdResource == null)
			{
				shmdResource = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ShmdResource();
				layer.ammn.oyr(shmdResource);
			}
			shmdResources[i] = shmdResource;
			if (shmdResource != null && shmdResource.SubResources != null && shmdResource.SubResources.Length > 0)
			{
				foreach (Aspose.PSD.FileFormats.Psd.Layers.LayerResource layerResource in shmdResource.SubResources)
				{
					Aspose.PSD.FileFormats.Psd.Layers.LayerResources.MlstResource mlstResource = layerResource as Aspose.PSD.FileFormats.Psd.Layers.LayerResources.MlstResource;
					if (mlstResource != null)
					{
						mlstResources[i] = mlstResource;
						break;
					}
				}
			}
		}

		if (addIfNotExists)
		{
			for (int j = 0; j < layers.Length; j++)
			{
				if (mlstResources[j] == null)
				{
					// Never null here, because when addIfNotExists is set the first pass created a
					// ShmdResource for every layer that lacked one.
					Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ShmdResource shmdResource2 = shmdResources[j];

					// The sub-resources are copied, extended and written back through anbq as a
					// new array, so earlier entries keep their positions and the new MlstResource
					// is last.
					List<Aspose.PSD.FileFormats.Psd.Layers.LayerResource> list = new List<Aspose.PSD.FileFormats.Psd.Layers.LayerResource>(shmdResource2.SubResources);
					Aspose.PSD.FileFormats.Psd.Layers.LayerResources.MlstResource mlstResource2 = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.MlstResource();
					mlstResources[j] = mlstResource2;
					list.Add(mlstResource2);
					shmdResource2.anbq(list.ToArray());
				}
			}
		}
	}

	/// <summary>
	/// Returns each layer's LyidResource value in layer order. Every layer must return an
	/// LyidResource for the numeric key. Another type makes the cast throw InvalidCastException,
	/// and a null result throws at .Value.
	/// </summary>
	internal static int[] GetLayerIds(Aspose.PSD.FileFormats.Psd.Layers.Layer[] layers)
	{
		int[] ids = new int[layers.Length];
		for (int i = 0; i < layers.Length; i++)
		{
			ids[i] = ((Aspose.PSD.FileFormats.Psd.Layers.LayerResources.LyidResource)layers[i].ammo(1819896164)).Value;
		}
		return ids;
	}

	/// <summary>
	/// Creates a descriptor with no entries. A null or empty class name falls back to
	/// ClassID.amqu(), which GetOrAddDescriptor gets by passing null. The name is read by
	/// PsdStringIO.ReadUnicodeStringAtStart from a fixed six-byte buffer, and the key name is the
	/// same one WriteStateEffects uses.
	/// </summary>
	private static Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.DescriptorStructure CreateDescriptor(string customClassName)
	{
		Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID className = string.IsNullOrEmpty(customClassName) ? Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID.amqu() : new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(customClassName);

		Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID className2 = className;
		Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID keyName = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109610994));
		byte[] nameData = new byte[6];
		nameData[3] = 1;
		Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.DescriptorStructure descriptorStructure = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.DescriptorStructure(className2, keyName, PsdStringIO.ReadUnicodeStringAtStart(nameData), new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure[0]);
		return descriptorStructure;
	}

	/// <summary>
	/// Returns the entry at index when it exists; otherwise it appends a new descriptor with no
	/// entries. Callers walk indices upward from 0, so a missing index equals the current count and
	/// the new entry lands there; for example, with 2 entries, index 2 appends the third. An
	/// existing entry of another structure type makes the cast throw.
	/// </summary>
	private static Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.DescriptorStructure GetOrAddDescriptor(int index, Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.ListStructure itemsList)
	{
		Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.DescriptorStructure result;
		if (index < itemsList.anhz().Count)
		{
			result = (Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.DescriptorStructure)itemsList.anhz()[index];
		}
		else
		{
			result = TimelineConverter.CreateDescriptor(null);
			itemsList.anhz().Add(result);
		}
		return result;
	}

	/// <summary>
	/// Returns true whenever the key exists, even when the stored structure is not a TResult;
	/// pstruct is then null. So true means the key is present, not that the type matched. An absent
	/// key returns false with pstruct set to null.
	/// </summary>
	[InternalMarker]
	private static bool TryGetStructure<TResult>(Dictionary<string, Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure> layerResources, string resourceKey, out TResult pstruct)
		where TResult : Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure
	{
		if (layerResources.TryGetValue(resourceKey, out Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure osStrusture))
		{
			pstruct = (osStrusture as TResult);
			return true;
		}
		else
			pstruct = default(TResult);
		return false;
	}

	/// <summary>
	/// The key and type names checked here are the ones CreateDisposalMethodDescriptor writes. An
	/// empty enum name gives Automatic, and the two known names give DoNotDispose and Dispose. A
	/// null descriptor, another key or type, or an unknown name gives -1 cast to the enum.
	/// </summary>
	private static Aspose.PSD.FileFormats.Psd.Layers.Animation.FrameDisposalMethod ReadDisposalMethod(Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.EnumeratedDescriptorStructure enumDescriptor)
	{
		string enumName = null;
		if (enumDescriptor != null && enumDescriptor.KeyName.ClassName == StringTable.DecodeString(2109605112) && enumDescriptor.TypeID.ClassName == StringTable.DecodeString(2109610816))
		{
			enumName = enumDescriptor.EnumName.ClassName;
		}

		if (enumName != null)
		{
			if (enumName == string.Empty)
			{
				return Aspose.PSD.FileFormats.Psd.Layers.Animation.FrameDisposalMethod.Automatic;
			}
			if (enumName == StringTable.DecodeString(2109586530))
			{
				return Aspose.PSD.FileFormats.Psd.Layers.Animation.FrameDisposalMethod.DoNotDispose;
			}
			if (enumName == StringTable.DecodeString(2109610831))
			{
				return Aspose.PSD.FileFormats.Psd.Layers.Animation.FrameDisposalMethod.Dispose;
			}
		}
		return (Aspose.PSD.FileFormats.Psd.Layers.Animation.FrameDisposalMethod)(-1);
	}

	/// <summary>
	/// Only DoNotDispose and Dispose produce a descriptor. Every other value, Automatic included,
	/// returns null, and WriteFrames calls this only for methods other than Automatic.
	/// </summary>
	private static Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.EnumeratedDescriptorStructure CreateDisposalMethodDescriptor(Aspose.PSD.FileFormats.Psd.Layers.Animation.FrameDisposalMethod method)
	{
		string text = null;
		switch (method)
		{
			case Aspose.PSD.FileFormats.Psd.Layers.Animation.FrameDisposalMethod.DoNotDispose:
				text = StringTable.DecodeString(2109586530);
				break;
			case Aspose.PSD.FileFormats.Psd.Layers.Animation.FrameDisposalMethod.Dispose:
				text = StringTable.DecodeString(2109610831);
				break;
		}
		if (string.IsNullOrEmpty(text))
		{
			return null;
		}

		Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.EnumeratedDescriptorStructure result = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.EnumeratedDescriptorStructure(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109605112)), new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109610816)), new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(text));
		return result;
	}

	/// <summary>
	/// Removes entries from the end until at most count remain, and never grows the list; growing
	/// happens through GetOrAddDescriptor. For example, 5 entries and a count of 3 remove index 4,
	/// then index 3.
	/// </summary>
	private static void TrimList(Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.ListStructure listItem, int count)
	{
		while (listItem.anhz().Count > count)
		{
			listItem.anhz().RemoveAt(listItem.anhz().Count - 1);
		}
	}
}
