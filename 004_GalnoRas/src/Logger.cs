/*
 * Process-wide logger that prefixes each message with a timestamp, a name for the conversion mode
 * and a level label, then hands it to Logger2's method for that level. Only the singleton from
 * GetInstance exists, because the constructor is private. The two lookup tables are fixed at
 * construction.
 */
using System;
using System.Collections.Generic;

internal sealed class Logger {
    private readonly Dictionary<ConversionMode, string> loggerNames = new Dictionary<ConversionMode, string> {
    {
      ConversionMode.Pdf,
      "PDF_LOGGER"
    },
    {
      ConversionMode.Slides,
      "SLIDES_LOGGER"
    },
    {
      ConversionMode.Words,
      "WORDS_LOGGER"
    },
    {
      ConversionMode.Cells,
      "CELLS_LOGGER"
    },
    {
      ConversionMode.Diagram,
      "DIAGRAM_LOGGER"
    },
    {
      ConversionMode.Imaging,
      "IMAGES_LOGGER"
    },
    {
      ConversionMode.Email,
      "EMAIL_HTML_LOGGER"
    },
    {
      ConversionMode.Common,
      "COMMON_LOGGER"
    }
  };
    private readonly Dictionary<LogLevel2, string> levelNames = new Dictionary<LogLevel2, string> {
    {
      LogLevel2.Trace,
      "TRACE"
    },
    {
      LogLevel2.Warning,
      "WARNING"
    },
    {
      LogLevel2.Error,
      "ERROR"
    }
  };
    private static readonly Logger instance = new Logger();

    private Logger() {
    }

    public static Logger GetInstance() {
        return Logger.instance;
    }

    internal void Write(string text, LogLevel2 level, ConversionMode mode, Exception exception) {
        // Both lookups use the indexer, so a mode or level missing from the tables throws
        // KeyNotFoundException. A result looks like "[<now>][PDF_LOGGER][ERROR] text".
        string message = string.Format("[{0}][{1}][{2}] {3}", DateTime.Now, this.loggerNames[mode], this.levelNames[level], text);
        // The exception is passed on only for errors. Any level outside these three cases is
        // formatted and then dropped.
        switch (level) {
            case LogLevel2.Trace:
                Logger2.LogTrace(message);
                break;
            case LogLevel2.Warning:
                Logger2.LogWarning(message);
                break;
            case LogLevel2.Error:
                Logger2.LogError(message, exception);
                break;
        }
    }
}
