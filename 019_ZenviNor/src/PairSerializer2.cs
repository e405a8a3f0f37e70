/*
 * Reads and writes a SessionContext as two consecutive records, primary then secondary, so both
 * methods must keep that order. The callback is not written; it is attached only when reading.
 */
using System.IO;

internal static class PairSerializer2
{
	public static SessionContext ReadPair(SessionContext.CallbackHandler callback, BinaryReader reader)
	{
		SessionContext context = new SessionContext();
		context.SetPrimary(RecordSerializer12.ReadRecord(reader));
		context.SetSecondary(RecordSerializer12.ReadRecord(reader));
		context.SetCallback(callback);
		return context;
	}

	public static void WritePair(SessionContext context, BinaryWriter writer)
	{
		RecordSerializer12.WriteRecord(context.Primary(), writer);
		RecordSerializer12.WriteRecord(context.Secondary(), writer);
	}
}
