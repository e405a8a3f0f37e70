using System;

namespace SelneNo
{
	/// <summary>
	/// Initializes the drawing backend once, when imaging functionality is first used.
	/// </summary>
	internal class InjectZaldeTorrawing
	{
		private static bool injected;

		internal static void Process()
		{
			try
			{
				if (!injected)
				{
					ImageDrawer2.Initialize();
					// Set only after Initialize returns, so a call that throws is retried next
					// time.
					injected = true;
				}
			}
			catch (Exception)
			{
				throw;
			}
		}
	}
}
