/// <summary>
/// Tracks metered usage as two static decimal tallies: data growth converted to megabytes, and
/// operation counts, each under its own lock. The static initializer sets RuntimeSettings names and
/// calls InitializeMeter. AttachHooks hands the CountUsage handlers to Image.anxx and
/// DataStreamSupporter.alyg once. DetachHooks hands those same handlers to anxy and alyi, while
/// ResetHooks does that for the ReportUsage handlers. CountUsage only tallies locally; ReportUsage
/// also sends each increment to MeterSink when bit 1 of the license flags is set.
/// </summary>
internal sealed class MeteredLicenser
{
	private static readonly object usageLock;
	private static readonly object creditLock;
	/// <summary>
	/// Read and written only under usageLock, so repeated AttachHooks or DetachHooks calls act at
	/// most once per change.
	/// </summary>
	private static bool hooksAttached;
	private static decimal consumedQuantity;
	private static decimal consumedCredit;
	static MeteredLicenser()
	{
		MeteredLicenser.usageLock = new object();
		MeteredLicenser.creditLock = new object();
		MeteredLicenser.hooksAttached = false;
		MeteredLicenser.consumedQuantity = new decimal(0);
		MeteredLicenser.consumedCredit = new decimal(0);
		RuntimeSettings.DefaultName = StringTable.DecodeString(2109498718);
		RuntimeSettings.abmi = StringTable.DecodeString(2109498707);
		MeteredLicenser.InitializeMeter();
	}
	/// <summary>
	/// Bit 1 of the flags from SessionState.LoadSettings decides the answer.
	/// </summary>
	internal static bool IsMeteredEnabled()
	{
		return (SessionState.LoadSettings() & (LicenseFlags)1) != (LicenseFlags)0;
	}
	internal static LicenseFlags GetLicenseFlags()
	{
		// Both ReportUsage overloads test bit 1 of these flags on every call.
		return (LicenseFlags)EmbeddedResourceHost.GetHostInstance().ardl(EmbeddedResourceHost.GetResourceStream(), "<EE1\";c6K?", null);
	}
	internal static void InitializeMeter()
	{
		EmbeddedResourceHost.GetHostInstance().rjh(EmbeddedResourceHost.GetResourceStream(), "TN>,m;c6IG", null);
	}
	internal static void ResetHooks()
	{
		lock (MeteredLicenser.usageLock)
		{
			Aspose.PSD.Image.anxy(new Aspose.PSD.Image.gpi(MeteredLicenser.ReportUsage));
			Aspose.PSD.Image.anxy(new Aspose.PSD.Image.gpj(MeteredLicenser.ReportUsage));
			Aspose.PSD.DataStreamSupporter.alyi(new Aspose.PSD.DataStreamSupporter.gom(MeteredLicenser.ReportUsage));
			Aspose.PSD.DataStreamSupporter.alyi(new Aspose.PSD.DataStreamSupporter.gon(MeteredLicenser.ReportUsage));
			MeteredLicenser.hooksAttached = false;
		}
	}
	internal static void ApplyKey(string publicKey, string privateKey)
	{
		Aspose.PSD.Metered metered = new Aspose.PSD.Metered();
		metered.SetMeteredKey(publicKey, privateKey);
	}
	/// <summary>
	/// Mode 1 passes true to UserAgentProvider.wcx and any other mode passes false, before the key
	/// is set.
	/// </summary>
	internal static void ApplyKeyWithMode(string publicKey, string privateKey, MeterMode mode)
	{
		Aspose.PSD.Metered metered = new Aspose.PSD.Metered();
		if (mode == (MeterMode)1)
		{
			UserAgentProvider.wcx(true);
		}
		else
		{
			UserAgentProvider.wcx(false);
		}
		metered.SetMeteredKey(publicKey, privateKey);
	}
	/// <summary>
	/// The enabled state is read before SetMeteredKey runs, so the result reflects settings from
	/// before this call.
	/// </summary>
	internal static bool CheckMeteredKey()
	{
		bool enabled = MeteredLicenser.IsMeteredEnabled();
		Aspose.PSD.Metered metered = new Aspose.PSD.Metered();
		metered.SetMeteredKey(StringTable.DecodeString(2109675666), StringTable.DecodeString(2109675666));
		return enabled;
	}
	internal static void AttachHooks()
	{
		lock (MeteredLicenser.usageLock)
		{
			if (!MeteredLicenser.hooksAttached)
			{
				Aspose.PSD.Image.anxx(new Aspose.PSD.Image.gpi(MeteredLicenser.CountUsage));
				Aspose.PSD.Image.anxx(new Aspose.PSD.Image.gpj(MeteredLicenser.CountUsage));
				Aspose.PSD.DataStreamSupporter.alyg(new Aspose.PSD.DataStreamSupporter.gom(MeteredLicenser.CountUsage));
				Aspose.PSD.DataStreamSupporter.alyg(new Aspose.PSD.DataStreamSupporter.gon(MeteredLicenser.CountUsage));
				MeteredLicenser.hooksAttached = true;
			}
		}
	}
	internal static void DetachHooks()
	{
		lock (MeteredLicenser.usageLock)
		{
			if (MeteredLicenser.hooksAttached)
			{
				Aspose.PSD.Image.anxy(new Aspose.PSD.Image.gpi(MeteredLicenser.CountUsage));
				Aspose.PSD.Image.anxy(new Aspose.PSD.Image.gpj(MeteredLicenser.CountUsage));
				Aspose.PSD.DataStreamSupporter.alyi(new Aspose.PSD.DataStreamSupporter.gom(MeteredLicenser.CountUsage));
				Aspose.PSD.DataStreamSupporter.alyi(new Aspose.PSD.DataStreamSupporter.gon(MeteredLicenser.CountUsage));
				MeteredLicenser.hooksAttached = false;
			}
		}
	}
	/// <summary>
	/// useLocal returns the in-process tally; otherwise the total comes from
	/// Metered.GetConsumptionQuantity.
	/// </summary>
	internal static decimal GetConsumedQuantity(bool useLocal)
	{
		if (!useLocal)
		{
			return Aspose.PSD.Metered.GetConsumptionQuantity();
		}
		return MeteredLicenser.consumedQuantity;
	}
	internal static decimal GetConsumedCredit(bool useLocal)
	{
		if (!useLocal)
		{
			return Aspose.PSD.Metered.GetConsumptionCredit();
		}
		return MeteredLicenser.consumedCredit;
	}
	/// <summary>
	/// Multiplies by 4 and divides by 1048576, e.g. 262144 units give 1.0; FromMegabytes inverts
	/// this, turning 1 into 262144.
	/// </summary>
	internal static double ToMegabytes(long units)
	{
		return (double)(units * 4L) / 1048576.0;
	}
	internal static double FromMegabytes(decimal megabytes)
	{
		return (double)megabytes * 1024.0 * 1024.0 / 4.0;
	}
	private static void ReportUsage(ref long reportedLength, System.IO.Stream stream)
	{
		MeteredLicenser.ReportUsage(ref reportedLength, stream.Length);
	}
	/// <summary>
	/// Only growth is charged: the change since reportedLength is converted, sent and added, then
	/// reportedLength moves up so the same length is never counted twice. e.g. reported 0 and
	/// length 262144 adds 1.0.
	/// </summary>
	private static void ReportUsage(ref long reportedLength, long length)
	{
		if ((MeteredLicenser.GetLicenseFlags() & (LicenseFlags)1) != (LicenseFlags)0)
		{
			lock (MeteredLicenser.usageLock)
			{
				if (length > reportedLength)
				{
					double megabytes = MeteredLicenser.ToMegabytes(length - reportedLength);
					// A missing sink throws inside the lock, before reportedLength or the tally
					// change.
					if (MeterSink.mkk() == null)
					{
						throw new Aspose.PSD.CoreExceptions.FrameworkException(StringTable.DecodeString(2109675672));
					}
					MeterSink.mkk().hjc((decimal)megabytes);
					MeteredLicenser.consumedQuantity += (decimal)megabytes;
					reportedLength = length;
				}
			}
		}
	}
	/// <summary>
	/// Sends the count as a long to the sink and adds it to consumedCredit under creditLock.
	/// </summary>
	private static void ReportUsage(int operations)
	{
		if ((MeteredLicenser.GetLicenseFlags() & (LicenseFlags)1) != (LicenseFlags)0)
		{
			lock (MeteredLicenser.creditLock)
			{
				if (MeterSink.mkk() == null)
				{
					throw new Aspose.PSD.CoreExceptions.FrameworkException(StringTable.DecodeString(2109675672));
				}
				MeterSink.mkk().hjc((long)operations);
				MeteredLicenser.consumedCredit += (decimal)operations;
			}
		}
	}
	private static void CountUsage(ref long reportedLength, System.IO.Stream stream)
	{
		MeteredLicenser.CountUsage(ref reportedLength, stream.Length);
	}
	/// <summary>
	/// Same growth rule as ReportUsage, but with no flag check and nothing sent to the sink.
	/// </summary>
	private static void CountUsage(ref long reportedLength, long length)
	{
		lock (MeteredLicenser.usageLock)
		{
			if (length > reportedLength)
			{
				double megabytes = MeteredLicenser.ToMegabytes(length - reportedLength);
				MeteredLicenser.consumedQuantity += (decimal)megabytes;
				reportedLength = length;
			}
		}
	}
	private static void CountUsage(int operations)
	{
		lock (MeteredLicenser.creditLock)
		{
			MeteredLicenser.consumedCredit += (decimal)operations;
		}
	}
}
