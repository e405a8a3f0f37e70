/*
 * XMP Dynamic Media project types: movie, still, audio or custom.
 */
namespace SelneNo.Xmp.Schemas.XmpDm
{
    public enum ProjectType
    {
        Movie = 0,
        Still = 1,
        Audio = 2,
        Custom = 3
    }
}
