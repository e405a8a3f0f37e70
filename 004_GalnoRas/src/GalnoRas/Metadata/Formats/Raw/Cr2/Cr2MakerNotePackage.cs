using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Image.Exif.MakerNotes;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.Raw.Cr2
{   
    /// <summary>
    /// Exposes common properties for Canon MakerNote package.
    /// </summary>
    [ComVisible(false)]
    public sealed class Cr2MakerNotePackage : RawMakerNotePackage
    {
		/// <summary>
		/// Every member of this class is a typed view over one keyed entry of the base package.
		/// GetValue reads by a string key and SetValue writes by the same key. The key string
		/// decides which entry is touched, not the member name. A property can be renamed without
		/// moving data, but its getter and setter must always name the identical key.
		/// </summary>
		internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            // A new descriptor collection is built on every call. Nothing in this class caches it.
            return new RawMetadataDescriptors();
        }

        /// <summary>
        /// Gets or sets the properties package Cr2CameraSettings.
        /// Camera-related information specific to Canon Digital Cameras.
        /// NB: Package contents are described in «Cr2CameraSettings» and linked classes specification.
        /// </summary>
        public Cr2CameraSettingsPackage Cr2CameraSettingsPackage
        {
            // The package entry and the CameraSettings number below live under different keys.
            // Writing one leaves the other as it was.
            get { return GetValue("Cr2CameraSettingsPackage").ToClass<Cr2CameraSettingsPackage>(); }
            set { SetValue("Cr2CameraSettingsPackage", value); }
        }
        /// <summary>
        /// Gets or sets the CameraSettings.
        /// Camera-related information specific to Canon Digital Cameras.
        /// NB: Package contents are described in «CameraSettings» and linked classes specification.
        /// </summary>
        public Int64 CameraSettings
        {
            // This key has no "Cr2" prefix, unlike the other scalar entries beside the packages. A
            // missing entry and a stored 0 read back the same, because 0 is passed as the
            // fallback.
            get { return GetValue("CameraSettings").ToStruct<Int64>(default(Int64)); }
            set { SetValue("CameraSettings", value); }
        }
        /// <summary>
        /// Gets or sets the properties package Cr2FocalLength.
        /// Focal length information specific to Canon Digital Cameras.
        /// </summary>
        public Cr2FocalLengthPackage Cr2FocalLengthPackage
        {
            // This key ends in "Key", unlike most package keys in this class. Getter and setter
            // must keep exactly this string. If only one of them changed, values set here would be
            // invisible to the getter.
            get { return GetValue("Cr2FocalLengthPackageKey").ToClass<Cr2FocalLengthPackage>(); }
            set { SetValue("Cr2FocalLengthPackageKey", value); }
        }
        /// <summary>
        /// Gets or sets the Cr2FocalLength.
        /// Focal length information specific to Canon Digital Cameras.
        /// </summary>
        public Int64 Cr2FocalLength
        {
            // This entry is separate from the package at "Cr2FocalLengthPackageKey". Setting the
            // package never updates this number, and the reverse holds too, so the two can
            // disagree.
            get { return GetValue("Cr2FocalLength").ToStruct<Int64>(default(Int64)); }
            set { SetValue("Cr2FocalLength", value); }
        }
        /// <summary>
        /// Gets or sets the properties package Cr2ShotInfo.
        /// Various shooting settings specific to Canon Digital Cameras.
        /// </summary>
        public Cr2ShotInfoPackage Cr2ShotInfoPackage
        {
            // Same rule as the focal length package: the "Key" suffix is part of the entry name,
            // and both accessors must carry it unchanged.
            get { return GetValue("Cr2ShotInfoPackageKey").ToClass<Cr2ShotInfoPackage>(); }
            set { SetValue("Cr2ShotInfoPackageKey", value); }
        }
        /// <summary>
        /// Gets or sets the Cr2ShotInfo.
        /// Various shooting settings specific to Canon Digital Cameras.
        /// </summary>
        public Int64 Cr2ShotInfo
        {
            get { return GetValue("Cr2ShotInfo").ToStruct<Int64>(default(Int64)); }
            set { SetValue("Cr2ShotInfo", value); }
        }
        /// <summary>
        /// Gets or sets the properties package Cr2Panorama.
        /// Panorama-related settings and his tory specific to Canon Digital Cameras.
        /// </summary>
        public Cr2PanoramaPackage Cr2PanoramaPackage
        {
            // The package and the Cr2Panorama number below are separate entries.
            get { return GetValue("Cr2PanoramaPackage").ToClass<Cr2PanoramaPackage>(); }
            set { SetValue("Cr2PanoramaPackage", value); }
        }
        /// <summary>
        /// Gets or sets the Cr2Panorama.
        /// Panorama-related settings and his tory specific to Canon Digital Cameras.
        /// </summary>
        public Int64 Cr2Panorama
        {
            get { return GetValue("Cr2Panorama").ToStruct<Int64>(default(Int64)); }
            set { SetValue("Cr2Panorama", value); }
        }
        /// <summary>
        /// Gets or sets the properties package Cr2MovieInfo.
        /// Movie Recording Settings specific to Canon Digital Cameras.
        /// </summary>
        public Cr2MovieInfoPackage Cr2MovieInfoPackage
        {
            // The package and the Cr2MovieInfo number below use different keys and are never
            // synchronised here.
            get { return GetValue("Cr2MovieInfoPackage").ToClass<Cr2MovieInfoPackage>(); }
            set { SetValue("Cr2MovieInfoPackage", value); }
        }
        /// <summary>
        /// Gets or sets the Cr2MovieInfo.
        /// Movie Recording Settings specific to Canon Digital Cameras.
        /// </summary>
        public Int64 Cr2MovieInfo
        {
            get { return GetValue("Cr2MovieInfo").ToStruct<Int64>(default(Int64)); }
            set { SetValue("Cr2MovieInfo", value); }
        }
        /// <summary>
        /// The AF info package is reachable only through internal methods, not through a public
        /// property, so only code in this assembly can read it.
        /// </summary>
        internal Cr2AFInfoPackage GetAFInfoPackage()
        {
            return GetValue("Cr2AFInfoPackage").ToClass<Cr2AFInfoPackage>();
        }
        /// <summary>
        /// Writes only "Cr2AFInfo2Package"'s sibling entry "Cr2AFInfoPackage". The "Cr2AFInfo"
        /// number is a separate entry and is left untouched.
        /// </summary>
        internal void SetAFInfoPackage(Cr2AFInfoPackage value)
        {
            SetValue("Cr2AFInfoPackage", value);
        }
        /// <summary>
        /// Returns 0 when the entry is absent, through the default fallback.
        /// </summary>
        internal Int64 GetAFInfo()
        {
            return GetValue("Cr2AFInfo").ToStruct<Int64>(default(Int64));
        }
        internal void SetAFInfo(Int64 value)
        {
            SetValue("Cr2AFInfo", value);
        }
        /// <summary>
        /// Gets or sets the properties package Cr2AFInfo2.
        /// Extracted information about AF point selection in camera's viewfinder specific to Canon Digital Cameras.
        /// </summary>
        public Cr2AFInfo2Package Cr2AFInfo2Package
        {
            // The package and the Cr2AFInfo2 number below are separate entries.
            get { return GetValue("Cr2AFInfo2Package").ToClass<Cr2AFInfo2Package>(); }
            set { SetValue("Cr2AFInfo2Package", value); }
        }
        /// <summary>
        /// Gets or sets the Cr2AFInfo2.
        /// Extracted information about AF point selection in camera's viewfinder specific to Canon Digital Cameras.
        /// </summary>
        public Int64 Cr2AFInfo2
        {
            get { return GetValue("Cr2AFInfo2").ToStruct<Int64>(default(Int64)); }
            set { SetValue("Cr2AFInfo2", value); }
        }
        /// <summary>
        /// Gets or sets the properties package Cr2WBInfo.
        /// White balance related settings for images taken on Canon Digital Cameras.
        /// </summary>
        public Cr2WBInfoPackage Cr2WBInfoPackage
        {
            // The package and the Cr2WBInfo number below use different keys, so each must be set
            // on its own.
            get { return GetValue("Cr2WBInfoPackage").ToClass<Cr2WBInfoPackage>(); }
            set { SetValue("Cr2WBInfoPackage", value); }
        }
        /// <summary>
        /// Gets or sets the Cr2WBInfo.
        /// White balance related settings for images taken on Canon Digital Cameras.
        /// </summary>
        public Int64 Cr2WBInfo
        {
            get { return GetValue("Cr2WBInfo").ToStruct<Int64>(default(Int64)); }
            set { SetValue("Cr2WBInfo", value); }
        }
        /// <summary>
        /// Gets or sets the properties package Cr2TimeInfo.
        /// Various time specific to Canon Digital Cameras.
        /// </summary>
        public Cr2TimeInfoPackage Cr2TimeInfoPackage
        {
            // The package and the Cr2TimeInfo number below are separate entries.
            get { return GetValue("Cr2TimeInfoPackage").ToClass<Cr2TimeInfoPackage>(); }
            set { SetValue("Cr2TimeInfoPackage", value); }
        }
        /// <summary>
        /// Gets or sets the Cr2TimeInfo.
        /// Various time specific to Canon Digital Cameras.
        /// </summary>
        public Int64 Cr2TimeInfo
        {
            get { return GetValue("Cr2TimeInfo").ToStruct<Int64>(default(Int64)); }
            set { SetValue("Cr2TimeInfo", value); }
        }
        /// <summary>
        /// Gets or sets the properties package Cr2AFInfo3.
        /// Extracted information about AF point selection in camera's viewfinder specific to Canon Digital Cameras.
        /// </summary>
        public Cr2AFInfo2Package Cr2AFInfo3Package
        {
            // The AFInfo3 entry is converted to the same package type as AFInfo2. The ToClass type
            // argument must stay equal to the property type, because the getter returns exactly
            // what ToClass produces.
            get { return GetValue("Cr2AFInfo3Package").ToClass<Cr2AFInfo2Package>(); }
            set { SetValue("Cr2AFInfo3Package", value); }
        }
        /// <summary>
        /// Gets or sets the Cr2AFInfo3.
        /// Extracted information about AF point selection in camera's viewfinder specific to Canon Digital Cameras.
        /// </summary>
        public Int64 Cr2AFInfo3
        {
            get { return GetValue("Cr2AFInfo3").ToStruct<Int64>(default(Int64)); }
            set { SetValue("Cr2AFInfo3", value); }
        }
        /// <summary>
        /// Gets or sets the properties package Cr2Functions1D.
        /// Custom function setting for EOS Digital Cameras specific to Canon Digital Cameras.
        /// </summary>
        public Cr2Functions1DPackage Cr2Functions1DPackage
        {
            // The package and the Cr2Functions1D number below are separate entries.
            get { return GetValue("Cr2Functions1DPackage").ToClass<Cr2Functions1DPackage>(); }
            set { SetValue("Cr2Functions1DPackage", value); }
        }
        /// <summary>
        /// Gets or sets the Cr2Functions1D.
        /// Custom function setting for EOS Digital Cameras specific to Canon Digital Cameras.
        /// </summary>
        public Int64 Cr2Functions1D
        {
            get { return GetValue("Cr2Functions1D").ToStruct<Int64>(default(Int64)); }
            set { SetValue("Cr2Functions1D", value); }
        }
        /// <summary>
        /// Gets or sets the properties package Cr2PersonalFuncs.
        /// PersonalFunctions settings for EOS Digital Cameras specific to Canon Digital Cameras.
        /// </summary>
        public Cr2PersonalFuncsPackage Cr2PersonalFuncsPackage
        {
            // The package and the Cr2PersonalFuncs number below are separate entries. The values
            // package at "Cr2PersonalFuncValuesPackage" is a third, independent entry.
            get { return GetValue("Cr2PersonalFuncsPackage").ToClass<Cr2PersonalFuncsPackage>(); }
            set { SetValue("Cr2PersonalFuncsPackage", value); }
        }
        /// <summary>
        /// Gets or sets the Cr2PersonalFuncs.
        /// PersonalFunctions settings for EOS Digital Cameras specific to Canon Digital Cameras.
        /// </summary>
        public Int64 Cr2PersonalFuncs
        {
            get { return GetValue("Cr2PersonalFuncs").ToStruct<Int64>(default(Int64)); }
            set { SetValue("Cr2PersonalFuncs", value); }
        }
        /// <summary>
        /// Gets or sets the properties package Cr2PersonalFuncValues.
        /// PersonalFunction values for EOS Digital Cameras specific to Canon Digital Cameras.
        /// </summary>
        public Cr2PersonalFuncValuesPackage Cr2PersonalFuncValuesPackage
        {
            // This package is independent of the Cr2PersonalFuncs package above, although both
            // carry personal function data.
            get { return GetValue("Cr2PersonalFuncValuesPackage").ToClass<Cr2PersonalFuncValuesPackage>(); }
            set { SetValue("Cr2PersonalFuncValuesPackage", value); }
        }
        /// <summary>
        /// Gets or sets the Cr2PersonalFuncValues.
        /// PersonalFunction values for EOS Digital Cameras specific to Canon Digital Cameras.
        /// </summary>
        public Int64 Cr2PersonalFuncValues
        {
            get { return GetValue("Cr2PersonalFuncValues").ToStruct<Int64>(default(Int64)); }
            set { SetValue("Cr2PersonalFuncValues", value); }
        }
        /// <summary>
        /// Gets or sets the properties package Cr2FileInfo.
        /// Battery level and other indicators for Canon Digital Cameras.
        /// </summary>
        public Cr2FileInfoPackage Cr2FileInfoPackage
        {
            // The package and the Cr2FileInfo number below are separate entries.
            get { return GetValue("Cr2FileInfoPackage").ToClass<Cr2FileInfoPackage>(); }
            set { SetValue("Cr2FileInfoPackage", value); }
        }
        /// <summary>
        /// Gets or sets the Cr2FileInfo.
        /// Battery level and other indicators for Canon Digital Cameras.
        /// </summary>
        public Int64 Cr2FileInfo
        {
            get { return GetValue("Cr2FileInfo").ToStruct<Int64>(default(Int64)); }
            set { SetValue("Cr2FileInfo", value); }
        }
        /// <summary>
        /// Gets or sets the properties package Cr2CropInfo.
        /// Information about cropping (image aspects) specific to Canon Digital Cameras.
        /// </summary>
        public Cr2CropInfoPackage Cr2CropInfoPackage
        {
            // The package and the Cr2CropInfo number below are separate entries.
            get { return GetValue("Cr2CropInfoPackage").ToClass<Cr2CropInfoPackage>(); }
            set { SetValue("Cr2CropInfoPackage", value); }
        }
        /// <summary>
        /// Gets or sets the Cr2CropInfo.
        /// Information about cropping (image aspects) specific to Canon Digital Cameras.
        /// </summary>
        public Int64 Cr2CropInfo
        {
            get { return GetValue("Cr2CropInfo").ToStruct<Int64>(default(Int64)); }
            set { SetValue("Cr2CropInfo", value); }
        }
        /// <summary>
        /// Read as CustomFunctionStore rather than as a dedicated package type. Whatever is stored
        /// under "Cr2Functions2Package" has to be convertible to that type for this getter to
        /// return it.
        /// </summary>
        internal CustomFunctionStore GetFunctions2Package()
        {
            return GetValue("Cr2Functions2Package").ToClass<CustomFunctionStore>();
        }
        /// <summary>
        /// Stores the store object under the package key. The "Cr2Functions2" number has its own
        /// key and does not follow this value.
        /// </summary>
        internal void SetFunctions2Package(CustomFunctionStore value)
        {
            SetValue("Cr2Functions2Package", value);
        }
        /// <summary>
        /// Internal like the package accessors. A missing entry reads as 0.
        /// </summary>
        internal Int64 GetFunctions2()
        {
            return GetValue("Cr2Functions2").ToStruct<Int64>(default(Int64));
        }
        internal void SetFunctions2(Int64 value)
        {
            SetValue("Cr2Functions2", value);
        }
        /// <summary>
        /// Gets or sets the properties package Cr2AspectInfo.
        /// Information about image aspects specific to Canon Digital Cameras.
        /// </summary>
        public Cr2AspectInfoPackage Cr2AspectInfoPackage
        {
            // This package is independent of Cr2CropInfoPackage. Setting one does not touch the
            // other.
            get { return GetValue("Cr2AspectInfoPackage").ToClass<Cr2AspectInfoPackage>(); }
            set { SetValue("Cr2AspectInfoPackage", value); }
        }
        /// <summary>
        /// Gets or sets the Cr2AspectInfo.
        /// Information about image aspects specific to Canon Digital Cameras.
        /// </summary>
        public Int64 Cr2AspectInfo
        {
            get { return GetValue("Cr2AspectInfo").ToStruct<Int64>(default(Int64)); }
            set { SetValue("Cr2AspectInfo", value); }
        }
        /// <summary>
        /// Gets or sets the properties package Cr2Processing.
        /// Information about image processing specific to Canon Digital Cameras.
        /// </summary>
        public Cr2ProcessingPackage Cr2ProcessingPackage
        {
            // The package and the Cr2Processing number below are separate entries.
            get { return GetValue("Cr2ProcessingPackage").ToClass<Cr2ProcessingPackage>(); }
            set { SetValue("Cr2ProcessingPackage", value); }
        }
        /// <summary>
        /// Gets or sets the Cr2Processing.
        /// Information about image processing specific to Canon Digital Cameras.
        /// </summary>
        public Int64 Cr2Processing
        {
            get { return GetValue("Cr2Processing").ToStruct<Int64>(default(Int64)); }
            set { SetValue("Cr2Processing", value); }
        }
        /// <summary>
        /// Gets or sets the properties package Cr2ColorBalance.
        /// Color balance settings for shots made on Canon Digital Cameras.
        /// </summary>
        public Cr2ColorBalancePackage Cr2ColorBalancePackage
        {
            // The package and the Cr2ColorBalance number below are separate entries.
            get { return GetValue("Cr2ColorBalancePackage").ToClass<Cr2ColorBalancePackage>(); }
            set { SetValue("Cr2ColorBalancePackage", value); }
        }
        /// <summary>
        /// Gets or sets the Cr2ColorBalance.
        /// Color balance settings for shots made on Canon Digital Cameras.
        /// </summary>
        public Int64 Cr2ColorBalance
        {
            get { return GetValue("Cr2ColorBalance").ToStruct<Int64>(default(Int64)); }
            set { SetValue("Cr2ColorBalance", value); }
        }
        /// <summary>
        /// Gets or sets the properties package Cr2ModifiedInfo.
        /// Extracted information about local settings for images taken with Canon Digital Cameras.
        /// </summary>
        public Cr2ModifiedInfoPackage Cr2ModifiedInfoPackage
        {
            // The package and the Cr2ModifiedInfo number below are separate entries.
            get { return GetValue("Cr2ModifiedInfoPackage").ToClass<Cr2ModifiedInfoPackage>(); }
            set { SetValue("Cr2ModifiedInfoPackage", value); }
        }
        /// <summary>
        /// Gets or sets the Cr2ModifiedInfo.
        /// Extracted information about local settings for images taken with Canon Digital Cameras.
        /// </summary>
        public Int64 Cr2ModifiedInfo
        {
            get { return GetValue("Cr2ModifiedInfo").ToStruct<Int64>(default(Int64)); }
            set { SetValue("Cr2ModifiedInfo", value); }
        }
        /// <summary>
        /// Gets or sets the properties package Cr2SensorInfo.
        /// Some specifications for Canon sensor specific to Canon Digital Cameras.
        /// </summary>
        public Cr2SensorInfoPackage Cr2SensorInfoPackage
        {
            // The package and the Cr2SensorInfo number below are separate entries.
            get { return GetValue("Cr2SensorInfoPackage").ToClass<Cr2SensorInfoPackage>(); }
            set { SetValue("Cr2SensorInfoPackage", value); }
        }
        /// <summary>
        /// Gets or sets the Cr2SensorInfo.
        /// Some specifications for Canon sensor specific to Canon Digital Cameras.
        /// </summary>
        public Int64 Cr2SensorInfo
        {
            get { return GetValue("Cr2SensorInfo").ToStruct<Int64>(default(Int64)); }
            set { SetValue("Cr2SensorInfo", value); }
        }
        /// <summary>
        /// Gets or sets the properties package Cr2ColorInfo.
        /// Color related settings for Canon Digital Cameras.
        /// </summary>
        public Cr2ColorInfoPackage Cr2ColorInfoPackage
        {
            // The package and the Cr2ColorInfo number below are separate entries.
            get { return GetValue("Cr2ColorInfoPackage").ToClass<Cr2ColorInfoPackage>(); }
            set { SetValue("Cr2ColorInfoPackage", value); }
        }
        /// <summary>
        /// Gets or sets the Cr2ColorInfo.
        /// Color related settings for Canon Digital Cameras.
        /// </summary>
        public Int64 Cr2ColorInfo
        {
            get { return GetValue("Cr2ColorInfo").ToStruct<Int64>(default(Int64)); }
            set { SetValue("Cr2ColorInfo", value); }
        }
        /// <summary>
        /// Gets or sets the properties package Cr2AFMicroAdj.
        /// Focus information collected from some Canon Digital Cameras.
        /// </summary>
        public Cr2AFMicroAdjPackage Cr2AFMicroAdjPackage
        {
            // The package and the Cr2AFMicroAdj number below are separate entries.
            get { return GetValue("Cr2AFMicroAdjPackage").ToClass<Cr2AFMicroAdjPackage>(); }
            set { SetValue("Cr2AFMicroAdjPackage", value); }
        }
        /// <summary>
        /// Gets or sets the Cr2AFMicroAdj.
        /// Focus information collected from some Canon Digital Cameras.
        /// </summary>
        public Int64 Cr2AFMicroAdj
        {
            get { return GetValue("Cr2AFMicroAdj").ToStruct<Int64>(default(Int64)); }
            set { SetValue("Cr2AFMicroAdj", value); }
        }
        /// <summary>
        /// The vignetting correction package is exposed only through internal methods, so it stays
        /// out of the public surface of this class.
        /// </summary>
        internal Cr2VignettingCorr2Package GetVignettingCorr2Package()
        {
            return GetValue("Cr2VignettingCorr2Package").ToClass<Cr2VignettingCorr2Package>();
        }
        /// <summary>
        /// Writes the package entry only. The "Cr2VignettingCorr2" number is a distinct entry and
        /// keeps its old value.
        /// </summary>
        internal void SetVignettingCorr2Package(Cr2VignettingCorr2Package value)
        {
            SetValue("Cr2VignettingCorr2Package", value);
        }
        /// <summary>
        /// Returns 0 when the entry is absent.
        /// </summary>
        internal Int64 GetVignettingCorr2()
        {
            return GetValue("Cr2VignettingCorr2").ToStruct<Int64>(default(Int64));
        }
        internal void SetVignettingCorr2(Int64 value)
        {
            SetValue("Cr2VignettingCorr2", value);
        }
        /// <summary>
        /// Gets or sets the properties package Cr2LightingOpt.
        /// Settings for Digital Photo Professional specific to Canon Digital Cameras.
        /// </summary>
        public Cr2LightingOptPackage Cr2LightingOptPackage
        {
            // The package and the Cr2LightingOpt number below are separate entries.
            get { return GetValue("Cr2LightingOptPackage").ToClass<Cr2LightingOptPackage>(); }
            set { SetValue("Cr2LightingOptPackage", value); }
        }
        /// <summary>
        /// Gets or sets the Cr2LightingOpt.
        /// Settings for Digital Photo Professional specific to Canon Digital Cameras.
        /// </summary>
        public Int64 Cr2LightingOpt
        {
            get { return GetValue("Cr2LightingOpt").ToStruct<Int64>(default(Int64)); }
            set { SetValue("Cr2LightingOpt", value); }
        }
        /// <summary>
        /// Gets or sets the properties package Cr2MultiExp.
        /// Information about Multi-exposure feature of EOS 5D Mark III, 6D and EOS SL1 specific to Canon Digital Cameras.
        /// </summary>
        public Cr2MultiExpPackage Cr2MultiExpPackage
        {
            // The package and the Cr2MultiExp number below are separate entries.
            get { return GetValue("Cr2MultiExpPackage").ToClass<Cr2MultiExpPackage>(); }
            set { SetValue("Cr2MultiExpPackage", value); }
        }
        /// <summary>
        /// Gets or sets the Cr2MultiExp.
        /// Information about Multi-exposure feature of EOS 5D Mark III, 6D and EOS SL1 specific to Canon Digital Cameras.
        /// </summary>
        public Int64 Cr2MultiExp
        {
            get { return GetValue("Cr2MultiExp").ToStruct<Int64>(default(Int64)); }
            set { SetValue("Cr2MultiExp", value); }
        }
        /// <summary>
        /// Gets or sets the properties package Cr2LogInfo.
        /// Various settings mainly for EOS 5DS (R) specific to Canon Digital Cameras.
        /// </summary>
        public Cr2LogInfoPackage Cr2LogInfoPackage
        {
            // The package and the Cr2LogInfo number below are separate entries.
            get { return GetValue("Cr2LogInfoPackage").ToClass<Cr2LogInfoPackage>(); }
            set { SetValue("Cr2LogInfoPackage", value); }
        }
        /// <summary>
        /// Gets or sets the Cr2LogInfo.
        /// Various settings mainly for EOS 5DS (R) specific to Canon Digital Cameras.
        /// </summary>
        public Int64 Cr2LogInfo
        {
            get { return GetValue("Cr2LogInfo").ToStruct<Int64>(default(Int64)); }
            set { SetValue("Cr2LogInfo", value); }
        }
        /// <summary>
        /// Gets or sets the properties package Cr2AFConfig.
        /// Extracted information about AF settings for EOS 90D, EOS M6 Mark II and PowerShot ZOOM specific to Canon Digital Cameras.
        /// </summary>
        public Cr2AFConfigPackage Cr2AFConfigPackage
        {
            // The package and the Cr2AFConfig number below are separate entries.
            get { return GetValue("Cr2AFConfigPackage").ToClass<Cr2AFConfigPackage>(); }
            set { SetValue("Cr2AFConfigPackage", value); }
        }
        /// <summary>
        /// Gets or sets the Cr2AFConfig.
        /// Extracted information about AF settings for EOS 90D, EOS M6 Mark II and PowerShot ZOOM specific to Canon Digital Cameras.
        /// </summary>
        public Int64 Cr2AFConfig
        {
            get { return GetValue("Cr2AFConfig").ToStruct<Int64>(default(Int64)); }
            set { SetValue("Cr2AFConfig", value); }
        }
        /// <summary>
        /// Gets or sets the ImageType.
        /// Aggregated image type specific to Canon Digital Cameras. 
        /// The type is a combination of the file format, image size and image quality settings and takes a form such as "CRW:JPEG (RAW+JPEG): 23MB Large/Fine".
        /// </summary>
        public String ImageType
        {
            // The value is turned into text with ToString on whatever GetValue returns.
            get { return GetValue("ImageType").ToString(); }
            set { SetValue("ImageType", value); }
        }
        /// <summary>
        /// Gets or sets the FirmwareVersion.
        /// Firmware version specific to Canon Digital Cameras. Found in CR2 images and PowerShot and Ixus models.
        /// </summary>
        public String FirmwareVersion
        {
            // Read as text through ToString, like ImageType.
            get { return GetValue("FirmwareVersion").ToString(); }
            set { SetValue("FirmwareVersion", value); }
        }
        /// <summary>
        /// Gets or sets the FileNumber.
        /// File number specific to Canon Digital Cameras.
        /// </summary>
        public Int64 FileNumber
        {
            // A missing entry reads as 0 through the default fallback.
            get { return GetValue("FileNumber").ToStruct<Int64>(default(Int64)); }
            set { SetValue("FileNumber", value); }
        }
        /// <summary>
        /// Gets or sets the OwnerName.
        /// Owner name specific to Canon Digital Cameras.
        /// </summary>
        public String OwnerName
        {
            get { return GetValue("OwnerName").ToString(); }
            set { SetValue("OwnerName", value); }
        }
        /// <summary>
        /// Gets or sets the SerialNumber.
        /// Serial number specific to Canon Digital Cameras. 
        /// As of mid-2004, most Canon digital cameras have an 11-digit serial number, 
        /// and this tag is correspondingly an unsigned int, however the specific form this number takes offers further insight into a camera. 
        /// Here is a description from the ExifTool forum: "On all of the D-series cameras (EOS, 1D, 1Ds, 1D Mark II, 1D Mark II N, 1Ds Mark II, etc), 
        /// and for the D60 and 10D, the upper two digits are the model number. 
        /// It is 80 for the D30, 85 for the 1D Mark II, 94 for the 1D Mark IIN, 50 for the 1DS, 
        /// 51 for the 1Ds Mark II, 60 for the D60, 75 for the 10D, etc.
        /// Starting with the 1D Mark II N (which happens to be almost the last of the D-series models), 
        /// note the first 2 digits also relate to the body type. 
        /// All 20 or 30-series models tend to start with a '3' (like the 30D). 
        /// Everything else is D, 1, 5 or 6. 
        /// 
        ///  The next two digits are the year. 
        ///  The next two digits are the week of the year. 
        ///  The last four digits are just a unique count. 
        ///  There is some information in the published serial number, however, note that EOS 5D Mark II cameras produced prior to 2,958 units have majority of the serial number beginning with 022 
        ///  which is wrong. This policy has been known by Canon from the beginning of the people's complaints about this phenomenon (around end of 2008)". 
        ///  See [http://www.dpreview.com/forums/thread/2667810?page=10] for more details.
        /// </summary>
        public Int64 SerialNumber
        {
            // Held as Int64. An 11-digit serial of at most 99,999,999,999 fits well below the
            // Int64 limit of 9,223,372,036,854,775,807. A missing entry reads as 0, which is
            // indistinguishable from a stored 0.
            get { return GetValue("SerialNumber").ToStruct<Int64>(default(Int64)); }
            set { SetValue("SerialNumber", value); }
        }
        /// <summary>
        /// Gets or sets the FileLength.
        /// File length (bytes) specific to Canon Digital Cameras.
        /// </summary>
        public Int64 FileLength
        {
            // Held as Int64, so lengths above 2,147,483,647 bytes still fit. A missing entry reads
            // as 0.
            get { return GetValue("FileLength").ToStruct<Int64>(default(Int64)); }
            set { SetValue("FileLength", value); }
        }
        /// <summary>
        /// Gets or sets the ModelID.
        /// Model ID specific to Canon Digital Cameras.
        /// </summary>
        public Int64 ModelID
        {
            // Held as Int64. A missing entry reads as 0, which is indistinguishable from a stored
            // 0.
            get { return GetValue("ModelID").ToStruct<Int64>(default(Int64)); }
            set { SetValue("ModelID", value); }
        }
        /// <summary>
        /// Gets or sets the ThumbnailImageValidArea.
        /// Coordinates of the actual usable area of each orientation within thumbnail image specific to Canon Digital Cameras.
        /// </summary>
        public UInt16[] ThumbnailImageValidArea
        {
            // Each coordinate is a UInt16, so it is limited to 0..65535. The getter returns
            // whatever ToArray yields for the entry.
            get { return GetValue("ThumbnailImageValidArea").ToArray<UInt16>(); }
            // The array is handed to SetValue as given.
            set { SetValue("ThumbnailImageValidArea", value); }
        }
        /// <summary>
        /// Gets or sets the SerialNumberFormat.
        /// Serial number format specific to Canon Digital Cameras. 
        /// Defines the core of Canon's encoding scheme, and is unique for each camera series. 
        /// Canon's encoding scheme is designed to identify not only the exact camera model and date of manufacture, 
        /// but the original production order as well. For camera series using the format 0xYYYYxxxx or 0xYYxxxxxx, 
        /// the 'Y' digits comprise a hex-encoded date code in the format 0xYYWWDDorvator, where 'YY' encodes the year with an offset of 1996 (0x0c giving 1996+0x0c=2008), 
        /// 'WW' is the week of production, 'DD' is the day of the week (0=Sunday), and 'nn' represents the count of cameras produced on that day. 
        /// Hence the first three sample cameras listed below have serial numbers decodable as follows:
        /// D30     : 0x2608xxxx = 2002, week 38 (Sep 15-21), Sunday, camera 03384
        /// 10D     : 0x2f08xxxx = 2003, week 15 (Apr 7-13), Sunday, camera 01590
        /// 300D    : 460304xxxx = 2003, week 30 (Jul 21-27), Monday, camera 0491
        /// 1DmkII  : 1510xxxxxx = 2004, week 16 (Apr 12-18), Wednesday, camera 017671
        /// 30D     : 630804xxxx = 2005, week 32 (Aug 8-14), Monday, camera 0591
        /// 400D    : 7108170813 = 2006, week 33 (Aug 13-19), Sunday, camera 0813
        /// The only common factor linking all models with the 0xff or 0x80 serial number format seems to be the use of an 'F' mount. 
        /// They cover a multitude of Canon model number codes, as well as the Zeiss Contax N.
        /// </summary>
        public Int64 SerialNumberFormat
        {
            // Held as Int64 like the other codes. A missing entry reads as 0.
            get { return GetValue("SerialNumberFormat").ToStruct<Int64>(default(Int64)); }
            set { SetValue("SerialNumberFormat", value); }
        }
        /// <summary>
        /// Gets or sets the SuperMacro.
        /// Super macro setting specific to Canon Digital Cameras. This setting (also known as 'Macro 2') increases the effectiveness of the auto focus in macro mode for objects at a distance greater than 1 m.
        /// </summary>
        public UInt16 SuperMacro
        {
            // Stored as Int64 and narrowed to UInt16 on read. In the default unchecked context
            // only the low 16 bits survive, so a stored 70000 reads back as 4464 (70000 - 65536)
            // and a stored -1 reads back as 65535. A missing entry reads as 0 through the default
            // fallback.
            get { return (UInt16)GetValue("SuperMacro").ToStruct<Int64>(default(Int64)); }
            // Widened to Int64 so the entry holds the same type that the getter unpacks with
            // ToStruct<Int64>. Every value from 0 to 65535 round-trips unchanged.
            set { SetValue("SuperMacro", (Int64)value); }
        }
        /// <summary>
        /// Gets or sets the DateStampMode.
        /// date stamp mode specific to Canon Digital Cameras.
        /// </summary>
        public UInt16 DateStampMode
        {
            // Same narrowing as SuperMacro: the stored Int64 keeps only its low 16 bits on read,
            // so 65536 reads as 0.
            get { return (UInt16)GetValue("DateStampMode").ToStruct<Int64>(default(Int64)); }
            // Widened to Int64 to match the type the getter reads.
            set { SetValue("DateStampMode", (Int64)value); }
        }
        /// <summary>
        /// Gets or sets the MyColors.
        /// My Colors mode specific to Canon Digital Cameras.
        /// </summary>
        public UInt16[] MyColors
        {
            // Each element is a UInt16, so 0..65535 per slot.
            get { return GetValue("MyColors").ToArray<UInt16>(); }
            set { SetValue("MyColors", value); }
        }
        /// <summary>
        /// Gets or sets the ContrastInfo.
        /// contrast info specific to Canon Digital Cameras.
        /// </summary>
        public UInt16[] ContrastInfo
        {
            // Each element is a UInt16, so 0..65535 per slot.
            get { return GetValue("ContrastInfo").ToArray<UInt16>(); }
            set { SetValue("ContrastInfo", value); }
        }
        /// <summary>
        /// Gets or sets the Categories.
        /// classification information specific to Canon Digital Cameras.
        /// </summary>
        public Int64[] Categories
        {
            // Elements are Int64, unlike most array entries here, which are UInt16.
            get { return GetValue("Categories").ToArray<Int64>(); }
            set { SetValue("Categories", value); }
        }
        /// <summary>
        /// Gets or sets the ImageUniqueID.
        /// image unique id specific to Canon Digital Cameras.
        /// </summary>
        public Byte[] ImageUniqueID
        {
            // A raw byte array. Its length is not checked here.
            get { return GetValue("ImageUniqueID").ToArray<Byte>(); }
            set { SetValue("ImageUniqueID", value); }
        }
        /// <summary>
        /// Gets or sets the OriginalDecisionDataOffset.
        /// original decision data offset specific to Canon Digital Cameras.
        /// </summary>
        public Int64 OriginalDecisionDataOffset
        {
            // The setter hands the number straight to SetValue with no range check here. Negative
            // values pass through as given.
            get { return GetValue("OriginalDecisionDataOffset").ToStruct<Int64>(default(Int64)); }
            set { SetValue("OriginalDecisionDataOffset", value); }
        }
        /// <summary>
        /// Gets or sets the LensModel.
        /// lens model specific to Canon Digital Cameras.
        /// </summary>
        public String LensModel
        {
            get { return GetValue("LensModel").ToString(); }
            set { SetValue("LensModel", value); }
        }
        /// <summary>
        /// Gets or sets the InternalSerialNumber.
        /// internal serial number specific to Canon Digital Cameras.
        /// </summary>
        public String InternalSerialNumber
        {
            get { return GetValue("InternalSerialNumber").ToString(); }
            set { SetValue("InternalSerialNumber", value); }
        }
        /// <summary>
        /// Gets or sets the ColorTemperature.
        /// color temperature specific to Canon Digital Cameras.
        /// </summary>
        public UInt16 ColorTemperature
        {
            // Narrowed from Int64 on read. A value of 5200 round-trips unchanged, while a stored
            // 70736 (65536 + 5200) would also read as 5200.
            get { return (UInt16)GetValue("ColorTemperature").ToStruct<Int64>(default(Int64)); }
            // Widened to Int64 so the entry type matches the getter.
            set { SetValue("ColorTemperature", (Int64)value); }
        }
        /// <summary>
        /// Gets or sets the MeasuredColor.
        /// measured color specific to Canon Digital Cameras.
        /// </summary>
        public UInt16[] MeasuredColor
        {
            // Each element is a UInt16.
            get { return GetValue("MeasuredColor").ToArray<UInt16>(); }
            set { SetValue("MeasuredColor", value); }
        }
        /// <summary>
        /// Gets or sets the ColorSpace.
        /// color space specific to Canon Digital Cameras.
        /// </summary>
        public UInt16 ColorSpace
        {
            // Narrowed from Int64 on read. Values above 65535 lose their high bits.
            get { return (UInt16)GetValue("ColorSpace").ToStruct<Int64>(default(Int64)); }
            // Widened to Int64 to match the getter.
            set { SetValue("ColorSpace", (Int64)value); }
        }
        /// <summary>
        /// Gets or sets the CanonFlags.
        /// canon flags specific to Canon Digital Cameras.
        /// </summary>
        public UInt16 CanonFlags
        {
            // Narrowed from Int64 on read, so any flag bits above bit 15 in the stored value are
            // dropped.
            get { return (UInt16)GetValue("CanonFlags").ToStruct<Int64>(default(Int64)); }
            // Widened to Int64 to match the getter. Every UInt16 flag combination survives the
            // round trip.
            set { SetValue("CanonFlags", (Int64)value); }
        }
        /// <summary>
        /// Gets or sets the VRDOffset.
        /// VRD offset specific to Canon Digital Cameras.
        /// </summary>
        public Int64 VRDOffset
        {
            // Stored as a plain number. As with the decision data offset, this setter passes it on
            // unchecked.
            get { return GetValue("VRDOffset").ToStruct<Int64>(default(Int64)); }
            set { SetValue("VRDOffset", value); }
        }
        /// <summary>
        /// Gets or sets the PictureStyleUserDef.
        /// picture style specific to Canon Digital Cameras.
        /// </summary>
        public UInt16[] PictureStyleUserDef
        {
            // Stored as a UInt16 array, separate from the PC picture style entry.
            get { return GetValue("PictureStyleUserDef").ToArray<UInt16>(); }
            set { SetValue("PictureStyleUserDef", value); }
        }
        /// <summary>
        /// Gets or sets the PictureStylePC.
        /// picture style specific to Canon Digital Cameras.
        /// </summary>
        public UInt16[] PictureStylePC
        {
            // Separate key from the user-defined picture style, so the two arrays are independent.
            get { return GetValue("PictureStylePC").ToArray<UInt16>(); }
            set { SetValue("PictureStylePC", value); }
        }
        /// <summary>
        /// Gets or sets the CustomPictureStyleFileName.
        /// picture style specific to Canon Digital Cameras.
        /// </summary>
        public String CustomPictureStyleFileName
        {
            get { return GetValue("CustomPictureStyleFileName").ToString(); }
            set { SetValue("CustomPictureStyleFileName", value); }
        }
        /// <summary>
        /// Gets or sets the LensInfo.
        /// lens info specific to Canon Digital Cameras.
        /// </summary>
        public Byte[] LensInfo
        {
            // A raw byte array. Its length is not checked here.
            get { return GetValue("LensInfo").ToArray<Byte>(); }
            set { SetValue("LensInfo", value); }
        }
        /// <summary>
        /// Gets or sets the AmbienceInfo.
        /// ambience info specific to Canon Digital Cameras.
        /// </summary>
        public Int64[] AmbienceInfo
        {
            // Elements are Int64, matching Categories rather than the UInt16 arrays.
            get { return GetValue("AmbienceInfo").ToArray<Int64>(); }
            set { SetValue("AmbienceInfo", value); }
        }
        /// <summary>
        /// Gets or sets the CameraInfo.
        /// camera info specific to Canon Digital Cameras.
        /// </summary>
        public Int64 CameraInfo
        {
            // This key has no "Cr2" prefix, like the other plain entries in this part of the
            // class.
            get { return GetValue("CameraInfo").ToStruct<Int64>(default(Int64)); }
            set { SetValue("CameraInfo", value); }
        }
        /// <summary>
        /// Gets or sets the CustomFunctions.
        /// custom functions specific to Canon Digital Cameras.
        /// </summary>
        public Int64 CustomFunctions
        {
            // This entry is a single Int64 that is separate from the Cr2Functions1D and
            // Cr2Functions2 entries. Writing it changes neither of them.
            get { return GetValue("CustomFunctions").ToStruct<Int64>(default(Int64)); }
            set { SetValue("CustomFunctions", value); }
        }
        /// <summary>
        /// Gets or sets the FaceDetect1.
        /// face detect specific to Canon Digital Cameras.
        /// </summary>
        public Int64 FaceDetect1
        {
            // FaceDetect1, FaceDetect2 and FaceDetect3 are three independent keys. Setting one
            // leaves the other two as they were.
            get { return GetValue("FaceDetect1").ToStruct<Int64>(default(Int64)); }
            set { SetValue("FaceDetect1", value); }
        }
        /// <summary>
        /// Gets or sets the FaceDetect2.
        /// face detect specific to Canon Digital Cameras.
        /// </summary>
        public Int64 FaceDetect2
        {
            get { return GetValue("FaceDetect2").ToStruct<Int64>(default(Int64)); }
            set { SetValue("FaceDetect2", value); }
        }
        /// <summary>
        /// Gets or sets the FaceDetect3.
        /// face detect specific to Canon Digital Cameras.
        /// </summary>
        public Int64 FaceDetect3
        {
            get { return GetValue("FaceDetect3").ToStruct<Int64>(default(Int64)); }
            set { SetValue("FaceDetect3", value); }
        }
        /// <summary>
        /// Gets or sets the PreviewImageInfo.
        /// preview image info specific to Canon Digital Cameras.
        /// </summary>
        public Int64 PreviewImageInfo
        {
            get { return GetValue("PreviewImageInfo").ToStruct<Int64>(default(Int64)); }
            set { SetValue("PreviewImageInfo", value); }
        }
        /// <summary>
        /// Gets or sets the ColorData1.
        /// color data specific to Canon Digital Cameras.
        /// </summary>
        public Int64 ColorData1
        {
            // A missing entry reads as 0.
            get { return GetValue("ColorData1").ToStruct<Int64>(default(Int64)); }
            set { SetValue("ColorData1", value); }
        }
        /// <summary>
        /// Gets or sets the VignettingCorr.
        /// vignetting correction for Canon Digital Cameras.
        /// </summary>
        public Int64 VignettingCorr
        {
            // This key is separate from the internal "Cr2VignettingCorr2" entries, so the two are
            // never kept in step here.
            get { return GetValue("VignettingCorr").ToStruct<Int64>(default(Int64)); }
            set { SetValue("VignettingCorr", value); }
        }
        /// <summary>
        /// Gets or sets the HDRInfo.
        /// HDR info specific to Canon Digital Cameras.
        /// </summary>
        public Int64 HDRInfo
        {
            // A missing entry reads as 0.
            get { return GetValue("HDRInfo").ToStruct<Int64>(default(Int64)); }
            set { SetValue("HDRInfo", value); }
        }
        /// <summary>
        /// Gets or sets the RawBurstModeRoll.
        /// zaw burst-mode info specific to Canon Digital Cameras.
        /// </summary>
        public Int64 RawBurstModeRoll
        {
            // A missing entry reads as 0.
            get { return GetValue("RawBurstModeRoll").ToStruct<Int64>(default(Int64)); }
            set { SetValue("RawBurstModeRoll", value); }
        }
    }
}
