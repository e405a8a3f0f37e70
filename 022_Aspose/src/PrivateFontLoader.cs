/*
 * Loads private fonts into a PrivateFontCollection when constructed, tracking temporary font files
 * and loaded fonts in two lists. Dispose follows the standard dispose pattern and suppresses
 * finalization.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Text;
using System.IO;

sealed partial class PrivateFontLoader : IDisposable
{
    /// <summary>
    /// Computed once per type from the system temp path.
    /// </summary>
    private static readonly string TempFolder = PathJoiner.Join(new string[] { Path.GetTempPath(), "" });

    bool disposed = false;
    private PrivateFontCollection pfc;
    private readonly List<string> _tempFonts;
    private readonly List<string> _loadedFonts = new List<string>();

    /// <summary>
    /// Initializes a new instance of the <see cref="PrivateFontLoader"/> class.
    /// </summary>
    public PrivateFontLoader()
    {
        // The collection and temp list are created before LoadPrivateFonts runs, since it is the
        // last constructor step; _loadedFonts is already set by its field initializer.
        pfc = new PrivateFontCollection();
        _tempFonts = new List<string>();

        LoadPrivateFonts();
    }

    public void Dispose()
    {
        Dispose(true);
        // Finalization is skipped because Dispose(true) has already released the resources.
        GC.SuppressFinalize(this);
    }
}
