/*
 * Passes license work to a dispatcher from LicenseEngineProvider under fixed string keys. The
 * checker itself goes with the product name or license stream and parameters, while IsActivated
 * reads the activation state from DispatchHost instead.
 */
using System.IO;
using System.Reflection;

internal sealed class LicenseChecker
{
	public bool IsActivated()
	{
		return DispatchHost.LoadSecondaryHandler() == ActivationState.Activated;
	}

	public void Run(string productName, string[] parameters)
	{
		object[] arguments = new object[] { this, productName, parameters };
		// The calling assembly is captured here and handed to the dispatcher as context.
		object[] context = new object[] { Assembly.GetCallingAssembly() };
		LicenseEngineProvider.GetDispatcher().Invoke(LicenseEngineProvider.GetCodeStream(), "__sA/1GU[^", arguments, null, null, context);
	}

	public void RunFromStream(Stream licStream, string[] parameters)
	{
		object[] arguments = new object[] { this, licStream, parameters };
		LicenseEngineProvider.GetDispatcher().Execute(LicenseEngineProvider.GetCodeStream(), "cSdX;1GU]S", arguments);
	}

	public static int GetStatus()
	{
		// The dispatcher's result is cast directly to int.
		return (int)LicenseEngineProvider.GetDispatcher().Invoke(LicenseEngineProvider.GetCodeStream(), ">rFPs1GU]A", null);
	}
}
