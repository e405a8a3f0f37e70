/// <summary>
/// Holds nine shared static long counters, each exposed through a getter and a setter. There is no
/// instance state, so every caller reads and writes the same totals, and all of them start at zero
/// as default long values. The setters overwrite rather than add. Code that counts an event must
/// therefore read the current value, add to it and store the sum. The only way to reset a counter
/// is to set it back to zero.
/// </summary>
internal sealed class NetworkCounters
{
    private static long sentBytes;
    private static long receivedBytes;
    private static long droppedPackets;
    private static long retries;
    private static long acks;
    private static long naks;
    private static long pings;
    private static long errors;
    private static long timeouts;

    internal static long SentBytes()
    {
        return sentBytes;
    }

    internal static void SetSentBytes(long value)
    {
        sentBytes = value;
    }

    internal static long ReceivedBytes()
    {
        return receivedBytes;
    }

    internal static void SetReceivedBytes(long value)
    {
        receivedBytes = value;
    }

    internal static long DroppedPackets()
    {
        return droppedPackets;
    }

    internal static void SetDroppedPackets(long value)
    {
        droppedPackets = value;
    }

    internal static long Retries()
    {
        return retries;
    }

    internal static void SetRetries(long value)
    {
        retries = value;
    }

    internal static long Acks()
    {
        return acks;
    }

    internal static void SetAcks(long value)
    {
        acks = value;
    }

    internal static long Naks()
    {
        return naks;
    }

    internal static void SetNaks(long value)
    {
        naks = value;
    }

    internal static long Pings()
    {
        return pings;
    }

    internal static void SetPings(long value)
    {
        pings = value;
    }

    internal static long Errors()
    {
        return errors;
    }

    internal static void SetErrors(long value)
    {
        errors = value;
    }

    internal static long Timeouts()
    {
        return timeouts;
    }

    internal static void SetTimeouts(long value)
    {
        timeouts = value;
    }
}
