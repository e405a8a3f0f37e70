using System;

namespace SelneNo
{
	class InjectZaldeTorrawing
	{
		private static bool injected = false;

		internal static void Process()
		{
			try
			{
				bool needInject = !injected;
				if (needInject)
				{

					bool forceUnitTestRun = true;
					HookRegistry.SetUnitTestMode(forceUnitTestRun);
					DrawingInjector.Initialize();
						
					// The flag is set only after Initialize returns, so a failed setup is tried
					// again on the next call.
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
