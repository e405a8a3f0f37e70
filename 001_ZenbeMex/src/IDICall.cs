/// <summary>
/// Declares two enumerations: sixteen marker shapes valued 0 to 15, where None is zero and so is
/// the default of an unset field, and four ordered steps valued 0 to 3.
/// </summary>
internal enum MarkerShape
{
    None = 0,
    Square = 1,
    Diamond = 2,
    ArrowDown = 3,
    ArrowUp = 4,
    ArrowRight = 5,
    ArrowLeft = 6,
    BowTie = 7,
    Hourglass = 8,
    Circle = 9,
    Star = 10,
    X = 11,
    Plus = 12,
    Asterisk = 13,
    HorizontalBar = 14,
    VerticalBar = 15,
}

internal enum InternalStep
{
    /// <summary>
    /// Each step carries DebuggerBrowsableState.Never, which asks the debugger not to show that
    /// member in its variable windows.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    First = 0,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Second = 1,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Third = 2,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Fourth = 3,
}
