/*
 * Lists the property descriptors this collection exposes. There are six raw tags with numeric ids,
 * all Long and updatable, each interpreted through its own label source. These are followed by six
 * named descriptors that use the same label source types in the same order. The iterator rebuilds
 * every descriptor and label object each time the collection is enumerated.
 */
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Raw;

internal sealed class PropertyCatalog : TagCollectionBase
{
	public override global::System.Collections.Generic.IEnumerator<global::GalnoRas.Metadata.Common.PropertyDescriptor> GetEnumerator()
	{
		// Numeric ids are not contiguous: 1 to 5 and then 10. Consumers that need a tag must match
		// on the id, not on its position in this list.
		yield return CreateInterpretedTag(1, RawTagType.Long, PropertyAccessLevels.Update, new OnOffLabels2());
		yield return CreateInterpretedTag(2, RawTagType.Long, PropertyAccessLevels.Update, new SecurityLevelNames());
		yield return CreateInterpretedTag(3, RawTagType.Long, PropertyAccessLevels.Update, new OnOffState());
		yield return CreateInterpretedTag(4, RawTagType.Long, PropertyAccessLevels.Update, new TriStateLabelSource());
		yield return CreateInterpretedTag(5, RawTagType.Long, PropertyAccessLevels.Update, new ProtectionLevelNames());
		yield return CreateInterpretedTag(10, RawTagType.Long, PropertyAccessLevels.Update, new LevelLabels());

		// The named entries pair with the tags above only by position. The Nth name uses the same
		// label source type as the Nth tag, so add or reorder entries in both lists together.
		yield return new PropertyDescriptor("PeripheralIlluminationCorr", MetadataPropertyType.Long, PropertyAccessLevels.Update, new OnOffLabels2());
		yield return new PropertyDescriptor("AutoLightingOptimizer", MetadataPropertyType.Long, PropertyAccessLevels.Update, new SecurityLevelNames());
		yield return new PropertyDescriptor("HighlightTonePriority", MetadataPropertyType.Long, PropertyAccessLevels.Update, new OnOffState());
		yield return new PropertyDescriptor("LongExposureNoiseReduction", MetadataPropertyType.Long, PropertyAccessLevels.Update, new TriStateLabelSource());
		yield return new PropertyDescriptor("HighISONoiseReduction", MetadataPropertyType.Long, PropertyAccessLevels.Update, new ProtectionLevelNames());
		yield return new PropertyDescriptor("DigitalLensOptimizer", MetadataPropertyType.Long, PropertyAccessLevels.Update, new LevelLabels());
	}
}
