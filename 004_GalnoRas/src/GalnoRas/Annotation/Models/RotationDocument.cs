/*
 * Byte-sized rotation steps, where None is 0 and Rotate270 is 3.
 */
using System;

namespace GalnoRas.Annotation.Models
{
    [Serializable]
    public enum RotationDocument : byte
    {
        None,
        Rotate90,
        Rotate180,
        Rotate270
    }
}
