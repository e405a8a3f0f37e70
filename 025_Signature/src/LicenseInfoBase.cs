using System;

internal abstract class LicenseInfoBase
{
    private static LicenseInfoBase instance;

    public abstract string Vendor();

    public abstract string Version();

    public abstract string ProductName();

    protected LicenseInfoBase()
    {
    }

    public static void SetInstance(LicenseInfoBase a)
    {
        LicenseInfoBase.instance = a;
    }

    public static LicenseInfoBase GetInstance()
    {
        return LicenseInfoBase.instance;
    }

    public string FullTitle()
    {
        string str = StringDecryptor.GetString(-2029191203);
        // The product name and version are passed to the format string as arguments 0 and 1.
        object[] objArray = new object[] { this.ProductName(), this.Version() };
        return string.Format(str, objArray);
    }

    public string CopyrightNotice()
    {
        string str = StringDecryptor.GetString(-2029191217);
        // The year comes from the local clock at each call, so the notice follows the current
        // year.
        object[] objArray = new object[] { this.ProductName(), DateTime.Now.Year };
        return string.Format(str, objArray);
    }
}
