/*
 * Shows a wait cursor until the UI thread next goes idle. SetBusy sets a static flag and starts a
 * zero-interval, idle-priority timer, and its first tick clears the flag, stops the timer and
 * restores the arrow.
 */
using System;

using System.Windows.Input;
using System.Windows.Threading;

namespace DaldaNo
{
	class BusyOrNot
	{
		static bool bBusy;

		public static void SetBusy()
		{
			// Calls made before the UI goes idle are ignored, so only one timer is pending at a
			// time.
			if (bBusy == true)
				return;

			bBusy = true;

			Mouse.SetCursor(Cursors.Wait);

			var dispatchertimer = new DispatcherTimer(TimeSpan.FromTicks(0), DispatcherPriority.ApplicationIdle, HandleDT, Dispatcher.CurrentDispatcher);
			dispatchertimer = null;
		}

		private static void HandleDT(object sender, EventArgs e)
		{
			DispatcherTimer dispatchertimer = null;

			dispatchertimer = sender as DispatcherTimer;

			try
			{
				if (dispatchertimer != null)
				{
					bBusy = false;

					dispatchertimer.Stop();

					Mouse.SetCursor(Cursors.Arrow);
				}
			}
			catch { }
		}
	}
}
