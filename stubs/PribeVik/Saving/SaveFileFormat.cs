// Stands in for the project-plan library's save formats (only the image formats its callers use).
namespace PribeVik.Saving
{
    public enum SaveFileFormat
    {
        PNG,
        JPEG,
    }
}
