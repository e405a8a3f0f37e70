/*
 * Holds license state. Every member forwards to the host from
 * EmbeddedResourceHost.GetHostInstance(), passing the resource stream, a fixed key string and an
 * argument array. rjh is used when no result is needed; ardl returns an object that each caller
 * casts to its expected type. A host result of the wrong type throws on that cast.
 */
using System.IO;

[LabelAttribute2]
internal sealed class SessionState
{
	/// <summary>
	/// GetInstance returns this field as is, without creating an instance.
	/// </summary>
	internal static SessionState instance;
	private arr licenseData;
	private string licenseCode;
	private string licenseHex;
	private int licenseSize;
	private int licenseTypeOffset;

	/// <summary>
	/// Initializes a new instance of the SessionState class.
	/// </summary>
	public SessionState()
	{
		// GrabLicense fills the three fields by reference before Initialize hands this to the
		// host.
		GrabLicense(ref licenseData, ref licenseSize, ref licenseTypeOffset);
		Initialize();
	}

	static SessionState()
	{
		// Runs once, before the type's first use.
		EmbeddedResourceHost.GetHostInstance().rjh(EmbeddedResourceHost.GetResourceStream(), "l;Ub_;c6I`", null);
	}

	public static SessionState GetInstance()
	{
	    return instance;
	}

	/// <summary>
	/// Passes the candidate instance to the host rather than assigning the static field directly.
	/// </summary>
	private static void SetInstance(SessionState license)
	{
	    object[] args = new object[1];
	    args[0] = license;
	    EmbeddedResourceHost.GetHostInstance().rjh(EmbeddedResourceHost.GetResourceStream(), "6W@&b;c6Ia", args);
	}

	/// <summary>
	/// Verifies the licnse.
	/// </summary>
	/// <param name="sLicenseCode">License code.</param>
	/// <param name="sLicenseHex">License verification HEX</param>
	/// <returns>
	/// <c>True</c> if the license is verifyed; otherwise <c>false</c>.
	/// </returns>
	internal bool Verify(string sLicenseCode, string sLicenseHex)
	{
	    object[] args = new object[3];
	    args[0] = this;
	    args[1] = sLicenseCode;
	    args[2] = sLicenseHex;
	    return (bool)EmbeddedResourceHost.GetHostInstance().ardl(EmbeddedResourceHost.GetResourceStream(), "2,mRT;c6Ia", args);
	}

	internal static LicenseFlags LoadSettings()
	{
	    return (LicenseFlags)EmbeddedResourceHost.GetHostInstance().ardl(EmbeddedResourceHost.GetResourceStream(), "Vc6Yq;c6Ig", null);
	}

	internal static LicenseFlags LoadDefaults()
	{
	    return (LicenseFlags)EmbeddedResourceHost.GetHostInstance().ardl(EmbeddedResourceHost.GetResourceStream(), "5#bN];c6J3", null);
	}

	internal static void Reset()
	{
	    EmbeddedResourceHost.GetHostInstance().rjh(EmbeddedResourceHost.GetResourceStream(), "]Mqm1;c6I`", null);
	}

	internal decimal GetAmount()
	{
	    object[] args = new object[1];
	    args[0] = this;
	    return (decimal)EmbeddedResourceHost.GetHostInstance().ardl(EmbeddedResourceHost.GetResourceStream(), "bZ%SA;c6J4", args);
	}

	internal decimal GetBalance()
	{
	    object[] args = new object[1];
	    args[0] = this;
	    return (decimal)EmbeddedResourceHost.GetHostInstance().ardl(EmbeddedResourceHost.GetResourceStream(), "ZrC%);c6J5", args);
	}

	internal void Refresh()
	{
	    object[] args = new object[1];
	    args[0] = this;
	    EmbeddedResourceHost.GetHostInstance().rjh(EmbeddedResourceHost.GetResourceStream(), "%9->,;c6J\"", args);
	}

	private static bool CheckSubscription(Subscription info)
	{
	    object[] args = new object[1];
	    args[0] = info;
	    return (bool)EmbeddedResourceHost.GetHostInstance().ardl(EmbeddedResourceHost.GetResourceStream(), "EE#q;;c6J7", args);
	}

	internal string GetLabel()
	{
	    object[] args = new object[1];
	    args[0] = this;
	    return (string)EmbeddedResourceHost.GetHostInstance().ardl(EmbeddedResourceHost.GetResourceStream(), ";,gOp;c6J8", args);
	}

	internal NamedOption CreateSnapshot()
	{
		object[] args = new object[1];
		args[0] = this;
		return (NamedOption)EmbeddedResourceHost.GetHostInstance().ardl(EmbeddedResourceHost.GetResourceStream(), "_c0W8;c6J9", args);
	}

	/// <summary>
	/// Grabs the license.
	/// </summary>
	/// <param name="license">The license.</param>
	/// <param name="nLicenseSize">Size of the license.</param>
	/// <param name="nLicenseTypeOffset">The license type offset.</param>
	private static void GrabLicense(ref arr license, ref int nLicenseSize, ref int nLicenseTypeOffset)
	{
		object[] args = new object[3];
		args[0] = license;
		args[1] = nLicenseSize;
		args[2] = nLicenseTypeOffset;
		ILStackEmitter emitter = EmbeddedResourceHost.GetHostInstance();
		Stream resource = EmbeddedResourceHost.GetResourceStream();
		// The array holds boxed copies of the arguments, so only this copy-back carries host
		// changes to the caller. Because it runs in finally, the values are copied back even if
		// the host call throws.
		try
		{
			emitter.rjh(resource, "=B&:\";c6Im", args);
		}
		finally
		{
			license = (arr)args[0];
			nLicenseSize = (int)args[1];
			nLicenseTypeOffset = (int)args[2];
		}
	}

	private void Initialize()
	{
	    object[] args = new object[1];
	    args[0] = this;
	    EmbeddedResourceHost.GetHostInstance().rjh(EmbeddedResourceHost.GetResourceStream(), "+]MH@;c6In", args);
	}
}
