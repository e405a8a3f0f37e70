/*
 * Holds one setting, the logger, which starts as LoggerDefaults.DefaultLogger and can be replaced,
 * with no null check, through the Logger property.
 */
using GalnoRas.Comparison.Logging;

namespace GalnoRas.Comparison
{
	[System.Runtime.InteropServices.ComVisible(false)]
	public class ComparerSettings
	{
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private ILogger logger = LoggerDefaults.DefaultLogger;

		public ILogger Logger
		{
			get
			{
				return logger;
			}
			set
			{
				logger = value;
			}
		}
	}
}
