/*
 * MeteringService reads the used and remaining quota from the ServiceProxy singleton and records
 * consumed bytes as credits and as megabytes in MetricsAccumulator. The static constructor builds
 * a version label inside a try block, so that failure cannot stop the type from loading.
 */
using System;

internal sealed class MeteringService
{
    static MeteringService()
    {
        BuildVersionLabel();
    }

    private readonly ArchiveSettingsProvider settings = new ArchiveSettingsProvider();

    public MeteringService()
    {
    }

    /// <summary>
    /// Hands the pair to ReadSetting, then calls ResourceLoader.Initialize.
    /// </summary>
    public void RecordUsage(string k, string v)
    {
        settings.ReadSetting(k, v);
        ResourceLoader.Initialize();
    }

    public static decimal GetUsedQuota()
    {
        return ServiceProxy.GetInstance().ReadDecimal();
    }

    public static decimal GetRemainingQuota()
    {
        return ServiceProxy.GetInstance().ReadScale();
    }

    internal static void ConsumeBytes(long bytes)
    {
        decimal megabytes = ToMegabytes(bytes);
        // For example, 31457280 bytes is 30 megabytes, and the ceiling of 30 / 20 = 1.5 gives 2
        // credits.
        int credits = ToCredits(megabytes);
        MetricsAccumulator.GetInstance().AddLongAndMaybeFlush(credits, true);
        MetricsAccumulator.GetInstance().AddDecimalAndMaybeFlush(megabytes, true);
    }

    private static int ToCredits(decimal megabytes)
    {
        var credits =
            (int)Math.Ceiling(megabytes / 20);
        // Zero bytes gives 0 credits, which is raised to 1, so every call with zero bytes still
        // counts one credit.
        if (credits == 0)
        {
            credits = 1;
        }
        return credits;
    }

    private static decimal ToMegabytes(long bytes)
    {
        // Divides by 1048576 (2^20) bytes per megabyte, in decimal so fractions are kept.
        return (decimal)bytes / 1048576.00M;
    }

    private static void BuildVersionLabel()
    {
        // Every exception is swallowed so that the type initializer cannot fail.
        try
        {
            var assembly = typeof(ContentTypeInfo).Assembly;
            var name = ContentTypeInfo.GetInstance().GetFullTitle();
            var version = assembly.GetName().Version.ToString().Replace(StringTable.Lookup(678721162), string.Empty);
            string.Format(StringTable.Lookup(678440289), name, version);
        }
        catch (Exception)
        {
        }
    }
}
