/*
 * Wraps Canon maker-note data in two ways. Text properties read single TIFF tags through the
 * inherited ReadTagText. The camera settings object is stored as a named value under
 * "CameraSettings". The constructor hands the tag array to the base first and then stores the
 * settings, so the base is set up before that value is written.
 */
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats;
using GalnoRas.Metadata.Formats.Image;
using GalnoRas.Metadata.Standards.Exif.MakerNote;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Standards.Exif.MakerNote
{
    [ComVisible(false)]
    public sealed class CanonMakerNotePackage : MakerNotePackage
    {
        internal CanonMakerNotePackage(TiffTag[] tags, CanonCameraSettingsPackage cameraSettings)
            : base(tags)
        {
            SetCameraSettings(cameraSettings);
        }

        public CanonCameraSettingsPackage CameraSettings
        {
            // Reads back the entry that the constructor stored under the same "CameraSettings"
            // key.
            get { return GetValue("CameraSettings").ToClass<CanonCameraSettingsPackage>(); }
        }

        internal void SetCameraSettings(CanonCameraSettingsPackage value)
        {
            SetValue("CameraSettings", value);
        }

        public string CanonImageType
        {
            get { return ReadTagText(6); }
        }

        public string CanonFirmwareVersion
        {
            get { return ReadTagText(7); }
        }

        public string OwnerName
        {
            get { return ReadTagText(9); }
        }

        /// <summary>
        /// The "CameraSettings" entry is built as a plain MetadataProperty here; every other name
        /// goes through the base class's property creation.
        /// </summary>
        internal override MetadataProperty CreateProperty(string name, PropertyValue value)
        {
            switch (name)
            {
                case "CameraSettings":
                    return new MetadataProperty(name, value);
                default:
                    return base.CreateProperty(name, value);
            }
        }
    }
}
