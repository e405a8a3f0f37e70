/*
 * Keeps license data fields, but each operation runs by handing the script host from
 * EmbeddedResourceLoader2 a resource stream, a string key and an argument array. eaft is used for
 * calls with no result, and eafy for calls whose result is cast to the return type. The static
 * constructor runs one host entry before any other use of the class. The instance constructor
 * fills the loaded fields first and then calls Initialize.
 */
using System;
using System.IO;
internal sealed class LicenseState
{
	internal static LicenseState Instance;
	private ika context;
	private string subject;
	private string issuer;
	private string serial;
	private bool isValid;
	private int major;
	private int minor;
	private static long lastCheck;
	public LicenseState()
	{
		Load(ref context, ref serial, ref major, ref minor);
		Initialize();
	}
	static LicenseState()
	{
		EmbeddedResourceLoader2.GetInstance().eaft(EmbeddedResourceLoader2.GetResourceStream(), "PI%Nu\\$i\\K", null);
	}

	public static LicenseState GetInstance()
	{
		return Instance;
	}
	private static void SetInstance(LicenseState state)
	{
		// This method does not assign Instance itself. GetInstance returns whatever the field
		// currently holds.
		object[] args = new object[1] { state };
		EmbeddedResourceLoader2.GetInstance().eaft(EmbeddedResourceLoader2.GetResourceStream(), "5dR`\"\\$i\\6", args);
	}
	internal bool Verify(string first, string second)
	{
		object[] args = new object[3]
		{
			this,
			first,
			second
		};
		// The result is unboxed to bool, which throws if the host returns null or a value of
		// another type. The same applies to the other casts of eafy results.
		return (bool)EmbeddedResourceLoader2.GetInstance().eafy(EmbeddedResourceLoader2.GetResourceStream(), "rj/l6\\$i\\>", args);
	}
	internal void Save()
	{
		object[] args = new object[1] { this };
		EmbeddedResourceLoader2.GetInstance().eaft(EmbeddedResourceLoader2.GetResourceStream(), "P-D3q\\$i^;", args);
	}
	internal static rgx CreateReader()
	{
		return (rgx)EmbeddedResourceLoader2.GetInstance().eafy(EmbeddedResourceLoader2.GetResourceStream(), "2mBQk\\$i]T", null);
	}
	internal static rgx CreateWriter()
	{
		return (rgx)EmbeddedResourceLoader2.GetInstance().eafy(EmbeddedResourceLoader2.GetResourceStream(), "'!SXF\\$i]>", null);
	}
	internal static void ResetState()
	{
		EmbeddedResourceLoader2.GetInstance().eaft(EmbeddedResourceLoader2.GetResourceStream(), "%C<=D\\$i\\5", null);
	}
	internal decimal GetTotalAmount()
	{
		object[] args = new object[1] { this };
		return (decimal)EmbeddedResourceLoader2.GetInstance().eafy(EmbeddedResourceLoader2.GetResourceStream(), "^9Y#J\\$i]M", args);
	}
	internal decimal GetBalance()
	{
		object[] args = new object[1] { this };
		return (decimal)EmbeddedResourceLoader2.GetInstance().eafy(EmbeddedResourceLoader2.GetResourceStream(), "B!S\\G\\$i]N", args);
	}
	internal void Flush()
	{
		object[] args = new object[1] { this };
		EmbeddedResourceLoader2.GetInstance().eaft(EmbeddedResourceLoader2.GetResourceStream(), "&$W=C\\$i^=", args);
	}
	private void Refresh()
	{
		object[] args = new object[1] { this };
		EmbeddedResourceLoader2.GetInstance().eaft(EmbeddedResourceLoader2.GetResourceStream(), ":p@4/\\$i^9", args);
	}
	private static bool CheckAccount(UserAccount account)
	{
		object[] args = new object[1] { account };
		return (bool)EmbeddedResourceLoader2.GetInstance().eafy(EmbeddedResourceLoader2.GetResourceStream(), "6aEu$\\$i]X", args);
	}
	internal string GetDescription()
	{
		object[] args = new object[1] { this };
		return (string)EmbeddedResourceLoader2.GetInstance().eafy(EmbeddedResourceLoader2.GetResourceStream(), "KX.ke\\$i]Y", args);
	}
	internal qct GetSnapshot()
	{
		object[] args = new object[1] { this };
		return (qct)EmbeddedResourceLoader2.GetInstance().eafy(EmbeddedResourceLoader2.GetResourceStream(), "5dIZ!\\$i]Y", args);
	}
	private void HandleError(Exception error)
	{
		object[] args = new object[2]
		{
			this,
			error
		};
		EmbeddedResourceLoader2.GetInstance().eaft(EmbeddedResourceLoader2.GetResourceStream(), "LU+1h\\$i]Z", args);
	}

	private static void Load(ref ika loadedContext, ref string loadedSerial, ref int loadedMajor, ref int loadedMinor)
	{
		// The host can replace entries in the array. The finally block copies them back even if
		// the call throws, and the unboxing casts throw if an int slot was left null or was given
		// another type.
		object[] args = new object[4] { loadedContext, loadedSerial, loadedMajor, loadedMinor };
		ScriptHost host = EmbeddedResourceLoader2.GetInstance();
		Stream stream = EmbeddedResourceLoader2.GetResourceStream();
		try
		{
			host.eaft(stream, "!O/i5\\$i]$", args);
		}
		finally
		{
			loadedContext = (ika)args[0];
			loadedSerial = (string)args[1];
			loadedMajor = (int)args[2];
			loadedMinor = (int)args[3];
		}
	}
	private void Initialize()
	{
		object[] args = new object[1] { this };
		EmbeddedResourceLoader2.GetInstance().eaft(EmbeddedResourceLoader2.GetResourceStream(), ")mHTO\\$i]&", args);
	}
}
