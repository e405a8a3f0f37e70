/*
 * Names the numeric identifiers used when reading Canon CR2 maker-note metadata. Cr2MakerNoteIndex
 * lists the tag numbers, and each other enum here is named after one of those tags, such as
 * ShotInfo or CropInfo, and gives numbered entries for it. All of them are plain int enums without
 * [Flags] and are hidden from COM, so a value stands for one identifier and never for a bit set.
 * Many member names repeat across enums at different values, so an entry must be looked up in the
 * enum for its own tag and never converted from another enum by number.
 */
namespace GalnoRas.Metadata.Formats.Raw.Cr2
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Members run without gaps from 0 to 19, so any number outside that range has no name and
    /// Enum.IsDefined returns false for it.
    /// </summary>
    [ComVisible(false)]
    public enum Cr2AFConfigIndex
    {
       Unknown1= 0,
       AFConfigTool= 1,
       AFTrackingSensitivity= 2,
       AFAccelDecelTracking= 3,
       AFPointSwitching= 4,
       AIServoFirstImage= 5,
       AIServoSecondImage= 6,
       USMLensElectronicMF= 7,
       AFAssistBeam= 8,
       OneShotAFRelease= 9,
       AutoAFPointSelEOSiTRAF= 10,
       LensDriveWhenAFImpossible= 11,
       SelectAFAreaSelectionMode= 12,
       AFAreaSelectionMethod= 13,
       OrientationLinkedAF= 14,
       ManualAFPointSelPattern= 15,
       AFPointDisplayDuringFocus= 16,
       VFDisplayIllumination= 17,
       AFStatusViewfinder= 18,
       InitialAFPointInServo= 19,
    }

    /// <summary>
    /// Most names match Cr2AFInfoIndex but sit two higher here. NumAFPoints is 2 here and 0 there,
    /// and AFAreaYPositions is 11 here and 9 there. Mapping one layout onto the other therefore
    /// needs a lookup by name, not a cast.
    /// </summary>
    [ComVisible(false)]
    public enum Cr2AFInfo2Index
    {
       AFInfoSize= 0,
       AFAreaMode= 1,
       NumAFPoints= 2,
       ValidAFPoints= 3,
       CanonImageWidth= 4,
       CanonImageHeight= 5,
       AFImageWidth= 6,
       AFImageHeight= 7,
       AFAreaWidths= 8,
       AFAreaHeights= 9,
       AFAreaXPositions= 10,
       AFAreaYPositions= 11,
       AFPointsInFocus= 12,
       AFPointsSelected= 13,
       PrimaryAFPoint= 14,
    }

    /// <summary>
    /// Dense from 0 to 12, with two separate primary-point members: PrimaryAFPointAFInfo at 11 and
    /// PrimaryAFPoint at 12.
    /// </summary>
    [ComVisible(false)]
    public enum Cr2AFInfoIndex
    {
       NumAFPoints= 0,
       ValidAFPoints= 1,
       CanonImageWidth= 2,
       CanonImageHeight= 3,
       AFImageWidth= 4,
       AFImageHeight= 5,
       AFAreaWidth= 6,
       AFAreaHeight= 7,
       AFAreaXPositions= 8,
       AFAreaYPositions= 9,
       AFPointsInFocus= 10,
       /// <summary>
       /// Kept apart from PrimaryAFPoint at 12, so code that wants one primary point must pick
       /// which of the two positions it reads.
       /// </summary>
       PrimaryAFPointAFInfo= 11,
       PrimaryAFPoint= 12,
    }

    [ComVisible(false)]
    public enum Cr2AFMicroAdjIndex
    {
       Unknown1= 0,
       AFMicroAdjMode= 1,
       AFMicroAdjValue= 2,
    }

    [ComVisible(false)]
    public enum Cr2AspectInfoIndex
    {
       AspectRatio= 0,
       CroppedImageWidth= 1,
       CroppedImageHeight= 2,
       CroppedImageLeft= 3,
       CroppedImageTop= 4,
    }

    /// <summary>
    /// Dense from 0 to 29, then resumes at 32 with FocusContinuous. A cast of 30 or 31 yields an
    /// unnamed value whose ToString is the bare number.
    /// </summary>
    [ComVisible(false)]
    public enum Cr2CameraSettingsIndex
    {
       Unknown1= 0,
       MacroMode= 1,
       SelfTimer= 2,
       Quality= 3,
       CanonFlashMode= 4,
       ContinuousDrive= 5,
       Unknown2= 6,
       FocusMode= 7,
       Unknown3= 8,
       RecordMode= 9,
       CanonImageSize= 10,
       EasyMode= 11,
       DigitalZoom= 12,
       Contrast= 13,
       Saturation= 14,
       Sharpness= 15,
       CameraIso= 16,
       MeteringMode= 17,
       FocusRange= 18,
       AFPoint= 19,
       CanonExposureMode= 20,
       Unknown4= 21,
       LensType= 22,
       MaxFocalLength= 23,
       MinFocalLength= 24,
       FocalUnits= 25,
       MaxAperture= 26,
       MinAperture= 27,
       FlashActivity= 28,
       FlashBits= 29,
       FocusContinuous= 32,
       AESetting= 33,
       ImageStabilization= 34,
       DisplayAperture= 35,
       ZoomSourceWidth= 36,
       ZoomTargetWidth= 37,
       Unknown5= 38,
       SpotMeteringMode= 39,
       PhotoEffect= 40,
       ManualFlashOutput= 41,
       Unknown6= 42,
       ColorTone= 43,
       Unknown7= 44,
       Unknown8= 45,
       Unknown9= 46,
       SRAWQuality= 47,
       Unknown10= 48,
       Unknown11= 49,
       Unknown12= 50,
    }

    /// <summary>
    /// Auto through Flash are spaced four apart (1, 5, 9, …, 25). Kelvin then jumps to 33 and black
    /// levels follow at 37, so 29 has no name. The default value 0 is also unnamed, which means a
    /// loop stepping by four from Auto must stop at Flash.
    /// </summary>
    [ComVisible(false)]
    public enum Cr2ColorBalanceIndex
    {
       WB_RGGBLevelsAuto= 1,
       WB_RGGBLevelsDaylight= 5,
       WB_RGGBLevelsShade= 9,
       WB_RGGBLevelsCloudy= 13,
       WB_RGGBLevelsTungsten= 17,
       WB_RGGBLevelsFluorescent= 21,
       WB_RGGBLevelsFlash= 25,
       WB_RGGBLevelsKelvin= 33,
       WB_RGGBBlackLevels= 37,
    }

    [ComVisible(false)]
    public enum Cr2ColorInfoIndex
    {
       Unknown1= 0,
       Saturation= 1,
       ColorTone= 2,
       ColorSpace= 3,
    }

    /// <summary>
    /// The margins are ordered left, right, top, bottom. Cr2SensorInfoIndex orders its borders
    /// left, top, right, bottom, so the two cannot share an index pattern.
    /// </summary>
    [ComVisible(false)]
    public enum Cr2CropInfoIndex
    {
       CropLeftMargin= 0,
       CropRightMargin= 1,
       CropTopMargin= 2,
       CropBottomMargin= 3,
    }

    /// <summary>
    /// Skips 2, 22 and 24, and every value from 26 to 60, ending with RFLensType at 61.
    /// FocusDistanceUpper and FocusDistanceLower are 20 and 21 here but 19 and 20 in
    /// Cr2ShotInfoIndex.
    /// </summary>
    [ComVisible(false)]
    public enum Cr2FileInfoIndex
    {
       Unknown1= 0,
       FileNumberOrShutterCount= 1,
       BracketMode= 3,
       BracketValue= 4,
       BracketShotNumber= 5,
       RawJpgQuality= 6,
       RawJpgSize= 7,
       LongExposureNoiseReduction2= 8,
       WBBracketMode= 9,
       Unknown2= 10,
       Unknown3= 11,
       WBBracketValueAB= 12,
       WBBracketValueGM= 13,
       FilterEffect= 14,
       ToningEffect= 15,
       MacroMagnification= 16,
       Unknown4= 17,
       Unknown5= 18,
       LiveViewShooting= 19,
       FocusDistanceUpper= 20,
       FocusDistanceLower= 21,
       ShutterMode= 23,
       FlashExposureLock= 25,
       RFLensType= 61,
    }

    /// <summary>
    /// The high byte of each value groups a filter and the low byte numbers an entry within it.
    /// GrainyBWFilter 257 is 0x0101, and MiniatureFilter 1025 is 0x0401, with its orientation,
    /// position and parameter entries following at 0x0402 to 0x0404. No member is 0, so the default
    /// value is unnamed.
    /// </summary>
    [ComVisible(false)]
    public enum Cr2FilterInfoIndex
    {
       GrainyBWFilter= 257,
       SoftFocusFilter= 513,
       ToyCameraFilter= 769,
       MiniatureFilter= 1025,
       MiniatureFilterOrientation= 1026,
       MiniatureFilterPosition= 1027,
       MiniatureFilterParameter= 1028,
       FisheyeFilter= 1281,
       PaintingFilter= 1537,
       WatercolorFilter= 1793,
    }

    [ComVisible(false)]
    public enum Cr2FocalLengthIndex
    {
       FocalType= 0,
       FocalLength= 1,
       FocalPlaneXSize= 2,
       FocalPlaneYSize= 3,
    }

    /// <summary>
    /// Dense from 0 to 21. Several names also appear in Cr2Functions2Index at unrelated values, for
    /// example USMLensElectronicMF is 7 here and 1281 there.
    /// </summary>
    [ComVisible(false)]
    public enum Cr2Functions1DIndex
    {
      FocusingScreen = 0,
      FinderDisplayDuringExposure = 1,
      ShutterReleaseNoCFCard = 2,
      ISOSpeedExpansion = 3,
      ShutterAELButton = 4,
      ManualTv = 5,
      ExposureLevelIncrements = 6,
      USMLensElectronicMF = 7,
      LCDPanels = 8,
      AEBSequenceAutoCancel = 9,
      AFPointIllumination = 10,
      AFPointSelection = 11,
      MirrorLockup = 12,
      AFPointSpotMetering = 13,
      FillFlashAutoReduction = 14,
      ShutterCurtainSync = 15,
      SafetyShiftInAvOrTv = 16,
      AFPointActivationArea = 17,
      SwitchToRegisteredAFPoint = 18,
      LensAFStopButton = 19,
      AIServoTrackingSensitivity = 20,
      AIServoContinuousShooting = 21,
    }

    /// <summary>
    /// Values cluster by high byte, with Unknown1 alone at 0: 0x01xx (257–277), 0x02xx (513–516),
    /// 0x03xx (772–774), 0x04xx (1031–1036), 0x05xx (1280–1310), 0x06xx (1551–1554), 0x07xx
    /// (1793–1813) and 0x08xx (2059–2070). For example, AFMicroadjustment 1287 is 0x0507, entry 7
    /// of the 0x05 group.
    /// </summary>
    [ComVisible(false)]
    public enum Cr2Functions2Index
    {
       Unknown1= 0,
       ExposureLevelIncrements= 257,
       ISOSpeedIncrements= 258,
       ISOSpeedRange= 259,
       AEBAutoCancel= 260,
       AEBSequence= 261,
       AEBShotCount= 262,
       SpotMeterLinkToAFPoint= 263,
       SafetyShift= 264,
       UsableShootingModes= 265,
       UsableMeteringModes= 266,
       ExposureModeInManual= 267,
       ShutterSpeedRange= 268,
       ApertureRange= 269,
       ApplyShootingMeteringMode= 270,
       FlashSyncSpeedAv= 271,
       AEMicroadjustment= 272,
       FEMicroadjustment= 273,
       SameExposureForNewAperture= 274,
       ExposureCompAutoCancel= 275,
       AELockMeterModeAfterFocus= 276,
       Unknown2= 277,
       LongExposureNoiseReduction= 513,
       HighISONoiseReduction= 514,
       HighlightTonePriority= 515,
       AutoLightingOptimizer= 516,
       ETTLII= 772,
       ShutterCurtainSync= 773,
       FlashFiring= 774,
       ViewInfoDuringExposure= 1031,
       LCDIlluminationDuringBulb= 1032,
       InfoButtonWhenShooting= 1033,
       ViewfinderWarnings= 1034,
       LVShootingAreaDisplay= 1035,
       LVShootingAreaDisplay2= 1036,
       /// <summary>
       /// 1280 is 0x0500; apart from Unknown1 it is the only member with a zero low byte.
       /// </summary>
       Unknown3= 1280,
       USMLensElectronicMF= 1281,
       AIServoTrackingSensitivity= 1282,
       AIServoImagePriority= 1283,
       AIServoTrackingMethod= 1284,
       LensDriveNoAF= 1285,
       LensAFStopButton= 1286,
       AFMicroadjustment= 1287,
       AFPointAreaExpansion= 1288,
       SelectableAFPoint= 1289,
       SwitchToRegisteredAFPoint= 1290,
       AFPointAutoSelection= 1291,
       AFPointDisplayDuringFocus= 1292,
       AFPointBrightness= 1293,
       AFAssistBeam= 1294,
       AFPointSelectionMethod= 1295,
       /// <summary>
       /// 1296 (0x0510), between AFPointSelectionMethod and this member, has no name.
       /// </summary>
       AFDuringLiveView= 1297,
       SelectAFAreaSelectMode= 1298,
       ManualAFPointSelectPattern= 1299,
       DisplayAllAFPoints= 1300,
       FocusDisplayAIServoAndMF= 1301,
       OrientationLinkedAFPoint= 1302,
       MultiControllerWhileMetering= 1303,
       AccelerationTracking= 1304,
       AIServoFirstImagePriority= 1305,
       AIServoSecondImagePriority= 1306,
       AFAreaSelectMethod= 1307,
       AutoAFPointColorTracking= 1308,
       VFDisplayIllumination= 1309,
       InitialAFPointAIServoAF= 1310,
       MirrorLockup= 1551,
       ContinuousShootingSpeed= 1552,
       ContinuousShotLimit= 1553,
       RestrictDriveModes= 1554,
       ShutterAELock= 1793,
       AFOnAELockButtonSwitch= 1794,
       QuickControlDialInMeter= 1795,
       SetButtonWhenShooting= 1796,
       ManualTv= 1797,
       DialDirectionTvAv= 1798,
       AvSettingWithoutLens= 1799,
       WBMediaImageSizeSetting= 1800,
       LockMicrophoneButton= 1801,
       ButtonFunctionControlOff= 1802,
       AssignFuncButton= 1803,
       CustomControls= 1804,
       StartMovieShooting= 1805,
       FlashButtonFunction= 1806,
       MultiFunctionLock= 1807,
       TrashButtonFunction= 1808,
       ShutterReleaseWithoutLens= 1809,
       ControlRingRotation= 1810,
       FocusRingRotation= 1811,
       RFLensMFFocusRingSensitivity= 1812,
       CustomizeDials= 1813,
       FocusingScreen= 2059,
       TimerLength= 2060,
       ShortReleaseTimeLag= 2061,
       AddAspectRatioInfo= 2062,
       AddOriginalDecisionData= 2063,
       LiveViewExposureSimulation= 2064,
       LCDDisplayAtPowerOn= 2065,
       MemoAudioQuality= 2066,
       DefaultEraseOption= 2067,
       RetractLensOnPowerOff= 2068,
       AddIPTCInformation= 2069,
       AudioCompression= 2070,
    }

    /// <summary>
    /// Dense from 0 to 5, then DigitalLensOptimizer at 10, leaving 6 to 9 unnamed.
    /// </summary>
    [ComVisible(false)]
    public enum Cr2LightingOptIndex
    {
       Unknown1= 0,
       PeripheralIlluminationCorr= 1,
       AutoLightingOptimizer= 2,
       HighlightTonePriority= 3,
       LongExposureNoiseReduction= 4,
       HighISONoiseReduction= 5,
       DigitalLensOptimizer= 10,
    }

    /// <summary>
    /// Starts at 4 and skips 5, so the default 0, the values 1 to 3, and 5 have no member.
    /// </summary>
    [ComVisible(false)]
    public enum Cr2LogInfoIndex
    {
       CompressionFormat= 4,
       Sharpness= 6,
       Saturation= 7,
       ColorTone= 8,
       ColorSpace2= 9,
       ColorMatrix= 10,
       CanonLogVersion= 11,
    }

    /// <summary>
    /// Values of enumeration represents an Exif-based TIFF tags for Canon CR2 format
    /// </summary>
    [ComVisible(false)]
    public enum Cr2MakerNoteIndex
    {
       /// <summary>
       /// Tag numbers are written in hex. Most are below 0x0100, and a second block starts at
       /// ColorData1 (0x4001). Numbers such as 0x0003, 0x000a, 0x000b and 0x0014 are left unnamed,
       /// and no member is 0.
       /// </summary>
       CameraSettings= 0x0001,
       FocalLength= 0x0002,
       ShotInfo= 0x0004,
       Panorama= 0x0005,
       ImageType= 0x0006,
       FirmwareVersion= 0x0007,
       FileNumber= 0x0008,
       OwnerName= 0x0009,
       SerialNumber= 0x000c,
       CameraInfo= 0x000d,
       FileLength= 0x000e,
       CustomFunctions= 0x000f,
       ModelID= 0x0010,
       MovieInfo= 0x0011,
       CanonAFInfo= 0x0012,
       ThumbnailImageValidArea= 0x0013,
       SerialNumberFormat= 0x0015,
       SuperMacro= 0x001a,
       DateStampMode= 0x001c,
       MyColors= 0x001d,
       Categories= 0x0023,
       FaceDetect1= 0x0024,
       FaceDetect2= 0x0025,
       CanonAFInfo2= 0x0026,
       ContrastInfo= 0x0027,
       ImageUniqueID= 0x0028,
       WBInfo= 0x0029,
       FaceDetect3= 0x002f,
       TimeInfo= 0x0035,
       BatteryType= 0x0038,
       AFInfo3= 0x003c,
       RawDataOffset= 0x0081,
       OriginalDecisionDataOffset= 0x0083,
       CustomFunctions1D= 0x0090,
       PersonalFunctions= 0x0091,
       PersonalFunctionValues= 0x0092,
       CanonFileInfo= 0x0093,
       AFPointsInFocus1D= 0x0094,
       LensModel= 0x0095,
       SerialInfo= 0x0096,
       DustRemovalData= 0x0097,
       CropInfo= 0x0098,
       CustomFunctions2= 0x0099,
       AspectInfo= 0x009a,
       ProcessingInfo= 0x00a0,
       ToneCurveTable= 0x00a1,
       SharpnessTable= 0x00a2,
       SharpnessFreqTable= 0x00a3,
       WhiteBalanceTable= 0x00a4,
       ColorBalance= 0x00a9,
       MeasuredColor= 0x00aa,
       ColorTemperature= 0x00ae,
       CanonFlags= 0x00b0,
       ModifiedInfo= 0x00b1,
       ToneCurveMatching= 0x00b2,
       WhiteBalanceMatching= 0x00b3,
       ColorSpace= 0x00b4,
       PreviewImageInfo= 0x00b6,
       VRDOffset= 0x00d0,
       SensorInfo= 0x00e0,
       /// <summary>
       /// The 0x40xx block is not contiguous. For example, CustomPictureStyleFileName at 0x4010
       /// directly follows PictureStylePC at 0x4009, skipping 0x400a to 0x400f.
       /// </summary>
       ColorData1= 0x4001,
       CRWParam= 0x4002,
       ColorInfo= 0x4003,
       Flavor= 0x4005,
       PictureStyleUserDef= 0x4008,
       PictureStylePC= 0x4009,
       CustomPictureStyleFileName= 0x4010,
       AFMicroAdj= 0x4013,
       VignettingCorr= 0x4015,
       VignettingCorr2= 0x4016,
       LightingOpt= 0x4018,
       LensInfo= 0x4019,
       AmbienceInfo= 0x4020,
       MultiExp= 0x4021,
       FilterInfo= 0x4024,
       HDRInfo= 0x4025,
       LogInfo= 0x4026,
       AFConfig= 0x4028,
       RawBurstModeRoll= 0x403f,
    }

    /// <summary>
    /// Values 1 to 11 follow the same order as ToneCurve through DigitalGain in Cr2ProcessingIndex,
    /// so each Modified member equals its Processing counterpart, e.g. ModifiedColorTemp and
    /// ColorTemperature are both 9. Unlike that enum, this one has no member at 0 and nothing for
    /// 12 and 13.
    /// </summary>
    [ComVisible(false)]
    public enum Cr2ModifiedInfoIndex
    {
       ModifiedToneCurve= 1,
       ModifiedSharpness= 2,
       ModifiedSharpnessFreq= 3,
       ModifiedSensorRedLevel= 4,
       ModifiedSensorBlueLevel= 5,
       ModifiedWhiteBalanceRed= 6,
       ModifiedWhiteBalanceBlue= 7,
       ModifiedWhiteBalance= 8,
       ModifiedColorTemp= 9,
       ModifiedPictureStyle= 10,
       ModifiedDigitalGain= 11,
    }

    /// <summary>
    /// Combines small values 1 to 6 with a block from 0x6A to 0x74 (106 to 116). In that block 0x72
    /// is unnamed. The hex digits are written in mixed case, which does not change any value.
    /// </summary>
    [ComVisible(false)]
    public enum Cr2MovieInfoIndex
    {
       FrameRate= 0x0001,
       FrameCount= 0x0002,
       FrameCount2= 0x0004,
       FrameRate2= 0x0006,
       Duration= 0x006A,
       AudioBitrate= 0x6c,
       AudioSampleRate= 0x6E,
       AudioChannels= 0x70,
       VideoCodec= 0x0074,
    }

    /// <summary>
    /// Dense from 0 to 3, then Unknown2 at 5, leaving 4 unnamed.
    /// </summary>
    [ComVisible(false)]
    public enum Cr2MultiExpIndex
    {
       Unknown1= 0,
       MultiExposure= 1,
       MultiExposureControl= 2,
       MultiExposureShots= 3,
       Unknown2= 5,
    }
    
    /// <summary>
    /// Only 2 and 5 are named, so the default 0 and every other number have no member.
    /// </summary>
    [ComVisible(false)]
    public enum Cr2PanoramaIndex
    {
       PanoramaFrameNumber= 0x0002,
       PanoramaDirection= 0x0005,
    }

    [ComVisible(false)]
    public enum Cr2PersonalFuncValuesIndex
    {
       Unknown1= 0,
       PF1Value= 1,
       PF2Value= 2,
       PF3Value= 3,
       PF4ExposureTimeMin= 4,
       PF4ExposureTimeMax= 5,
       PF5ApertureMin= 6,
       PF5ApertureMax= 7,
       PF8BracketShots= 8,
       PF19ShootingSpeedLow= 9,
       PF19ShootingSpeedHigh= 10,
       PF20MaxContinousShots= 11,
       PF23ShutterButtonTime= 12,
       PF23FELockTime= 13,
       PF23PostReleaseTime= 14,
       PF25AEMode= 15,
       PF25MeteringMode= 16,
       PF25DriveMode= 17,
       PF25AFMode= 18,
       PF25AFPointSel= 19,
       PF25ImageSize= 20,
       PF25WBMode= 21,
       PF25Parameters= 22,
       PF25ColorMatrix= 23,
       PF27Value= 24,
    }

    /// <summary>
    /// Up to PF10, each value is its PF number plus one (PF10RetainProgramShift = 11). PF11, PF12
    /// and PF22 are absent, so 12, 13 and 23 are unnamed. The plus-one rule still holds from PF13 =
    /// 14 to PF31 = 32.
    /// </summary>
    [ComVisible(false)]
    public enum Cr2PersonalFuncsIndex
    {
       Unknown1= 0,
       PF0CustomFuncRegistration= 1,
       PF1DisableShootingModes= 2,
       PF2DisableMeteringModes= 3,
       PF3ManualExposureMetering= 4,
       PF4ExposureTimeLimits= 5,
       PF5ApertureLimits= 6,
       PF6PresetShootingModes= 7,
       PF7BracketContinuousShoot= 8,
       PF8SetBracketShots= 9,
       PF9ChangeBracketSequence= 10,
       PF10RetainProgramShift= 11,
       PF13DrivePriority= 14,
       PF14DisableFocusSearch= 15,
       PF15DisableAFAssistBeam= 16,
       PF16AutoFocusPointShoot= 17,
       PF17DisableAFPointSel= 18,
       PF18EnableAutoAFPointSel= 19,
       PF19ContinuousShootSpeed= 20,
       PF20LimitContinousShots= 21,
       PF21EnableQuietOperation= 22,
       PF23SetTimerLengths= 24,
       PF24LightLCDDuringBulb= 25,
       PF25DefaultClearSettings= 26,
       PF26ShortenReleaseLag= 27,
       PF27ReverseDialRotation= 28,
       PF28NoQuickDialExpComp= 29,
       PF29QuickDialSwitchOff= 30,
       PF30EnlargementMode= 31,
       PF31OriginalDecisionData= 32,
    }

    [ComVisible(false)]
    public enum Cr2ProcessingIndex
    {
       Unknown1= 0,
       ToneCurve= 1,
       Sharpness= 2,
       SharpnessFrequency= 3,
       SensorRedLevel= 4,
       SensorBlueLevel= 5,
       WhiteBalanceRed= 6,
       WhiteBalanceBlue= 7,
       WhiteBalance= 8,
       ColorTemperature= 9,
       PictureStyle= 10,
       DigitalGain= 11,
       WBShiftAB= 12,
       WBShiftGM= 13,
    }

    /// <summary>
    /// Dense from 0 to 12. Both the sensor borders and the black-mask borders run left, top, right,
    /// bottom, four apart: SensorLeftBorder 5 pairs with BlackMaskLeftBorder 9.
    /// </summary>
    [ComVisible(false)]
    public enum Cr2SensorInfoIndex
    {
       Unknown1= 0,
       SensorWidth= 1,
       SensorHeight= 2,
       Unknown2= 3,
       Unknown3= 4,
       SensorLeftBorder= 5,
       SensorTopBorder= 6,
       SensorRightBorder= 7,
       SensorBottomBorder= 8,
       BlackMaskLeftBorder = 9,
       BlackMaskTopBorder = 10,
       BlackMaskRightBorder = 11,
       BlackMaskBottomBorder= 12,
    }

    /// <summary>
    /// Dense from 0 to 33. Unknown members fill the positions without names, so every number in
    /// that range converts to a named value.
    /// </summary>
    [ComVisible(false)]
    public enum Cr2ShotInfoIndex
    {
       Unknown1= 0,
       AutoISO= 1,
       BaseISO= 2,
       MeasuredEV= 3,
       TargetAperture= 4,
       TargetExposureTime= 5,
       ExposureCompensation= 6,
       WhiteBalance= 7,
       SlowShutter= 8,
       SequenceNumber= 9,
       OpticalZoomCode= 10,
       Unknown2= 11,
       CameraTemperature = 12,
       FlashGuideNumber = 13,
       AFPointsInFocus = 14,
       FlashExposureComp = 15,
       AutoExposureBracketing = 16,
       AEBBracketValue = 17,
       ControlMode = 18,
       FocusDistanceUpper = 19,
       FocusDistanceLower = 20,
       FNumber = 21,
       ExposureTime = 22,
       MeasuredEV2 = 23,
       BulbDuration = 24,
       Unknown3 = 25,
       CameraType = 26,
       AutoRotate = 27,
       NDFilter = 28,
       SelfTimer2 = 29,
       Unknown4 = 30,
       Unknown5 = 31,
       Unknown6 = 32,
       FlashOutput = 33,
    }

    [ComVisible(false)]
    public enum Cr2TimeInfoIndex
    {
       Unknown1= 0,
       TimeZone= 1,
       TimeZoneCity= 2,
       DaylightSavings= 3,
    }

    /// <summary>
    /// Only 5, 6, 7 and 9 are named. Everything below 5, including the default 0, and 8 have no
    /// member.
    /// </summary>
    [ComVisible(false)]
    public enum Cr2VignettingCorr2Index
    {
       PeripheralLightingSetting= 5,
       ChromaticAberrationSetting= 6,
       DistortionCorrectionSetting= 7,
       DigitalLensOptimizerSetting= 9,
    }
    
    /// <summary>
    /// Each named level sits eight above the previous one, from Auto at 2 to Custom2 at 74. Every
    /// level except Custom2 has an Unknown member one above it. Level k, counting from 0, is 2 +
    /// 8k. For example, Tungsten is the fourth level, so 2 + 8 × 3 = 26.
    /// </summary>
    [ComVisible(false)]
    public enum Cr2WBInfoIndex
    {
       WB_GRBGLevelsAuto= 2,
       Unknown1= 3,
       WB_GRBGLevelsDaylight= 10,
       Unknown2= 11,
       WB_GRBGLevelsCloudy= 18,
       Unknown3= 19,
       WB_GRBGLevelsTungsten= 26,
       Unknown4= 27,
       WB_GRBGLevelsFluorescent= 34,
       Unknown5= 35,
       WB_GRBGLevelsFluorHigh= 42,
       Unknown6= 43,
       WB_GRBGLevelsFlash= 50,
       Unknown7= 51,
       WB_GRBGLevelsUnderwater= 58,
       Unknown8= 59,
       WB_GRBGLevelsCustom1= 66,
       Unknown9= 67,
       WB_GRBGLevelsCustom2= 74,
    }
}
