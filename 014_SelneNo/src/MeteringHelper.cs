/*
 * Tracks metered usage through static handlers attached to image and data-stream events. Byte
 * growth is converted to a decimal quantity at 4 units per MiB, and counts are added to a credit
 * total. EnableMetering and DisableMetering attach or detach handlers that only tally locally,
 * guarded by bytesLock and hooksEnabled so repeated calls do nothing. The Consume handlers also
 * report to UsageTracker when the metering mode has Enabled set. The static constructor sets
 * default names and runs the metering script once.
 */
using System;
using System.IO;
using SelneNo;
using SelneNo.CoreExceptions;

sealed class MeteringHelper
{
    static readonly object bytesLock;
    static readonly object countLock;
    static bool hooksEnabled;
    static decimal quantity;
    static decimal credit;

    static MeteringHelper()
    {
        bytesLock = new object();
        countLock = new object();
        hooksEnabled = false;
        quantity = 0m;
        credit = 0m;
        DefaultNames.PrimaryName = StringTable.GetString(1523015174);
        DefaultNames.SecondaryName = StringTable.GetString(1523015396);

        InitializeMetering();
    }

    internal static bool IsMeteredEnabled() => ServiceHost.GetDefaultContext().HasFlag(ContextInfo.MeteredLicense);

    internal static MeteringFlags GetMeteringMode() => (MeteringFlags)ScriptResourceLoader.GetSharedEngine().Evaluate(ScriptResourceLoader.GetResourceStream(), "", null);

    internal static void InitializeMetering() => ScriptResourceLoader.GetSharedEngine().Execute(ScriptResourceLoader.GetResourceStream(), "", null);

    /// <summary>
    /// Detaches the Consume handlers under bytesLock and clears hooksEnabled.
    /// </summary>
    internal static void RegisterHooks()
    {
        lock (bytesLock)
        {
            // A fresh delegate for the same static method compares equal to one created earlier,
            // which is what lets removal by a new instance match.
            Image.RemoveProcessedHandler(new Image.ProcessedHandler(ConsumeBytes));
            Image.RemoveLoadedHandler(new Image.LoadedHandler(ConsumeBytes));
            DataStreamSupporter.RemoveProcessedHandler(new DataStreamSupporter.ProcessedHandler(ConsumeBytes));
            DataStreamSupporter.RemoveCountHandler(new DataStreamSupporter.CountHandler(ConsumeCount));
            hooksEnabled = false;
        }
    }

    internal static void SetMeteredKey(string publicKey, string privateKey) => new Metered().SetMeteredKey(publicKey, privateKey);

    internal static void SetMeteredKeyChecked(string publicKey, string privateKey, DeploymentStage stage)
    {
        var metered = new Metered();
        // Throws FrameworkException naming the stage unless the new Metered object compares equal
        // to stage; the key is set only after this check passes.
        if (!metered.Equals(stage))
        {
            throw new FrameworkException(string.Format(StringTable.GetString(1522789265), stage));
        }

        metered.SetMeteredKey(publicKey, privateKey);
    }

    internal static bool CheckMeteredKey()
    {
        // Read before the key is reset, so the result reflects the state prior to the
        // SetMeteredKey call.
        var result = IsMeteredEnabled();
        new Metered().SetMeteredKey(StringTable.GetString(1522758813), StringTable.GetString(1522758813));
        return result;
    }

    internal static void EnableMetering()
    {
        lock (bytesLock)
        {
            // The early return keeps each Accumulate handler attached once, so bytes are not
            // counted twice by repeated enabling.
            if (hooksEnabled) return;
            Image.AddProcessedHandler(new Image.ProcessedHandler(AccumulateBytes));
            Image.AddLoadedHandler(new Image.LoadedHandler(AccumulateBytes));
            DataStreamSupporter.AddProcessedHandler(new DataStreamSupporter.ProcessedHandler(AccumulateBytes));
            DataStreamSupporter.AddCountHandler(new DataStreamSupporter.CountHandler(AccumulateCount));
            hooksEnabled = true;
        }
    }

    internal static void DisableMetering()
    {
        lock (bytesLock)
        {
            if (!hooksEnabled) return;
            Image.RemoveProcessedHandler(new Image.ProcessedHandler(AccumulateBytes));
            Image.RemoveLoadedHandler(new Image.LoadedHandler(AccumulateBytes));
            DataStreamSupporter.RemoveProcessedHandler(new DataStreamSupporter.ProcessedHandler(AccumulateBytes));
            DataStreamSupporter.RemoveCountHandler(new DataStreamSupporter.CountHandler(AccumulateCount));
            hooksEnabled = false;
        }
    }

    internal static decimal GetQuantity(bool local)
    {
        if (!local)
        {
            return Metered.GetConsumptionQuantity();
        }

        return quantity;
    }

    internal static decimal GetCredit(bool local)
    {
        if (!local)
        {
            return Metered.GetConsumptionCredit();
        }

        return credit;
    }

    /// <summary>
    /// Example: 262,144 bytes × 4 / 1,048,576 = 1 unit, and a full MiB is 4 units. The
    /// multiplication is done in long, so bytes must stay below long.MaxValue / 4 to stay in range.
    /// </summary>
    internal static decimal BytesToDecimal(long bytes) => ((decimal)(bytes * 4L)) / 1048576m;

    /// <summary>
    /// Inverse of BytesToDecimal: 1 unit gives 1024 × 1024 / 4 = 262,144 bytes, returned as a
    /// double.
    /// </summary>
    internal static double DecimalToBytes(decimal amount) => (((double)amount) * 1024.0) * 1024.0 / 4.0;

    static void ConsumeBytes(ref long processed, Stream stream)
    {
        ConsumeBytes(ref processed, stream.Length);
    }

    static void ConsumeBytes(ref long processed, long total)
    {
        // The mode is evaluated on every call, before the lock is taken. When Enabled is clear,
        // nothing is recorded and processed is left unchanged.
        if ((GetMeteringMode() & MeteringFlags.Enabled) == 0) return;
        lock (bytesLock)
        {
            // processed is the caller's running high-water mark, and only growth since the last
            // call is charged. Example: processed 0 and total 524,288 charge 2 units and set
            // processed to 524,288; a repeat call with the same total charges nothing.
            if (total <= processed) return;
            var num = BytesToDecimal(total - processed);
            // A missing tracker throws before quantity or processed change, so a retry can charge
            // the same bytes again.
            if (UsageTracker.GetInstance() == null)
            {
                throw new FrameworkException(StringTable.GetString(1522788976));
            }

            UsageTracker.GetInstance().RecordAmount(num);
            quantity += num;
            processed = total;
        }
    }

    static void ConsumeCount(int count)
    {
        if ((GetMeteringMode() & MeteringFlags.Enabled) == 0) return;
        // Count events use countLock, separate from bytesLock, so byte and count tallies never
        // wait on each other.
        lock (countLock)
        {
            if (UsageTracker.GetInstance() == null) throw new FrameworkException(StringTable.GetString(1522788976));
            UsageTracker.GetInstance().RecordCount((long)count);
            credit += count;
        }
    }

    static void AccumulateBytes(ref long processed, Stream stream)
    {
        AccumulateBytes(ref processed, stream.Length);
    }

    /// <summary>
    /// Same high-water logic as ConsumeBytes, but with no mode check and no UsageTracker report.
    /// </summary>
    static void AccumulateBytes(ref long processed, long total)
    {
        lock (bytesLock)
        {
            if (total <= processed) return;
            var num = BytesToDecimal(total - processed);
            quantity += num;
            processed = total;
        }
    }

    static void AccumulateCount(int count)
    {
        lock (countLock)
        {
            credit += count;
        }
    }
}
