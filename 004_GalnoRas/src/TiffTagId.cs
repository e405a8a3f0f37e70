/// <summary>
/// Tag numbers, mostly Canon camera entries; 11, 13 and 15 are unassigned in this set.
/// </summary>
internal enum TiffTagId
{
    CanonCameraSettings = 1,
    CanonFocalLength = 2,
    CanonFlashInfo = 3,
    CanonShotInfo = 4,
    CanonPanorama = 5,
    CanonImageType = 6,
    CanonFirmwareVersion = 7,
    FileNumber = 8,
    OwnerName = 9,
    UnknownD30 = 10,
    SerialNumber = 12,
    CanonFileLength = 14,
    CanonModelID = 16
}
