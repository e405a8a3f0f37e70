/// <summary>
/// Wraps the keyed value store inherited from RawDictionaryBasePackage in typed accessors for a
/// long list of camera settings, each stored under a string key. Every getter fetches its key with
/// GetValue, converts the result with ToStruct&lt;long&gt;(0L) and narrows it to int. Every setter
/// widens its int argument to long and writes it back with SetValue under the same key. Getters are
/// public and setters internal, so code outside the assembly can read but not change these entries.
/// A separate long field sits outside the dictionary with its own public pair, and the override
/// supplies the descriptor list through CameraPropertyCatalog.
/// </summary>
internal sealed class CustomFunctionStore : GalnoRas.Metadata.Formats.Raw.RawDictionaryBasePackage {
    /// <summary>
    /// The attribute hides this field from the debugger's variable views. The field is not one of
    /// the dictionary entries, so GetValue and SetValue never read or change it; only the
    /// StoredValue pair touches it.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private long storedValue;
    /// <summary>
    /// Builds a new CameraPropertyCatalog on every call rather than reusing one instance. The class
    /// compiles only because CameraPropertyCatalog is enumerable as PropertyDescriptor, which this
    /// override must return.
    /// </summary>
    internal override System.Collections.Generic.IEnumerable<GalnoRas.Metadata.Common.PropertyDescriptor> FetchKnownPropertyDescriptors() {
        return new CameraPropertyCatalog();
    }
    /// <summary>
    /// Returns the plain field directly, with no dictionary lookup and no narrowing, so the full
    /// long range comes back unchanged.
    /// </summary>
    public long StoredValue() {
        return storedValue;
    }
    /// <summary>
    /// Unlike the dictionary-backed setters, this writer is public, so any caller can overwrite the
    /// field. It has no checks, and the value stays only in this instance.
    /// </summary>
    public void StoredValue(long a) {
        this.storedValue = a;
    }
    /// <summary>
    /// The getters in this class share one pattern: look the key up, convert to long, then cast to
    /// int. In the default unchecked context the cast keeps only the low 32 bits, so a stored
    /// 4294967297 (2^32 + 1) reads back as 1.
    /// </summary>
    public int ExposureLevelIncrements() {
        return (int)GetValue("ExposureLevelIncrements").ToStruct<long>(0L);
    }
    /// <summary>
    /// The getters and setters share names as overloads, told apart by their parameter lists. This
    /// setter widens int to long, which loses nothing, so any int written here reads back
    /// unchanged: -3 becomes -3L, and the getter returns -3.
    /// </summary>
    internal void ExposureLevelIncrements(int a) {
        SetValue("ExposureLevelIncrements", (long)a);
    }
    /// <summary>
    /// The key literal is written twice, once here and once in the matching setter. If either copy
    /// is renamed, the pair stops sharing an entry: writes go to one key and reads come from
    /// another.
    /// </summary>
    public int ISOSpeedIncrements() {
        return (int)GetValue("ISOSpeedIncrements").ToStruct<long>(0L);
    }
    /// <summary>
    /// The setters do no range checks; any int, including negatives such as -1, is stored as given.
    /// </summary>
    internal void ISOSpeedIncrements(int a) {
        SetValue("ISOSpeedIncrements", (long)a);
    }
    /// <summary>
    /// Each getter goes through GetValue on every call and keeps no cache, so it always reflects
    /// the most recent SetValue for its key.
    /// </summary>
    public int ISOSpeedRange() {
        return (int)GetValue("ISOSpeedRange").ToStruct<long>(0L);
    }
    internal void ISOSpeedRange(int a) {
        SetValue("ISOSpeedRange", (long)a);
    }
    /// <summary>
    /// The lookup goes by the exact key string, so these three AEB-named entries are separate
    /// values, and writing one leaves the other two untouched.
    /// </summary>
    public int AEBAutoCancel() {
        return (int)GetValue("AEBAutoCancel").ToStruct<long>(0L);
    }
    internal void AEBAutoCancel(int a) {
        SetValue("AEBAutoCancel", (long)a);
    }
    public int AEBSequence() {
        return (int)GetValue("AEBSequence").ToStruct<long>(0L);
    }
    internal void AEBSequence(int a) {
        SetValue("AEBSequence", (long)a);
    }
    public int AEBShotCount() {
        return (int)GetValue("AEBShotCount").ToStruct<long>(0L);
    }
    internal void AEBShotCount(int a) {
        SetValue("AEBShotCount", (long)a);
    }
    public int SpotMeterLinkToAFPoint() {
        return (int)GetValue("SpotMeterLinkToAFPoint").ToStruct<long>(0L);
    }
    internal void SpotMeterLinkToAFPoint(int a) {
        SetValue("SpotMeterLinkToAFPoint", (long)a);
    }
    public int SafetyShift() {
        return (int)GetValue("SafetyShift").ToStruct<long>(0L);
    }
    internal void SafetyShift(int a) {
        SetValue("SafetyShift", (long)a);
    }
    /// <summary>
    /// Stored like every other entry, as a single long, and handed back as a single int. Any bits
    /// packed into the number pass through without being interpreted here.
    /// </summary>
    public int UsableShootingModes() {
        return (int)GetValue("UsableShootingModes").ToStruct<long>(0L);
    }
    internal void UsableShootingModes(int a) {
        SetValue("UsableShootingModes", (long)a);
    }
    public int UsableMeteringModes() {
        return (int)GetValue("UsableMeteringModes").ToStruct<long>(0L);
    }
    internal void UsableMeteringModes(int a) {
        SetValue("UsableMeteringModes", (long)a);
    }
    public int ExposureModeInManual() {
        return (int)GetValue("ExposureModeInManual").ToStruct<long>(0L);
    }
    internal void ExposureModeInManual(int a) {
        SetValue("ExposureModeInManual", (long)a);
    }
    public int ShutterSpeedRange() {
        return (int)GetValue("ShutterSpeedRange").ToStruct<long>(0L);
    }
    internal void ShutterSpeedRange(int a) {
        SetValue("ShutterSpeedRange", (long)a);
    }
    public int ApertureRange() {
        return (int)GetValue("ApertureRange").ToStruct<long>(0L);
    }
    internal void ApertureRange(int a) {
        SetValue("ApertureRange", (long)a);
    }
    public int ApplyShootingMeteringMode() {
        return (int)GetValue("ApplyShootingMeteringMode").ToStruct<long>(0L);
    }
    internal void ApplyShootingMeteringMode(int a) {
        SetValue("ApplyShootingMeteringMode", (long)a);
    }
    public int FlashSyncSpeedAv() {
        return (int)GetValue("FlashSyncSpeedAv").ToStruct<long>(0L);
    }
    internal void FlashSyncSpeedAv(int a) {
        SetValue("FlashSyncSpeedAv", (long)a);
    }
    /// <summary>
    /// AEMicroadjustment, FEMicroadjustment and the later AFMicroadjustment are three distinct keys
    /// with their own entries. Changing one getter's literal to match another would make two
    /// accessors read the same value.
    /// </summary>
    public int AEMicroadjustment() {
        return (int)GetValue("AEMicroadjustment").ToStruct<long>(0L);
    }
    /// <summary>
    /// The entry is written as a long, so other code reading this key straight through the base
    /// GetValue sees a long, not an int.
    /// </summary>
    internal void AEMicroadjustment(int a) {
        SetValue("AEMicroadjustment", (long)a);
    }
    public int FEMicroadjustment() {
        return (int)GetValue("FEMicroadjustment").ToStruct<long>(0L);
    }
    internal void FEMicroadjustment(int a) {
        SetValue("FEMicroadjustment", (long)a);
    }
    public int SameExposureForNewAperture() {
        return (int)GetValue("SameExposureForNewAperture").ToStruct<long>(0L);
    }
    internal void SameExposureForNewAperture(int a) {
        SetValue("SameExposureForNewAperture", (long)a);
    }
    public int ExposureCompAutoCancel() {
        return (int)GetValue("ExposureCompAutoCancel").ToStruct<long>(0L);
    }
    internal void ExposureCompAutoCancel(int a) {
        SetValue("ExposureCompAutoCancel", (long)a);
    }
    public int AELockMeterModeAfterFocus() {
        return (int)GetValue("AELockMeterModeAfterFocus").ToStruct<long>(0L);
    }
    internal void AELockMeterModeAfterFocus(int a) {
        SetValue("AELockMeterModeAfterFocus", (long)a);
    }
    public int LongExposureNoiseReduction() {
        return (int)GetValue("LongExposureNoiseReduction").ToStruct<long>(0L);
    }
    internal void LongExposureNoiseReduction(int a) {
        SetValue("LongExposureNoiseReduction", (long)a);
    }
    public int HighISONoiseReduction() {
        return (int)GetValue("HighISONoiseReduction").ToStruct<long>(0L);
    }
    internal void HighISONoiseReduction(int a) {
        SetValue("HighISONoiseReduction", (long)a);
    }
    public int HighlightTonePriority() {
        return (int)GetValue("HighlightTonePriority").ToStruct<long>(0L);
    }
    internal void HighlightTonePriority(int a) {
        SetValue("HighlightTonePriority", (long)a);
    }
    public int AutoLightingOptimizer() {
        return (int)GetValue("AutoLightingOptimizer").ToStruct<long>(0L);
    }
    internal void AutoLightingOptimizer(int a) {
        SetValue("AutoLightingOptimizer", (long)a);
    }
    /// <summary>
    /// The getter and its key use the same spelling here, as every pair in the class does. New
    /// pairs should follow that pattern so the name a caller uses matches the stored key.
    /// </summary>
    public int ETTLII() {
        return (int)GetValue("ETTLII").ToStruct<long>(0L);
    }
    internal void ETTLII(int a) {
        SetValue("ETTLII", (long)a);
    }
    public int ShutterCurtainSync() {
        return (int)GetValue("ShutterCurtainSync").ToStruct<long>(0L);
    }
    internal void ShutterCurtainSync(int a) {
        SetValue("ShutterCurtainSync", (long)a);
    }
    public int FlashFiring() {
        return (int)GetValue("FlashFiring").ToStruct<long>(0L);
    }
    internal void FlashFiring(int a) {
        SetValue("FlashFiring", (long)a);
    }
    public int ViewInfoDuringExposure() {
        return (int)GetValue("ViewInfoDuringExposure").ToStruct<long>(0L);
    }
    internal void ViewInfoDuringExposure(int a) {
        SetValue("ViewInfoDuringExposure", (long)a);
    }
    public int LCDIlluminationDuringBulb() {
        return (int)GetValue("LCDIlluminationDuringBulb").ToStruct<long>(0L);
    }
    internal void LCDIlluminationDuringBulb(int a) {
        SetValue("LCDIlluminationDuringBulb", (long)a);
    }
    public int InfoButtonWhenShooting() {
        return (int)GetValue("InfoButtonWhenShooting").ToStruct<long>(0L);
    }
    internal void InfoButtonWhenShooting(int a) {
        SetValue("InfoButtonWhenShooting", (long)a);
    }
    public int ViewfinderWarnings() {
        return (int)GetValue("ViewfinderWarnings").ToStruct<long>(0L);
    }
    internal void ViewfinderWarnings(int a) {
        SetValue("ViewfinderWarnings", (long)a);
    }
    /// <summary>
    /// LVShootingAreaDisplay and LVShootingAreaDisplay2 are separate keys. Because lookup matches
    /// the whole string, writing one never changes the other.
    /// </summary>
    public int LVShootingAreaDisplay() {
        return (int)GetValue("LVShootingAreaDisplay").ToStruct<long>(0L);
    }
    internal void LVShootingAreaDisplay(int a) {
        SetValue("LVShootingAreaDisplay", (long)a);
    }
    /// <summary>
    /// The trailing "2" is part of the key itself, so this pair has its own entry in the
    /// dictionary.
    /// </summary>
    public int LVShootingAreaDisplay2() {
        return (int)GetValue("LVShootingAreaDisplay2").ToStruct<long>(0L);
    }
    internal void LVShootingAreaDisplay2(int a) {
        SetValue("LVShootingAreaDisplay2", (long)a);
    }
    public int USMLensElectronicMF() {
        return (int)GetValue("USMLensElectronicMF").ToStruct<long>(0L);
    }
    internal void USMLensElectronicMF(int a) {
        SetValue("USMLensElectronicMF", (long)a);
    }
    public int AIServoTrackingSensitivity() {
        return (int)GetValue("AIServoTrackingSensitivity").ToStruct<long>(0L);
    }
    internal void AIServoTrackingSensitivity(int a) {
        SetValue("AIServoTrackingSensitivity", (long)a);
    }
    /// <summary>
    /// AIServoImagePriority here and AIServoFirstImagePriority and AIServoSecondImagePriority
    /// further down are three independent entries, even though the names overlap.
    /// </summary>
    public int AIServoImagePriority() {
        return (int)GetValue("AIServoImagePriority").ToStruct<long>(0L);
    }
    internal void AIServoImagePriority(int a) {
        SetValue("AIServoImagePriority", (long)a);
    }
    public int AIServoTrackingMethod() {
        return (int)GetValue("AIServoTrackingMethod").ToStruct<long>(0L);
    }
    internal void AIServoTrackingMethod(int a) {
        SetValue("AIServoTrackingMethod", (long)a);
    }
    public int LensDriveNoAF() {
        return (int)GetValue("LensDriveNoAF").ToStruct<long>(0L);
    }
    internal void LensDriveNoAF(int a) {
        SetValue("LensDriveNoAF", (long)a);
    }
    public int LensAFStopButton() {
        return (int)GetValue("LensAFStopButton").ToStruct<long>(0L);
    }
    internal void LensAFStopButton(int a) {
        SetValue("LensAFStopButton", (long)a);
    }
    /// <summary>
    /// Round-trips the extreme ints exactly: int.MinValue (-2147483648) widens to the same long and
    /// narrows back unchanged, because every int fits in a long.
    /// </summary>
    public int AFMicroadjustment() {
        return (int)GetValue("AFMicroadjustment").ToStruct<long>(0L);
    }
    /// <summary>
    /// Being internal, this setter, like the others, can only be called from inside the same
    /// assembly.
    /// </summary>
    internal void AFMicroadjustment(int a) {
        SetValue("AFMicroadjustment", (long)a);
    }
    public int AFPointAreaExpansion() {
        return (int)GetValue("AFPointAreaExpansion").ToStruct<long>(0L);
    }
    internal void AFPointAreaExpansion(int a) {
        SetValue("AFPointAreaExpansion", (long)a);
    }
    public int SelectableAFPoint() {
        return (int)GetValue("SelectableAFPoint").ToStruct<long>(0L);
    }
    internal void SelectableAFPoint(int a) {
        SetValue("SelectableAFPoint", (long)a);
    }
    public int SwitchToRegisteredAFPoint() {
        return (int)GetValue("SwitchToRegisteredAFPoint").ToStruct<long>(0L);
    }
    internal void SwitchToRegisteredAFPoint(int a) {
        SetValue("SwitchToRegisteredAFPoint", (long)a);
    }
    public int AFPointAutoSelection() {
        return (int)GetValue("AFPointAutoSelection").ToStruct<long>(0L);
    }
    internal void AFPointAutoSelection(int a) {
        SetValue("AFPointAutoSelection", (long)a);
    }
    public int AFPointDisplayDuringFocus() {
        return (int)GetValue("AFPointDisplayDuringFocus").ToStruct<long>(0L);
    }
    internal void AFPointDisplayDuringFocus(int a) {
        SetValue("AFPointDisplayDuringFocus", (long)a);
    }
    public int AFPointBrightness() {
        return (int)GetValue("AFPointBrightness").ToStruct<long>(0L);
    }
    internal void AFPointBrightness(int a) {
        SetValue("AFPointBrightness", (long)a);
    }
    public int AFAssistBeam() {
        return (int)GetValue("AFAssistBeam").ToStruct<long>(0L);
    }
    internal void AFAssistBeam(int a) {
        SetValue("AFAssistBeam", (long)a);
    }
    public int AFPointSelectionMethod() {
        return (int)GetValue("AFPointSelectionMethod").ToStruct<long>(0L);
    }
    internal void AFPointSelectionMethod(int a) {
        SetValue("AFPointSelectionMethod", (long)a);
    }
    public int AFDuringLiveView() {
        return (int)GetValue("AFDuringLiveView").ToStruct<long>(0L);
    }
    internal void AFDuringLiveView(int a) {
        SetValue("AFDuringLiveView", (long)a);
    }
    public int SelectAFAreaSelectMode() {
        return (int)GetValue("SelectAFAreaSelectMode").ToStruct<long>(0L);
    }
    internal void SelectAFAreaSelectMode(int a) {
        SetValue("SelectAFAreaSelectMode", (long)a);
    }
    public int ManualAFPointSelectPattern() {
        return (int)GetValue("ManualAFPointSelectPattern").ToStruct<long>(0L);
    }
    internal void ManualAFPointSelectPattern(int a) {
        SetValue("ManualAFPointSelectPattern", (long)a);
    }
    public int DisplayAllAFPoints() {
        return (int)GetValue("DisplayAllAFPoints").ToStruct<long>(0L);
    }
    internal void DisplayAllAFPoints(int a) {
        SetValue("DisplayAllAFPoints", (long)a);
    }
    public int FocusDisplayAIServoAndMF() {
        return (int)GetValue("FocusDisplayAIServoAndMF").ToStruct<long>(0L);
    }
    internal void FocusDisplayAIServoAndMF(int a) {
        SetValue("FocusDisplayAIServoAndMF", (long)a);
    }
    public int OrientationLinkedAFPoint() {
        return (int)GetValue("OrientationLinkedAFPoint").ToStruct<long>(0L);
    }
    internal void OrientationLinkedAFPoint(int a) {
        SetValue("OrientationLinkedAFPoint", (long)a);
    }
    public int MultiControllerWhileMetering() {
        return (int)GetValue("MultiControllerWhileMetering").ToStruct<long>(0L);
    }
    internal void MultiControllerWhileMetering(int a) {
        SetValue("MultiControllerWhileMetering", (long)a);
    }
    public int AccelerationTracking() {
        return (int)GetValue("AccelerationTracking").ToStruct<long>(0L);
    }
    internal void AccelerationTracking(int a) {
        SetValue("AccelerationTracking", (long)a);
    }
    /// <summary>
    /// Paired with AIServoSecondImagePriority below; each reads only its own key, so their values
    /// are independent.
    /// </summary>
    public int AIServoFirstImagePriority() {
        return (int)GetValue("AIServoFirstImagePriority").ToStruct<long>(0L);
    }
    internal void AIServoFirstImagePriority(int a) {
        SetValue("AIServoFirstImagePriority", (long)a);
    }
    public int AIServoSecondImagePriority() {
        return (int)GetValue("AIServoSecondImagePriority").ToStruct<long>(0L);
    }
    internal void AIServoSecondImagePriority(int a) {
        SetValue("AIServoSecondImagePriority", (long)a);
    }
    public int AFAreaSelectMethod() {
        return (int)GetValue("AFAreaSelectMethod").ToStruct<long>(0L);
    }
    internal void AFAreaSelectMethod(int a) {
        SetValue("AFAreaSelectMethod", (long)a);
    }
    public int AutoAFPointColorTracking() {
        return (int)GetValue("AutoAFPointColorTracking").ToStruct<long>(0L);
    }
    internal void AutoAFPointColorTracking(int a) {
        SetValue("AutoAFPointColorTracking", (long)a);
    }
    public int VFDisplayIllumination() {
        return (int)GetValue("VFDisplayIllumination").ToStruct<long>(0L);
    }
    internal void VFDisplayIllumination(int a) {
        SetValue("VFDisplayIllumination", (long)a);
    }
    public int InitialAFPointAIServoAF() {
        return (int)GetValue("InitialAFPointAIServoAF").ToStruct<long>(0L);
    }
    internal void InitialAFPointAIServoAF(int a) {
        SetValue("InitialAFPointAIServoAF", (long)a);
    }
    /// <summary>
    /// Returns whatever ToStruct&lt;long&gt;(0L) yields for this key, narrowed to int. The getter
    /// does no further checks on the number.
    /// </summary>
    public int MirrorLockup() {
        return (int)GetValue("MirrorLockup").ToStruct<long>(0L);
    }
    internal void MirrorLockup(int a) {
        SetValue("MirrorLockup", (long)a);
    }
    public int ContinuousShootingSpeed() {
        return (int)GetValue("ContinuousShootingSpeed").ToStruct<long>(0L);
    }
    internal void ContinuousShootingSpeed(int a) {
        SetValue("ContinuousShootingSpeed", (long)a);
    }
    public int ContinuousShotLimit() {
        return (int)GetValue("ContinuousShotLimit").ToStruct<long>(0L);
    }
    internal void ContinuousShotLimit(int a) {
        SetValue("ContinuousShotLimit", (long)a);
    }
    public int RestrictDriveModes() {
        return (int)GetValue("RestrictDriveModes").ToStruct<long>(0L);
    }
    internal void RestrictDriveModes(int a) {
        SetValue("RestrictDriveModes", (long)a);
    }
    /// <summary>
    /// ShutterAELock and AFOnAELockButtonSwitch sit next to each other but use unrelated keys, so a
    /// value written to one is invisible to the other.
    /// </summary>
    public int ShutterAELock() {
        return (int)GetValue("ShutterAELock").ToStruct<long>(0L);
    }
    internal void ShutterAELock(int a) {
        SetValue("ShutterAELock", (long)a);
    }
    public int AFOnAELockButtonSwitch() {
        return (int)GetValue("AFOnAELockButtonSwitch").ToStruct<long>(0L);
    }
    internal void AFOnAELockButtonSwitch(int a) {
        SetValue("AFOnAELockButtonSwitch", (long)a);
    }
    public int QuickControlDialInMeter() {
        return (int)GetValue("QuickControlDialInMeter").ToStruct<long>(0L);
    }
    internal void QuickControlDialInMeter(int a) {
        SetValue("QuickControlDialInMeter", (long)a);
    }
    public int SetButtonWhenShooting() {
        return (int)GetValue("SetButtonWhenShooting").ToStruct<long>(0L);
    }
    internal void SetButtonWhenShooting(int a) {
        SetValue("SetButtonWhenShooting", (long)a);
    }
    public int ManualTv() {
        return (int)GetValue("ManualTv").ToStruct<long>(0L);
    }
    internal void ManualTv(int a) {
        SetValue("ManualTv", (long)a);
    }
    public int DialDirectionTvAv() {
        return (int)GetValue("DialDirectionTvAv").ToStruct<long>(0L);
    }
    internal void DialDirectionTvAv(int a) {
        SetValue("DialDirectionTvAv", (long)a);
    }
    public int AvSettingWithoutLens() {
        return (int)GetValue("AvSettingWithoutLens").ToStruct<long>(0L);
    }
    internal void AvSettingWithoutLens(int a) {
        SetValue("AvSettingWithoutLens", (long)a);
    }
    /// <summary>
    /// Reads one long entry like the rest. Whatever this key holds is surfaced as one int, so a
    /// value wider than 32 bits comes back truncated.
    /// </summary>
    public int WBMediaImageSizeSetting() {
        return (int)GetValue("WBMediaImageSizeSetting").ToStruct<long>(0L);
    }
    internal void WBMediaImageSizeSetting(int a) {
        SetValue("WBMediaImageSizeSetting", (long)a);
    }
    public int LockMicrophoneButton() {
        return (int)GetValue("LockMicrophoneButton").ToStruct<long>(0L);
    }
    internal void LockMicrophoneButton(int a) {
        SetValue("LockMicrophoneButton", (long)a);
    }
    public int ButtonFunctionControlOff() {
        return (int)GetValue("ButtonFunctionControlOff").ToStruct<long>(0L);
    }
    internal void ButtonFunctionControlOff(int a) {
        SetValue("ButtonFunctionControlOff", (long)a);
    }
    public int AssignFuncButton() {
        return (int)GetValue("AssignFuncButton").ToStruct<long>(0L);
    }
    internal void AssignFuncButton(int a) {
        SetValue("AssignFuncButton", (long)a);
    }
    /// <summary>
    /// Despite the general-sounding name, this is one more single key, "CustomControls", handled by
    /// the same long-to-int read.
    /// </summary>
    public int CustomControls() {
        return (int)GetValue("CustomControls").ToStruct<long>(0L);
    }
    internal void CustomControls(int a) {
        SetValue("CustomControls", (long)a);
    }
    public int StartMovieShooting() {
        return (int)GetValue("StartMovieShooting").ToStruct<long>(0L);
    }
    internal void StartMovieShooting(int a) {
        SetValue("StartMovieShooting", (long)a);
    }
    public int FlashButtonFunction() {
        return (int)GetValue("FlashButtonFunction").ToStruct<long>(0L);
    }
    internal void FlashButtonFunction(int a) {
        SetValue("FlashButtonFunction", (long)a);
    }
    public int MultiFunctionLock() {
        return (int)GetValue("MultiFunctionLock").ToStruct<long>(0L);
    }
    internal void MultiFunctionLock(int a) {
        SetValue("MultiFunctionLock", (long)a);
    }
    public int TrashButtonFunction() {
        return (int)GetValue("TrashButtonFunction").ToStruct<long>(0L);
    }
    internal void TrashButtonFunction(int a) {
        SetValue("TrashButtonFunction", (long)a);
    }
    public int ShutterReleaseWithoutLens() {
        return (int)GetValue("ShutterReleaseWithoutLens").ToStruct<long>(0L);
    }
    internal void ShutterReleaseWithoutLens(int a) {
        SetValue("ShutterReleaseWithoutLens", (long)a);
    }
    /// <summary>
    /// The three ring and dial entries from here down, ControlRingRotation, FocusRingRotation and
    /// RFLensMFFocusRingSensitivity, each use their own key and are stored and read independently.
    /// </summary>
    public int ControlRingRotation() {
        return (int)GetValue("ControlRingRotation").ToStruct<long>(0L);
    }
    internal void ControlRingRotation(int a) {
        SetValue("ControlRingRotation", (long)a);
    }
    public int FocusRingRotation() {
        return (int)GetValue("FocusRingRotation").ToStruct<long>(0L);
    }
    internal void FocusRingRotation(int a) {
        SetValue("FocusRingRotation", (long)a);
    }
    public int RFLensMFFocusRingSensitivity() {
        return (int)GetValue("RFLensMFFocusRingSensitivity").ToStruct<long>(0L);
    }
    internal void RFLensMFFocusRingSensitivity(int a) {
        SetValue("RFLensMFFocusRingSensitivity", (long)a);
    }
    /// <summary>
    /// A different key from ControlRingRotation above, so writing through this pair has no effect
    /// on the ring entries.
    /// </summary>
    public int CustomizeDials() {
        return (int)GetValue("CustomizeDials").ToStruct<long>(0L);
    }
    internal void CustomizeDials(int a) {
        SetValue("CustomizeDials", (long)a);
    }
    public int FocusingScreen() {
        return (int)GetValue("FocusingScreen").ToStruct<long>(0L);
    }
    internal void FocusingScreen(int a) {
        SetValue("FocusingScreen", (long)a);
    }
    public int TimerLength() {
        return (int)GetValue("TimerLength").ToStruct<long>(0L);
    }
    internal void TimerLength(int a) {
        SetValue("TimerLength", (long)a);
    }
    public int ShortReleaseTimeLag() {
        return (int)GetValue("ShortReleaseTimeLag").ToStruct<long>(0L);
    }
    internal void ShortReleaseTimeLag(int a) {
        SetValue("ShortReleaseTimeLag", (long)a);
    }
    public int AddAspectRatioInfo() {
        return (int)GetValue("AddAspectRatioInfo").ToStruct<long>(0L);
    }
    internal void AddAspectRatioInfo(int a) {
        SetValue("AddAspectRatioInfo", (long)a);
    }
    /// <summary>
    /// Read, like every other getter, as the narrowed result of ToStruct&lt;long&gt;(0L) on the
    /// stored entry, with no interpretation of what the number means.
    /// </summary>
    public int AddOriginalDecisionData() {
        return (int)GetValue("AddOriginalDecisionData").ToStruct<long>(0L);
    }
    internal void AddOriginalDecisionData(int a) {
        SetValue("AddOriginalDecisionData", (long)a);
    }
    public int LiveViewExposureSimulation() {
        return (int)GetValue("LiveViewExposureSimulation").ToStruct<long>(0L);
    }
    internal void LiveViewExposureSimulation(int a) {
        SetValue("LiveViewExposureSimulation", (long)a);
    }
    /// <summary>
    /// Each of the getters near the end of the class still calls GetValue afresh, so a setter call
    /// made earlier on the same instance is visible immediately.
    /// </summary>
    public int LCDDisplayAtPowerOn() {
        return (int)GetValue("LCDDisplayAtPowerOn").ToStruct<long>(0L);
    }
    internal void LCDDisplayAtPowerOn(int a) {
        SetValue("LCDDisplayAtPowerOn", (long)a);
    }
    public int MemoAudioQuality() {
        return (int)GetValue("MemoAudioQuality").ToStruct<long>(0L);
    }
    internal void MemoAudioQuality(int a) {
        SetValue("MemoAudioQuality", (long)a);
    }
    public int DefaultEraseOption() {
        return (int)GetValue("DefaultEraseOption").ToStruct<long>(0L);
    }
    internal void DefaultEraseOption(int a) {
        SetValue("DefaultEraseOption", (long)a);
    }
    public int RetractLensOnPowerOff() {
        return (int)GetValue("RetractLensOnPowerOff").ToStruct<long>(0L);
    }
    internal void RetractLensOnPowerOff(int a) {
        SetValue("RetractLensOnPowerOff", (long)a);
    }
    public int AddIPTCInformation() {
        return (int)GetValue("AddIPTCInformation").ToStruct<long>(0L);
    }
    internal void AddIPTCInformation(int a) {
        SetValue("AddIPTCInformation", (long)a);
    }
    /// <summary>
    /// The last accessor pair follows the same pattern as all the others; adding a setting means
    /// adding a matching getter and setter that share one key literal.
    /// </summary>
    public int AudioCompression() {
        return (int)GetValue("AudioCompression").ToStruct<long>(0L);
    }
    /// <summary>
    /// Widens to long before SetValue, so the stored entry has the same long type as every other
    /// key this class writes.
    /// </summary>
    internal void AudioCompression(int a) {
        SetValue("AudioCompression", (long)a);
    }
}
