/// <summary>
/// Reports and records usage quota. The two getters read consumed and available amounts from the
/// RuntimeBridge instance. RecordBytes converts a byte count to megabytes and to whole credits, and
/// records both as samples with UsageTracker. RegisterLicense passes name and data to a new
/// DiagnosticReporter, then resets LicenseLoader2.
/// </summary>
internal sealed class LicenseUsage
{
    static LicenseUsage()
    {
      // The static constructor runs this once, before the first use of the class, and any
      // exception inside it is caught there.
      LicenseUsage.ComposeVersionInfo();
    }

    public void RegisterLicense(string name, string data)
    {
      DiagnosticReporter reporter = new DiagnosticReporter();
      reporter.ReportDiagnostic(name, data);
      LicenseLoader2.Reset();
    }

    public static decimal GetConsumedQuota()
    {
      return RuntimeBridge.GetInstance().GetWidthValue();
    }

    public static decimal GetAvailableQuota()
    {
      return RuntimeBridge.GetInstance().GetHeightValue();
    }

    internal static void RecordBytes(long byteCount)
    {
      decimal megabytes = LicenseUsage.ToMegabytes(byteCount);
      int credits = LicenseUsage.ToCredits(megabytes);
      UsageTracker.GetInstance().RecordLongSample((long)credits, true);
      UsageTracker.GetInstance().RecordDecimalSample(megabytes, true);
    }

    /// <summary>
    /// One credit is charged per started 20 megabytes, with a minimum of one. For example, 45 MB
    /// gives ceiling(2.25) = 3, and 0 bytes gives 0, which is raised to 1.
    /// </summary>
    private static int ToCredits(decimal megabytes)
    {
      int credits = (int)System.Math.Ceiling(megabytes / new decimal(20));
      if (credits == 0)
      {
        credits = 1;
      }
      return credits;
    }

    private static decimal ToMegabytes(long byteCount)
    {
      // The decimal built from 104857600 with scale 2 is 1048576.00, so 5242880 bytes become
      // exactly 5 megabytes.
      return (decimal)byteCount / new decimal(104857600, 0, 0, false, (byte)2);
    }

    private static void ComposeVersionInfo()
    {
      try
      {
        System.Reflection.Assembly assembly = typeof(ProductInfo5).Assembly;
        string description = ProductInfo5.GetInstance4().GetDescription();
        string version = assembly.GetName().Version.ToString().Replace(".0", string.Empty);
        string.Format("{0} {1}", description, version);
      }
      catch (System.Exception)
      {
      }
    }
}
