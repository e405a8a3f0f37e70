/// <summary>
/// Default product information provider
/// </summary>
internal sealed class DefaultProvider : LicenseInfoBase
{
    #region Constructors
    private DefaultProvider()
    {
    }
    #endregion
    
    #region Properties
    
    /// <summary>
    /// Gets instance
    /// </summary>
    public static DefaultProvider Instance
    {
        get
        {
            // The instance is created by InstanceHolder's static constructor the first time this
            // property is read.
            return InstanceHolder.Instance;
        }
    }
    #endregion

    #region Implementation

    internal static void Register()
    {
        // Registers a newly constructed provider, a separate object from the one returned by
        // Instance.
        LicenseInfoBase.SetInstance(new DefaultProvider());
    }

    public override string Vendor
    {
        get
        {
            // Each product string comes from StringDecryptor.GetString with a fixed id and is
            // fetched again on every read.
            return StringDecryptor.GetString(-2029202574);
        }
    }

    public override string ProductFamily
    {
        get
        {
            return StringDecryptor.GetString(-2029194847);
        }
    }

    public override string ProductName
    {
        get
        {
            return StringDecryptor.GetString(-2029200227);
        }
    }
    #endregion

    private static class InstanceHolder
    {
        internal static readonly DefaultProvider Instance;

        static InstanceHolder()
        {
            Instance = new DefaultProvider();
        }
    }
}
