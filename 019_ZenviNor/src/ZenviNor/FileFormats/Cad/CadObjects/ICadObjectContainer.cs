/*
 * Contract for CAD objects that expose a handle string plus containers for extended data, embedded
 * objects and application codes. Every member is settable, so implementers must accept replacement
 * of each container.
 */
namespace ZenviNor.FileFormats.Cad.CadObjects
{
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public interface ICadObjectContainer
    {
        CadXdataContainer XdataContainer { get; set; }

        CadEmbeddedObjectContainer EmbeddedObjectsContainer { get; set; }

        /// <summary>
        /// The handle is a plain string; nothing here constrains its format.
        /// </summary>
        string ObjectHandle { get; set; }

        CadApplicationCodesContainer ApplicationCodesContainer { get; set; }
    }
}
