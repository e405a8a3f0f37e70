/*
 * Abstract entity base for infinite geometry given by a first point and a direction; subclasses
 * supply storage and any checks for both properties.
 */
namespace ZenviNor.FileFormats.Cad.CadObjects
{
    using ZenviNor.FileFormats.Cad.CadConsts;

    [global::System.Runtime.InteropServices.ComVisible(false)]
    public abstract class CadBaseInfinityEntity : CadEntityBase
    {
        public abstract Cad3DPoint FirstPoint { get; set; }

        /// <summary>
        /// Nothing here normalizes the vector despite its name; a subclass or caller has to keep it
        /// unit length.
        /// </summary>
        public abstract Cad3DPoint UnitDirectionVector { get; set; }
    }
}
