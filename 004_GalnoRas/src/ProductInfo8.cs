/// <summary>
/// Mutable record of fourteen product settings, from host and license details to token and
/// signature, each kept in a private field with a getter and a setter overload of the same name.
/// Setters store values as given, with no checks, copying or links between fields, so fields never
/// set stay null or false.
/// </summary>
internal sealed class ProductInfo8
{
	private HostInfo host;

	private string title;

	private string description;

	private string vendor;

	private bool isTrial;

	private LicenseInfo license;

	private bool isEnabled;

	/// <summary>
	/// Spelled System.Version because the file has no using directive for System.
	/// </summary>
	private System.Version version;

	private string productName;

	private string edition;

	private string platform;

	private string culture;

	/// <summary>
	/// Token and signature are plain strings; nothing in this class derives, links or checks them.
	/// </summary>
	private string token;

	private string signature;

	public HostInfo Host()
	{
		return host;
	}

	public void Host(HostInfo value)
	{
		host = value;
	}

	public string Title()
	{
		return title;
	}

	public void Title(string value)
	{
		title = value;
	}

	public string Description()
	{
		return description;
	}

	public void Description(string value)
	{
		description = value;
	}

	public string Vendor()
	{
		return vendor;
	}

	public void Vendor(string value)
	{
		vendor = value;
	}

	public bool IsTrial()
	{
		return isTrial;
	}

	public void IsTrial(bool value)
	{
		isTrial = value;
	}

	public LicenseInfo License()
	{
		return license;
	}

	public void License(LicenseInfo value)
	{
		license = value;
	}

	public bool IsEnabled()
	{
		return isEnabled;
	}

	public void IsEnabled(bool value)
	{
		isEnabled = value;
	}

	/// <summary>
	/// The getter and setter here spell out System.Version for the same reason as the field.
	/// </summary>
	public System.Version Version()
	{
		return version;
	}

	public void Version(System.Version value)
	{
		version = value;
	}

	public string ProductName()
	{
		return productName;
	}

	public void ProductName(string value)
	{
		productName = value;
	}

	public string Edition()
	{
		return edition;
	}

	public void Edition(string value)
	{
		edition = value;
	}

	public string Platform()
	{
		return platform;
	}

	public void Platform(string value)
	{
		platform = value;
	}

	public string Culture()
	{
		return culture;
	}

	public void Culture(string value)
	{
		culture = value;
	}

	public string Token()
	{
		return token;
	}

	public void Token(string value)
	{
		token = value;
	}

	public string Signature()
	{
		return signature;
	}

	public void Signature(string value)
	{
		signature = value;
	}
}
