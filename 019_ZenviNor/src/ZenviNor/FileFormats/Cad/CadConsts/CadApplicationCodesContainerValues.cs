/*
 * String constants naming application code container entries. Because they are const, their values
 * are compiled into code that references them, so a changed value needs those callers rebuilt.
 */
namespace ZenviNor.FileFormats.Cad.CadConsts
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public static class CadApplicationCodesContainerValues
    {
        public const string VISUAL_STYLE = "VISUALSTYLE";
        public const string GRID_DISPLAY = "GRIDDISPLAY";
        public const string GRID_MAJOR = "GRIDMAJOR";
        public const string DEFAULT_LIGHTING = "DEFAULTLIGHTING";
        public const string DEFAULT_LIGHTING_TYPE = "DEFAULTLIGHTINGTYPE";
        public const string BRIGHTNESS = "BRIGHTNESS";
        public const string CONTRAST = "CONTRAST";
        public const string DISPLAY_NAME = "DISPLAYNAME";
        public const string FLAGS = "FLAGS";
        public const string ACAD = "ACAD";
        /// <summary>
        /// Unlike the other constants, this is a name prefix rather than a complete entry name.
        /// </summary>
        public const string RTVS_PROPERTIES_PREFIX = "RTVS";
    }
}
