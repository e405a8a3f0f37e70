/*
 * Two serializable roles, where Viewer is the default value 0 and Editor is 1.
 */
using System;

namespace GalnoRas.Annotation.Models
{
    [Serializable]
    public enum Role
    {
        Viewer,
        Editor
    }
}
