/*
 * Collects the conversion settings and gives each a default at construction: cache, logger and
 * listener singletons, a font directory list and the system temp path.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using GalnoRas.Conversion.Caching;
using GalnoRas.Conversion.Contracts;
using GalnoRas.Conversion.Logging;
using GalnoRas.Conversion.Reporting;

namespace GalnoRas.Conversion
{
    [DebuggerNonUserCode]
    [ComVisible(false)]
    public sealed class ConverterSettings
    {
        public ConverterSettings()
        {
            // Starts with "." alone, a path relative to the current directory. Callers can add
            // entries but cannot replace the list, because its setter is private.
            FontDirectories = new List<string>
            {
                "."
            };
        }

        public ICache Cache { get; set; } = NullCache.Instance;

        public ILogger Logger { get; set; } = GalnoRasLogging.Instance;

        public IConverterListener Listener { get; set; } = NullConverterListener.Instance;

        public List<string> FontDirectories { get; private set; }

        public string TempFolder { get; set; } = Path.GetTempPath();
    }
}
