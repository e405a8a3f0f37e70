/*
 * Ordered quality levels stored in one byte, where None is 0 and High is 3.
 */
using System;

namespace GalnoRas.Annotation.Models
{
    [Serializable]
    public enum ResolutionQuality : byte
    {
        None,
        Low,
        Medium,
        High
    }
}
