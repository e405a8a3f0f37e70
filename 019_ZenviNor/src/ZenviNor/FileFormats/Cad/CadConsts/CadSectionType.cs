/*
 * Section kinds, with HEADER through THUMBNAILIMAGE taking power-of-two values from 2 to 0x80,
 * though the enum is not marked Flags.
 */
namespace ZenviNor.FileFormats.Cad.CadConsts
{
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public enum CadSectionType
    {
        NotSet = 0,
        Another = 1,
        HEADER = 2,
        TABLES = 4,
        BLOCKS = 8,
        ENTITIES = 0x10,
        CLASSES = 0x20,
        OBJECTS = 0x40,
        THUMBNAILIMAGE = 0x80,
        /// <summary>
        /// ACDSDATA is 0x81, which shares bit 0x80 with THUMBNAILIMAGE and bit 1 with Another;
        /// compare it by equality, since a bit test for THUMBNAILIMAGE also matches it.
        /// </summary>
        ACDSDATA = 0x81
    }
}
