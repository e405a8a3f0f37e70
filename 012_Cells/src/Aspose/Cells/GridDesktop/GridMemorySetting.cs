/*
 * Memory modes: Normal is 0 and the default; MemoryPreference is 1.
 */
namespace Aspose.Cells.GridDesktop
{
    public enum GridMemorySetting
    {
        Normal = 0,
        MemoryPreference = 1,
    }
}
