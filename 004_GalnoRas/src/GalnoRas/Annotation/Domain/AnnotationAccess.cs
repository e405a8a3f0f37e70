using System;

namespace GalnoRas.Annotation.Domain
{
    /// <summary>
    /// Defines access type of annotation
    /// </summary>
    [Serializable]
    internal enum AnnotationAccess : byte
    {
        /// <summary>
        /// Annotation can be seen by anybody
        /// </summary>
        Public,

        /// <summary>
        /// Annotation private
        /// </summary>
        Private,

        /// <summary>
        /// Annotation permissions required
        /// </summary>
        AnnotationPermissions
    }
}
