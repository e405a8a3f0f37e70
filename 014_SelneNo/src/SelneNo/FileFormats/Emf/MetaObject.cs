namespace SelneNo.FileFormats.Emf
{
    /// <summary>
    /// Represents the base class for objects operated on by a metafile.
    /// </summary>
    public class MetaObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="T:SelneNo.FileFormats.Emf.MetaObject" /> class.
        /// </summary>
        public MetaObject()
        {
        }

        /// <summary>
        /// Returns a field-by-field copy, so reference-typed fields stay shared with the source;
        /// derived types may override for deeper copies.
        /// </summary>
        internal virtual MetaObject ShallowCopy()
        {
            // The cast cannot fail because MemberwiseClone keeps the runtime type of this
            // instance.
            return (MetaObject)MemberwiseClone();
        }
    }
}
