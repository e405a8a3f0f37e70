using Metafile = System.Drawing.Imaging.Metafile;

/// <summary>
/// Specifies predefined cursor types. These correspond to the Cursors class.
/// </summary>
internal enum CursorKind
{
    /// <summary>
    /// Cursor looks like an arrow pointing northwest at a 45-degree angle.
    /// </summary>
    Default = 0,

    /// <summary>
    /// Cursor looks like an arrow pointing northwest at a 45-degree angle.
    /// </summary>
    Arrow = 1,

    /// <summary>
    /// Cursor is a cross.
    /// </summary>
    Cross = 2,

    /// <summary>
    /// Cursor is an I-beam.
    /// </summary>
    IBeam = 3,

    /// <summary>
    /// Cursor is a bidirectional arrow pointing northeast and southwest.
    /// </summary>
    SizeNESW = 6,

    /// <summary>
    /// Cursor is a bidirectional arrow pointing north and south.
    /// </summary>
    SizeNS = 7,

    /// <summary>
    /// Cursor is a bidirectional arrow pointing northwest and southeast.
    /// </summary>
    SizeNWSE = 8,

    /// <summary>
    /// Cursor is a bidirectional arrow pointing west and east.
    /// </summary>
    SizeWE = 9,

    /// <summary>
    /// Cursor is an arrow pointing north.
    /// </summary>
    UpArrow = 10,

    /// <summary>
    /// Cursor is an hourglass.
    /// </summary>
    HourGlass = 11,

    /// <summary>
    /// Cursor is a symbol indicating that the current cursor position is not valid.
    /// </summary>
    NoDrop = 12,

    /// <summary>
    /// Cursor is an arrow paired with an hour glass, pointing northwest.
    /// </summary>
    AppStarting = 13,

    /// <summary>
    /// Cursor is an arrow paired with a question mark, pointing northwest.
    /// </summary>
    Help = 14,

    /// <summary>
    /// Cursor indicates that an item can be moved in any direction.
    /// </summary>
    SizeAll = 15,

    /// <summary>
    /// Cursor is a custom image loaded from an existing Win32 cursor (.cur) file or a Win32 icon file.
    /// </summary>
    Custom = 99,
}
