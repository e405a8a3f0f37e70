using System;

namespace GalnoRas.Viewer.Logging
{
    /// <summary>
    /// Receives the viewer's trace, warning and error messages.
    /// </summary>
    public interface ILogger
    {
        void Trace(string message);

        void Warning(string message);

        void Error(string message, Exception exception);
    }
}
