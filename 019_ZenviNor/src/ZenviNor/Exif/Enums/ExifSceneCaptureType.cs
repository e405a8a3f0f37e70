/*
 * Scene capture types numbered from zero, Standard 0 through NightScene 3.
 */
namespace ZenviNor.Exif.Enums
{
    public enum ExifSceneCaptureType
    {
        Standard,

        Landscape,

        Portrait,

        NightScene
    }
}
