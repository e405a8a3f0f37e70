/*
 * Publishes a fixed catalog of camera custom-function properties as one lazily produced sequence
 * of PropertyDescriptor objects. The sequence has two halves of 96 entries each. The first half
 * keys each property by a numeric tag id, built through the inherited CreateInterpretedTag helper
 * with a Short raw value. The second half repeats the same properties keyed by a text name, with
 * Integer values. Position k in the first half and position k+96 in the second half always
 * construct the same interpreter type, so an id and its name decode values through identical label
 * tables, while every entry still gets its own freshly created interpreter.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Raw;
using GalnoRas.Metadata.Tagging;

/// <summary>
/// The class adds no fields or constructors. Its whole contribution to TagCollectionBase is the
/// override below, so the collection's content is exactly what that iterator yields, rebuilt on
/// every enumeration.
/// </summary>
internal sealed class CameraPropertyCatalog : TagCollectionBase
{
	/// <summary>
	/// This is a C# iterator, so nothing is allocated until a caller starts moving through it. Each
	/// foreach runs the body from the top again and produces new descriptor and interpreter objects
	/// rather than reusing ones from an earlier pass. A caller that stops early, for example after
	/// finding a first match, constructs only the entries up to that point. Order is yield order,
	/// so every numeric-id entry is seen before any named entry.
	/// </summary>
	public override IEnumerator<PropertyDescriptor> GetEnumerator()
	{
		// Numeric ids fall into groups by their high byte, and the low byte counts the item within
		// a group. Here 257 is 0x0101 and the run ends at 276, which is 0x0114, so this first
		// group holds 20 consecutive ids with no gaps. Every entry of this half passes Short,
		// Update and an empty PropertyTag array. Array.Empty returns one cached empty instance, so
		// that argument costs no allocation per entry.
		yield return CreateInterpretedTag(257u, RawTagType.Short, PropertyAccessLevels.Update, new StopLabelTable(), Array.Empty<PropertyTag>());
		// The interpreter created here is a different object from the one given to the named
		// ISOSpeedIncrements entry further down, even though both come from the same type, so an
		// id entry and its named partner never share an interpreter instance.
		yield return CreateInterpretedTag(258u, RawTagType.Short, PropertyAccessLevels.Update, new ISOSpeedIncrementsInterpreter(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(259u, RawTagType.Short, PropertyAccessLevels.Update, new ToggleOption(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(260u, RawTagType.Short, PropertyAccessLevels.Update, new OnOffLabels5(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(261u, RawTagType.Short, PropertyAccessLevels.Update, new SignLabelTable(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(262u, RawTagType.Short, PropertyAccessLevels.Update, new AEBShotCountInterpreter(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(263u, RawTagType.Short, PropertyAccessLevels.Update, new AfPointNames(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(264u, RawTagType.Short, PropertyAccessLevels.Update, new ExposureModeLabels(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(265u, RawTagType.Short, PropertyAccessLevels.Update, new UsableShootingModesInterpreter(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(266u, RawTagType.Short, PropertyAccessLevels.Update, new UsableMeteringModesInterpreter(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(267u, RawTagType.Short, PropertyAccessLevels.Update, new MeteringModeDescriptors(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(268u, RawTagType.Short, PropertyAccessLevels.Update, new StateNameMap(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(269u, RawTagType.Short, PropertyAccessLevels.Update, new ToggleStateSet(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(270u, RawTagType.Short, PropertyAccessLevels.Update, new EnableStateLabels3(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(271u, RawTagType.Short, PropertyAccessLevels.Update, new ShutterSpeedTable(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(272u, RawTagType.Short, PropertyAccessLevels.Update, new EnableStateLookup(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(273u, RawTagType.Short, PropertyAccessLevels.Update, new EnableStateLabels(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(274u, RawTagType.Short, PropertyAccessLevels.Update, new ExposureModeLabels2(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(275u, RawTagType.Short, PropertyAccessLevels.Update, new SwitchStateNames2(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(276u, RawTagType.Short, PropertyAccessLevels.Update, new MeteringModeInterpreter(), Array.Empty<PropertyTag>());
		// The next group starts at 513, which is 0x0201, and runs to 516 (0x0204), giving four
		// ids. Going from 276 to 513 raises the high byte from 1 to 2 and resets the low byte to
		// 1.
		yield return CreateInterpretedTag(513u, RawTagType.Short, PropertyAccessLevels.Update, new StateLabels(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(514u, RawTagType.Short, PropertyAccessLevels.Update, new DescriptionLookup(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(515u, RawTagType.Short, PropertyAccessLevels.Update, new ToggleState(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(516u, RawTagType.Short, PropertyAccessLevels.Update, new SecurityLevelDescriptions(), Array.Empty<PropertyTag>());
		// 772 is 0x0304, so this three-entry group's low byte begins at 4 rather than 1. Ids are
		// listed exactly as numbered, and nothing here requires a group to start at 1. The group
		// ends at 774, which is 0x0306.
		yield return CreateInterpretedTag(772u, RawTagType.Short, PropertyAccessLevels.Update, new RatingLabels(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(773u, RawTagType.Short, PropertyAccessLevels.Update, new FlashSyncModes(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(774u, RawTagType.Short, PropertyAccessLevels.Update, new FiringStatusNames(), Array.Empty<PropertyTag>());
		// 1031 is 0x0407, and the group continues to 1035 (0x040B), giving five ids whose low byte
		// starts at 7.
		yield return CreateInterpretedTag(1031u, RawTagType.Short, PropertyAccessLevels.Update, new ViewInfoDuringExposureInterpreter(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(1032u, RawTagType.Short, PropertyAccessLevels.Update, new OnOffValues(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(1033u, RawTagType.Short, PropertyAccessLevels.Update, new CameraSettingDisplayNames(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(1034u, RawTagType.Short, PropertyAccessLevels.Update, new CustomFunctionInterpreter(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(1035u, RawTagType.Short, PropertyAccessLevels.Update, new MaskModeNames(), Array.Empty<PropertyTag>());
		// The largest group begins at 1281, which is 0x0501. Its ids rise by one through 1295
		// (0x050F). Then 1309 (0x051D) is listed before 1297, and 1296 and 1304 have no entry. The
		// named half repeats this exact order, so pairing by position still holds across the
		// group's 28 entries.
		yield return CreateInterpretedTag(1281u, RawTagType.Short, PropertyAccessLevels.Update, new USMLensElectronicMFInterpreter(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(1282u, RawTagType.Short, PropertyAccessLevels.Update, new SpeedLabels(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(1283u, RawTagType.Short, PropertyAccessLevels.Update, new ModeLabelProvider(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(1284u, RawTagType.Short, PropertyAccessLevels.Update, new FocusPriorityOptions(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(1285u, RawTagType.Short, PropertyAccessLevels.Update, new FocusSearchLabels(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(1286u, RawTagType.Short, PropertyAccessLevels.Update, new FocusModeDescriptions(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(1287u, RawTagType.Short, PropertyAccessLevels.Update, new LensAdjustmentModes(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(1288u, RawTagType.Short, PropertyAccessLevels.Update, new AutoFocusAreaNames(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(1289u, RawTagType.Short, PropertyAccessLevels.Update, new SelectableAFPointInterpreter(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(1290u, RawTagType.Short, PropertyAccessLevels.Update, new SwitchToRegisteredAFPointInterpreter(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(1291u, RawTagType.Short, PropertyAccessLevels.Update, new ControlStateNames(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(1292u, RawTagType.Short, PropertyAccessLevels.Update, new FocusModeDescriptions2(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(1293u, RawTagType.Short, PropertyAccessLevels.Update, new BrightnessLevels(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(1294u, RawTagType.Short, PropertyAccessLevels.Update, new EmitStatusLookup(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(1295u, RawTagType.Short, PropertyAccessLevels.Update, new AfButtonDescriptions(), Array.Empty<PropertyTag>());
		// This entry is at position 48 of the first half, between 1295 and 1297 and out of
		// ascending id order. Its named counterpart VFDisplayIllumination is also at position 48
		// of the named half and uses the same ToggleStateNames4 type. Moving this line to sort the
		// ids, without moving the named line too, would break the positional pairing.
		yield return CreateInterpretedTag(1309u, RawTagType.Short, PropertyAccessLevels.Update, new ToggleStateNames4(), Array.Empty<PropertyTag>());
		// The group resumes at 1297 (0x0511) and, apart from the absent 1304, goes up by one to
		// 1310 (0x051E).
		yield return CreateInterpretedTag(1297u, RawTagType.Short, PropertyAccessLevels.Update, new ModeLabels4(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(1298u, RawTagType.Short, PropertyAccessLevels.Update, new AutofocusModes(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(1299u, RawTagType.Short, PropertyAccessLevels.Update, new AfMode(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(1300u, RawTagType.Short, PropertyAccessLevels.Update, new EnableDisableLabels(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(1301u, RawTagType.Short, PropertyAccessLevels.Update, new FocusDisplayAIServoAndMFInterpreter(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(1302u, RawTagType.Short, PropertyAccessLevels.Update, new AutoFocusModeNames2(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(1303u, RawTagType.Short, PropertyAccessLevels.Update, new AutoFocusModes2(), Array.Empty<PropertyTag>());
		// 1303 is followed directly by 1305, so 0x0518 has no property in this catalog, and a
		// lookup of that id finds no descriptor here.
		yield return CreateInterpretedTag(1305u, RawTagType.Short, PropertyAccessLevels.Update, new PriorityNameTable(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(1306u, RawTagType.Short, PropertyAccessLevels.Update, new FocusPriorityNames(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(1307u, RawTagType.Short, PropertyAccessLevels.Update, new DialButtonLabels(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(1308u, RawTagType.Short, PropertyAccessLevels.Update, new AutoFocusModeTexts(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(1310u, RawTagType.Short, PropertyAccessLevels.Update, new AutoFocusPointLabels(), Array.Empty<PropertyTag>());
		// 1551 is 0x060F, the start of a four-entry group that ends at 1554 (0x0612), with a low
		// byte starting at 15.
		yield return CreateInterpretedTag(1551u, RawTagType.Short, PropertyAccessLevels.Update, new ToggleMode(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(1552u, RawTagType.Short, PropertyAccessLevels.Update, new EnableStateLabels4(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(1553u, RawTagType.Short, PropertyAccessLevels.Update, new ToggleStateNames2(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(1554u, RawTagType.Short, PropertyAccessLevels.Update, new ToggleOptions(), Array.Empty<PropertyTag>());
		// 1793 is 0x0701, and the group runs to 1813 (0x0715). 1803 is followed by 1805, so 0x070C
		// has no entry, which leaves 20 ids in this group rather than 21.
		yield return CreateInterpretedTag(1793u, RawTagType.Short, PropertyAccessLevels.Update, new ExposureLockLabels(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(1794u, RawTagType.Short, PropertyAccessLevels.Update, new EnableStateMap(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(1795u, RawTagType.Short, PropertyAccessLevels.Update, new ModeLabels(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(1796u, RawTagType.Short, PropertyAccessLevels.Update, new CanonButtonFunctionTable(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(1797u, RawTagType.Short, PropertyAccessLevels.Update, new PairedAreas(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(1798u, RawTagType.Short, PropertyAccessLevels.Update, new ReadingOrderTable(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(1799u, RawTagType.Short, PropertyAccessLevels.Update, new ToggleStateNames3(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(1800u, RawTagType.Short, PropertyAccessLevels.Update, new ButtonModeCatalog(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(1801u, RawTagType.Short, PropertyAccessLevels.Update, new MemoOptionLabels(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(1802u, RawTagType.Short, PropertyAccessLevels.Update, new ControlModeLabels(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(1803u, RawTagType.Short, PropertyAccessLevels.Update, new CameraSettingNames(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(1805u, RawTagType.Short, PropertyAccessLevels.Update, new StartModeLabels(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(1806u, RawTagType.Short, PropertyAccessLevels.Update, new ExposureOptionLabels(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(1807u, RawTagType.Short, PropertyAccessLevels.Update, new DialModeOption(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(1808u, RawTagType.Short, PropertyAccessLevels.Update, new TrashButtonFunctionInterpreter(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(1809u, RawTagType.Short, PropertyAccessLevels.Update, new EnableStateLabels6(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(1810u, RawTagType.Short, PropertyAccessLevels.Update, new DirectionLabels3(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(1811u, RawTagType.Short, PropertyAccessLevels.Update, new DirectionLabels4(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(1812u, RawTagType.Short, PropertyAccessLevels.Update, new RotationModeNames(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(1813u, RawTagType.Short, PropertyAccessLevels.Update, new ZoomModeLookup(), Array.Empty<PropertyTag>());
		// The last group starts at 2059 (0x080B) and runs without gaps to 2070 (0x0816), giving
		// twelve ids. Added across all eight groups, the counts 20, 4, 3, 5, 28, 4, 20 and 12 make
		// the 96 id entries.
		yield return CreateInterpretedTag(2059u, RawTagType.Short, PropertyAccessLevels.Update, new CanonCameraModelMap(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(2060u, RawTagType.Short, PropertyAccessLevels.Update, new TimerLengthInterpreter(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(2061u, RawTagType.Short, PropertyAccessLevels.Update, new EnableStateLabels2(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(2062u, RawTagType.Short, PropertyAccessLevels.Update, new AddAspectRatioInfoInterpreter(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(2063u, RawTagType.Short, PropertyAccessLevels.Update, new AddOriginalDecisionDataInterpreter(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(2064u, RawTagType.Short, PropertyAccessLevels.Update, new AutoAdjustOptions(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(2065u, RawTagType.Short, PropertyAccessLevels.Update, new PowerStateLabels(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(2066u, RawTagType.Short, PropertyAccessLevels.Update, new SampleRateSetting(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(2067u, RawTagType.Short, PropertyAccessLevels.Update, new SelectionActionNames(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(2068u, RawTagType.Short, PropertyAccessLevels.Update, new RetractLensOnPowerOffInterpreter(), Array.Empty<PropertyTag>());
		yield return CreateInterpretedTag(2069u, RawTagType.Short, PropertyAccessLevels.Update, new SwitchStateNames(), Array.Empty<PropertyTag>());
		// This is the final numeric-id entry, and the sequence moves straight on to the named
		// half. A new property appended here needs its named partner appended at the end of the
		// named half, so that index k stays paired with index k+96.
		yield return CreateInterpretedTag(2070u, RawTagType.Short, PropertyAccessLevels.Update, new AudioCompressionInterpreter(), Array.Empty<PropertyTag>());
		// The named half begins here. Its 96 entries follow the same order as the id half, so
		// ExposureLevelIncrements pairs with id 257 and both build a StopLabelTable. These entries
		// call the PropertyDescriptor constructor directly, with the value type Integer rather
		// than the raw Short, and pass no PropertyTag array.
		yield return new PropertyDescriptor("ExposureLevelIncrements", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new StopLabelTable());
		yield return new PropertyDescriptor("ISOSpeedIncrements", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new ISOSpeedIncrementsInterpreter());
		yield return new PropertyDescriptor("ISOSpeedRange", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new ToggleOption());
		yield return new PropertyDescriptor("AEBAutoCancel", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new OnOffLabels5());
		yield return new PropertyDescriptor("AEBSequence", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new SignLabelTable());
		yield return new PropertyDescriptor("AEBShotCount", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new AEBShotCountInterpreter());
		yield return new PropertyDescriptor("SpotMeterLinkToAFPoint", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new AfPointNames());
		yield return new PropertyDescriptor("SafetyShift", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new ExposureModeLabels());
		yield return new PropertyDescriptor("UsableShootingModes", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new UsableShootingModesInterpreter());
		yield return new PropertyDescriptor("UsableMeteringModes", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new UsableMeteringModesInterpreter());
		yield return new PropertyDescriptor("ExposureModeInManual", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new MeteringModeDescriptors());
		yield return new PropertyDescriptor("ShutterSpeedRange", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new StateNameMap());
		yield return new PropertyDescriptor("ApertureRange", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new ToggleStateSet());
		yield return new PropertyDescriptor("ApplyShootingMeteringMode", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new EnableStateLabels3());
		yield return new PropertyDescriptor("FlashSyncSpeedAv", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new ShutterSpeedTable());
		yield return new PropertyDescriptor("AEMicroadjustment", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new EnableStateLookup());
		yield return new PropertyDescriptor("FEMicroadjustment", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new EnableStateLabels());
		yield return new PropertyDescriptor("SameExposureForNewAperture", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new ExposureModeLabels2());
		yield return new PropertyDescriptor("ExposureCompAutoCancel", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new SwitchStateNames2());
		yield return new PropertyDescriptor("AELockMeterModeAfterFocus", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new MeteringModeInterpreter());
		// LongExposureNoiseReduction is at position 21 of this half, matching id 513 at position
		// 21 of the id half, which is the first id of the 0x02 group.
		yield return new PropertyDescriptor("LongExposureNoiseReduction", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new StateLabels());
		yield return new PropertyDescriptor("HighISONoiseReduction", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new DescriptionLookup());
		yield return new PropertyDescriptor("HighlightTonePriority", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new ToggleState());
		yield return new PropertyDescriptor("AutoLightingOptimizer", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new SecurityLevelDescriptions());
		// ETTLII is at position 25, matching id 772 at the start of the 0x03 group; both entries
		// use RatingLabels.
		yield return new PropertyDescriptor("ETTLII", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new RatingLabels());
		yield return new PropertyDescriptor("ShutterCurtainSync", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new FlashSyncModes());
		yield return new PropertyDescriptor("FlashFiring", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new FiringStatusNames());
		// ViewInfoDuringExposure matches id 1031. It starts the five names that mirror the 0x04
		// group, through LVShootingAreaDisplay, which matches 1035.
		yield return new PropertyDescriptor("ViewInfoDuringExposure", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new ViewInfoDuringExposureInterpreter());
		yield return new PropertyDescriptor("LCDIlluminationDuringBulb", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new OnOffValues());
		yield return new PropertyDescriptor("InfoButtonWhenShooting", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new CameraSettingDisplayNames());
		yield return new PropertyDescriptor("ViewfinderWarnings", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new CustomFunctionInterpreter());
		yield return new PropertyDescriptor("LVShootingAreaDisplay", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new MaskModeNames());
		// USMLensElectronicMF opens the 28 names paired with the 0x05 group, which covers ids 1281
		// through 1310 in the id half's listing order.
		yield return new PropertyDescriptor("USMLensElectronicMF", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new USMLensElectronicMFInterpreter());
		yield return new PropertyDescriptor("AIServoTrackingSensitivity", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new SpeedLabels());
		yield return new PropertyDescriptor("AIServoImagePriority", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new ModeLabelProvider());
		yield return new PropertyDescriptor("AIServoTrackingMethod", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new FocusPriorityOptions());
		yield return new PropertyDescriptor("LensDriveNoAF", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new FocusSearchLabels());
		yield return new PropertyDescriptor("LensAFStopButton", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new FocusModeDescriptions());
		yield return new PropertyDescriptor("AFMicroadjustment", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new LensAdjustmentModes());
		yield return new PropertyDescriptor("AFPointAreaExpansion", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new AutoFocusAreaNames());
		yield return new PropertyDescriptor("SelectableAFPoint", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new SelectableAFPointInterpreter());
		yield return new PropertyDescriptor("SwitchToRegisteredAFPoint", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new SwitchToRegisteredAFPointInterpreter());
		yield return new PropertyDescriptor("AFPointAutoSelection", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new ControlStateNames());
		yield return new PropertyDescriptor("AFPointDisplayDuringFocus", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new FocusModeDescriptions2());
		yield return new PropertyDescriptor("AFPointBrightness", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new BrightnessLevels());
		yield return new PropertyDescriptor("AFAssistBeam", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new EmitStatusLookup());
		yield return new PropertyDescriptor("AFPointSelectionMethod", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new AfButtonDescriptions());
		// VFDisplayIllumination is the named partner of 1309 and keeps that id's out-of-order
		// slot. Both entries use ToggleStateNames4, so the name and the id decode values through
		// the same table, even though the id appears mid-group.
		yield return new PropertyDescriptor("VFDisplayIllumination", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new ToggleStateNames4());
		yield return new PropertyDescriptor("AFDuringLiveView", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new ModeLabels4());
		yield return new PropertyDescriptor("SelectAFAreaSelectMode", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new AutofocusModes());
		yield return new PropertyDescriptor("ManualAFPointSelectPattern", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new AfMode());
		yield return new PropertyDescriptor("DisplayAllAFPoints", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new EnableDisableLabels());
		yield return new PropertyDescriptor("FocusDisplayAIServoAndMF", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new FocusDisplayAIServoAndMFInterpreter());
		yield return new PropertyDescriptor("OrientationLinkedAFPoint", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new AutoFocusModeNames2());
		yield return new PropertyDescriptor("MultiControllerWhileMetering", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new AutoFocusModes2());
		yield return new PropertyDescriptor("AIServoFirstImagePriority", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new PriorityNameTable());
		yield return new PropertyDescriptor("AIServoSecondImagePriority", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new FocusPriorityNames());
		yield return new PropertyDescriptor("AFAreaSelectMethod", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new DialButtonLabels());
		yield return new PropertyDescriptor("AutoAFPointColorTracking", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new AutoFocusModeTexts());
		yield return new PropertyDescriptor("InitialAFPointAIServoAF", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new AutoFocusPointLabels());
		// MirrorLockup starts the four names paired with the 0x06 group, ids 1551 to 1554.
		yield return new PropertyDescriptor("MirrorLockup", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new ToggleMode());
		yield return new PropertyDescriptor("ContinuousShootingSpeed", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new EnableStateLabels4());
		yield return new PropertyDescriptor("ContinuousShotLimit", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new ToggleStateNames2());
		yield return new PropertyDescriptor("RestrictDriveModes", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new ToggleOptions());
		// ShutterAELock starts the 20 names paired with the 0x07 group, ids 1793 through 1813
		// excluding 1804.
		yield return new PropertyDescriptor("ShutterAELock", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new ExposureLockLabels());
		yield return new PropertyDescriptor("AFOnAELockButtonSwitch", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new EnableStateMap());
		yield return new PropertyDescriptor("QuickControlDialInMeter", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new ModeLabels());
		yield return new PropertyDescriptor("SetButtonWhenShooting", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new CanonButtonFunctionTable());
		yield return new PropertyDescriptor("ManualTv", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new PairedAreas());
		yield return new PropertyDescriptor("DialDirectionTvAv", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new ReadingOrderTable());
		yield return new PropertyDescriptor("AvSettingWithoutLens", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new ToggleStateNames3());
		yield return new PropertyDescriptor("WBMediaImageSizeSetting", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new ButtonModeCatalog());
		yield return new PropertyDescriptor("LockMicrophoneButton", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new MemoOptionLabels());
		yield return new PropertyDescriptor("ButtonFunctionControlOff", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new ControlModeLabels());
		yield return new PropertyDescriptor("AssignFuncButton", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new CameraSettingNames());
		// StartMovieShooting pairs with 1805 (0x070D) and follows AssignFuncButton, which pairs
		// with 1803. No id 1804 is listed, and no name stands between these two, which keeps both
		// halves at the same length.
		yield return new PropertyDescriptor("StartMovieShooting", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new StartModeLabels());
		yield return new PropertyDescriptor("FlashButtonFunction", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new ExposureOptionLabels());
		yield return new PropertyDescriptor("MultiFunctionLock", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new DialModeOption());
		yield return new PropertyDescriptor("TrashButtonFunction", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new TrashButtonFunctionInterpreter());
		yield return new PropertyDescriptor("ShutterReleaseWithoutLens", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new EnableStateLabels6());
		yield return new PropertyDescriptor("ControlRingRotation", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new DirectionLabels3());
		yield return new PropertyDescriptor("FocusRingRotation", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new DirectionLabels4());
		yield return new PropertyDescriptor("RFLensMFFocusRingSensitivity", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new RotationModeNames());
		yield return new PropertyDescriptor("CustomizeDials", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new ZoomModeLookup());
		// FocusingScreen starts the twelve names paired with the 0x08 group, ids 2059 through
		// 2070.
		yield return new PropertyDescriptor("FocusingScreen", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new CanonCameraModelMap());
		yield return new PropertyDescriptor("TimerLength", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new TimerLengthInterpreter());
		yield return new PropertyDescriptor("ShortReleaseTimeLag", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new EnableStateLabels2());
		yield return new PropertyDescriptor("AddAspectRatioInfo", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new AddAspectRatioInfoInterpreter());
		yield return new PropertyDescriptor("AddOriginalDecisionData", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new AddOriginalDecisionDataInterpreter());
		yield return new PropertyDescriptor("LiveViewExposureSimulation", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new AutoAdjustOptions());
		yield return new PropertyDescriptor("LCDDisplayAtPowerOn", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new PowerStateLabels());
		yield return new PropertyDescriptor("MemoAudioQuality", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new SampleRateSetting());
		yield return new PropertyDescriptor("DefaultEraseOption", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new SelectionActionNames());
		yield return new PropertyDescriptor("RetractLensOnPowerOff", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new RetractLensOnPowerOffInterpreter());
		yield return new PropertyDescriptor("AddIPTCInformation", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new SwitchStateNames());
		// This is the last named entry, at position 192 of the whole sequence, paired with id 2070
		// at position 96. After it the iterator completes and enumeration ends.
		yield return new PropertyDescriptor("AudioCompression", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new AudioCompressionInterpreter());
	}
}
