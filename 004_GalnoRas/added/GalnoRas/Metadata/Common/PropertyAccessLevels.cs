using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Common
{
    /// <summary>
    /// Defines the operations a metadata property allows; the levels combine as flags.
    /// </summary>
    [Flags]
    [ComVisible(false)]
    public enum PropertyAccessLevels
    {
        None = 0,

        Read = 1,

        Update = 2,

        Remove = 4,

        Add = 8,

        AddOrUpdate = Add | Update,

        Full = Read | Update | Remove | Add
    }
}
