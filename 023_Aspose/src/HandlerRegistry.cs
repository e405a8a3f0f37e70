/*
 * Maps record type codes to the reader object that parses records of that type, with one shared
 * DefaultHandler for any code without an entry. The static constructor fills the table once,
 * before first use, and GetHandler only reads it afterwards. Each registered reader is a single
 * instance that is handed out on every lookup of its code, so any state a reader keeps is shared
 * across all records of that type.
 */
using System.Collections.Generic;

internal static class HandlerRegistry
{
	/// <summary>
	/// Keyed by the enum value, so lookups compare record type values directly; filled only by the
	/// static constructor.
	/// </summary>
	static Dictionary<EmfPlusRecordType2,BlockReader3> handlers;
	/// <summary>
	/// Single fallback instance returned for every unregistered code, so GetHandler never returns
	/// null.
	/// </summary>
	private static DefaultHandler defaultHandler = new DefaultHandler();
	static HandlerRegistry()
	{
		// Dictionary.Add throws on a duplicate key, so registering a code twice would make the
		// static constructor fail and leave the whole class unusable.
		handlers = new Dictionary<EmfPlusRecordType2,BlockReader3>();
		// Codes run from 16385 to 16442 with gaps at 16389 to 16391 and 16439, which fall through
		// to the default handler; entry order does not affect lookup.
		handlers.Add((EmfPlusRecordType2)((short)16437), new Handler16437());
		handlers.Add((EmfPlusRecordType2)((short)16433), new Handler16433());
		handlers.Add((EmfPlusRecordType2)((short)16435), new Handler16435());
		handlers.Add((EmfPlusRecordType2)((short)16434), new Handler16434());
		handlers.Add((EmfPlusRecordType2)((short)16436), new Handler16436());
		handlers.Add((EmfPlusRecordType2)((short)16387), new Handler16387());
		handlers.Add((EmfPlusRecordType2)((short)16386), new Handler16386());
		handlers.Add((EmfPlusRecordType2)((short)16388), new Handler16388());
		handlers.Add((EmfPlusRecordType2)((short)16385), new Handler16385());
		handlers.Add((EmfPlusRecordType2)((short)16393), new Handler16393());
		handlers.Add((EmfPlusRecordType2)((short)16402), new Handler16402());
		handlers.Add((EmfPlusRecordType2)((short)16409), new Handler16409());
		handlers.Add((EmfPlusRecordType2)((short)16407), new Handler16407());
		handlers.Add((EmfPlusRecordType2)((short)16408), new Handler16408());
		handlers.Add((EmfPlusRecordType2)((short)16438), new Handler16438());
		handlers.Add((EmfPlusRecordType2)((short)16399), new BlockReaderLoader());
		handlers.Add((EmfPlusRecordType2)((short)16410), new RecordReader5());
		handlers.Add((EmfPlusRecordType2)((short)16411), new Handler16411());
		handlers.Add((EmfPlusRecordType2)((short)16397), new Handler16397());
		handlers.Add((EmfPlusRecordType2)((short)16405), new Handler16405());
		handlers.Add((EmfPlusRecordType2)((short)16401), new ShapeRecordReader());
		handlers.Add((EmfPlusRecordType2)((short)16395), new StateReader());
		handlers.Add((EmfPlusRecordType2)((short)16412), new Handler16412());
		handlers.Add((EmfPlusRecordType2)((short)16406), new Handler16406());
		handlers.Add((EmfPlusRecordType2)((short)16398), new Handler16398());
		handlers.Add((EmfPlusRecordType2)((short)16404), new Handler16404());
		handlers.Add((EmfPlusRecordType2)((short)16400), new Handler16400());
		handlers.Add((EmfPlusRecordType2)((short)16396), new Handler16396());
		handlers.Add((EmfPlusRecordType2)((short)16394), new Handler16394());
		handlers.Add((EmfPlusRecordType2)((short)16403), new Handler16403());
		handlers.Add((EmfPlusRecordType2)((short)16392), new Handler16392());
		handlers.Add((EmfPlusRecordType2)((short)16440), new Handler16440());
		handlers.Add((EmfPlusRecordType2)((short)16414), new Handler16414());
		handlers.Add((EmfPlusRecordType2)((short)16419), new Handler16419());
		handlers.Add((EmfPlusRecordType2)((short)16420), new Handler16420());
		handlers.Add((EmfPlusRecordType2)((short)16417), new Handler16417());
		handlers.Add((EmfPlusRecordType2)((short)16418), new Handler16418());
		handlers.Add((EmfPlusRecordType2)((short)16413), new Handler16413());
		handlers.Add((EmfPlusRecordType2)((short)16416), new Handler16416());
		handlers.Add((EmfPlusRecordType2)((short)16415), new Handler16415());
		handlers.Add((EmfPlusRecordType2)((short)16423), new Handler16423());
		handlers.Add((EmfPlusRecordType2)((short)16424), new Handler16424());
		handlers.Add((EmfPlusRecordType2)((short)16425), new Handler16425());
		handlers.Add((EmfPlusRecordType2)((short)16422), new Handler16422());
		handlers.Add((EmfPlusRecordType2)((short)16421), new Handler16421());
		handlers.Add((EmfPlusRecordType2)((short)16442), new Handler16442());
		handlers.Add((EmfPlusRecordType2)((short)16441), new Handler16441());
		handlers.Add((EmfPlusRecordType2)((short)16428), new Handler16428());
		handlers.Add((EmfPlusRecordType2)((short)16427), new Handler16427());
		handlers.Add((EmfPlusRecordType2)((short)16431), new Handler16431());
		handlers.Add((EmfPlusRecordType2)((short)16430), new Handler16430());
		handlers.Add((EmfPlusRecordType2)((short)16432), new Handler16432());
		handlers.Add((EmfPlusRecordType2)((short)16426), new Handler16426());
		handlers.Add((EmfPlusRecordType2)((short)16429), new Handler16429());
	}
	
	
	/// <summary>
	/// Returns the registered reader for the type, or the shared default one; for example, 16439
	/// has no entry and yields defaultHandler.
	/// </summary>
	internal static BlockReader3 GetHandler(EmfPlusRecordType2 type)
	{
		BlockReader3 handler = defaultHandler;
		if (handlers.ContainsKey(type))
		{
			handler = handlers[type];
		}
		return handler;
	}
}
