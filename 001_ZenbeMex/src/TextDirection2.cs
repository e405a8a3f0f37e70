using System;
using System.Windows.Forms;

/// <summary>
/// Defines Text String Direction
/// </summary>
internal enum TextDirection2
{
    /// <summary>
    /// Use context
    /// </summary>
    ContextDependent,

    /// <summary>
    /// Left-to-right text direction (left is beginning, right is end)
    /// </summary>
    LeftToRight,

    /// <summary>
    /// Right-to-left text direction (right is beginning, left is end)
    /// </summary>
    RightToLeft,
}
