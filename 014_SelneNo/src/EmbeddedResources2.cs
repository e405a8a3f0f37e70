/*
 * Loads named byte blobs from the executing assembly's manifest resources and keeps each one in a
 * process-wide cache keyed by resource name. Each of the 96 EmbeddedBlobN accessors gets a name
 * from StringTable and passes it to LoadResource. LoadResource holds a lock on the cache and
 * returns the stored array when it has one; otherwise it opens the manifest stream, reads all of
 * it, stores the bytes and returns them. ClearResourceCache empties the dictionary under the same
 * lock, so later calls read from the assembly again. Callers receive the cached array itself, not
 * a copy, so every caller of one name shares the same array until a clear.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

internal static class EmbeddedResources2
{
	/// <summary>
	/// Maps a resource name to the bytes read for it. It is also the lock object for both
	/// LoadResource and ClearResourceCache, so lookups, inserts and clears never overlap. Entries
	/// stay until ClearResourceCache runs, and nothing here removes a single entry.
	/// </summary>
	private static Dictionary<string, byte[]> cache = new Dictionary<string, byte[]>();

	/// <summary>
	/// Every accessor follows this pattern and differs only in the StringTable id it passes. The
	/// name is resolved on every call, but the bytes come from the assembly only on the first call
	/// after startup or after a clear. Accessors whose ids resolve to the same name share one cache
	/// entry.
	/// </summary>
	internal static byte[] EmbeddedBlob1()
	{
		return LoadResource(StringTable.GetString(1522915979));
	}
	internal static byte[] EmbeddedBlob2()
	{
		return LoadResource(StringTable.GetString(1522914660));
	}
	internal static byte[] EmbeddedBlob3()
	{
		return LoadResource(StringTable.GetString(1522914641));
	}
	internal static byte[] EmbeddedBlob4()
	{
		return LoadResource(StringTable.GetString(1522914626));
	}
	internal static byte[] EmbeddedBlob5()
	{
		return LoadResource(StringTable.GetString(1522914623));
	}
	internal static byte[] EmbeddedBlob6()
	{
		return LoadResource(StringTable.GetString(1522914600));
	}
	internal static byte[] EmbeddedBlob7()
	{
		return LoadResource(StringTable.GetString(1522914565));
	}
	internal static byte[] EmbeddedBlob8()
	{
		return LoadResource(StringTable.GetString(1522914806));
	}
	internal static byte[] EmbeddedBlob9()
	{
		return LoadResource(StringTable.GetString(1522914787));
	}
	internal static byte[] EmbeddedBlob10()
	{
		return LoadResource(StringTable.GetString(1522914780));
	}
	internal static byte[] EmbeddedBlob11()
	{
		return LoadResource(StringTable.GetString(1522914761));
	}
	internal static byte[] EmbeddedBlob12()
	{
		return LoadResource(StringTable.GetString(1522914746));
	}
	internal static byte[] EmbeddedBlob13()
	{
		return LoadResource(StringTable.GetString(1522914711));
	}
	internal static byte[] EmbeddedBlob14()
	{
		return LoadResource(StringTable.GetString(1522914688));
	}
	internal static byte[] EmbeddedBlob15()
	{
		return LoadResource(StringTable.GetString(1522914429));
	}
	internal static byte[] EmbeddedBlob16()
	{
		return LoadResource(StringTable.GetString(1522914414));
	}
	internal static byte[] EmbeddedBlob17()
	{
		return LoadResource(StringTable.GetString(1522914395));
	}
	internal static byte[] EmbeddedBlob18()
	{
		return LoadResource(StringTable.GetString(1522914356));
	}
	internal static byte[] EmbeddedBlob19()
	{
		return LoadResource(StringTable.GetString(1522914337));
	}
	internal static byte[] EmbeddedBlob20()
	{
		return LoadResource(StringTable.GetString(1522914322));
	}
	internal static byte[] EmbeddedBlob21()
	{
		return LoadResource(StringTable.GetString(1522914319));
	}
	internal static byte[] EmbeddedBlob22()
	{
		return LoadResource(StringTable.GetString(1522914552));
	}
	internal static byte[] EmbeddedBlob23()
	{
		return LoadResource(StringTable.GetString(1522914517));
	}
	internal static byte[] EmbeddedBlob24()
	{
		return LoadResource(StringTable.GetString(1522914502));
	}
	internal static byte[] EmbeddedBlob25()
	{
		return LoadResource(StringTable.GetString(1522914483));
	}
	internal static byte[] EmbeddedBlob26()
	{
		return LoadResource(StringTable.GetString(1522914476));
	}
	internal static byte[] EmbeddedBlob27()
	{
		return LoadResource(StringTable.GetString(1522914457));
	}
	internal static byte[] EmbeddedBlob28()
	{
		return LoadResource(StringTable.GetString(1522914442));
	}
	internal static byte[] EmbeddedBlob29()
	{
		return LoadResource(StringTable.GetString(1522915175));
	}
	internal static byte[] EmbeddedBlob30()
	{
		return LoadResource(StringTable.GetString(1522915152));
	}
	internal static byte[] EmbeddedBlob31()
	{
		return LoadResource(StringTable.GetString(1522915149));
	}
	internal static byte[] EmbeddedBlob32()
	{
		return LoadResource(StringTable.GetString(1522915134));
	}
	internal static byte[] EmbeddedBlob33()
	{
		return LoadResource(StringTable.GetString(1522915115));
	}
	internal static byte[] EmbeddedBlob34()
	{
		return LoadResource(StringTable.GetString(1522915076));
	}
	internal static byte[] EmbeddedBlob35()
	{
		return LoadResource(StringTable.GetString(1522915313));
	}
	internal static byte[] EmbeddedBlob36()
	{
		return LoadResource(StringTable.GetString(1522915298));
	}
	internal static byte[] EmbeddedBlob37()
	{
		return LoadResource(StringTable.GetString(1522915295));
	}
	internal static byte[] EmbeddedBlob38()
	{
		return LoadResource(StringTable.GetString(1522915272));
	}
	internal static byte[] EmbeddedBlob39()
	{
		return LoadResource(StringTable.GetString(1522915237));
	}
	internal static byte[] EmbeddedBlob40()
	{
		return LoadResource(StringTable.GetString(1522915222));
	}
	internal static byte[] EmbeddedBlob41()
	{
		return LoadResource(StringTable.GetString(1522915203));
	}
	internal static byte[] EmbeddedBlob42()
	{
		return LoadResource(StringTable.GetString(1522914940));
	}
	internal static byte[] EmbeddedBlob43()
	{
		return LoadResource(StringTable.GetString(1522914921));
	}
	internal static byte[] EmbeddedBlob44()
	{
		return LoadResource(StringTable.GetString(1522914906));
	}
	internal static byte[] EmbeddedBlob45()
	{
		return LoadResource(StringTable.GetString(1522914871));
	}
	internal static byte[] EmbeddedBlob46()
	{
		return LoadResource(StringTable.GetString(1522914848));
	}
	internal static byte[] EmbeddedBlob47()
	{
		return LoadResource(StringTable.GetString(1522914845));
	}
	internal static byte[] EmbeddedBlob48()
	{
		return LoadResource(StringTable.GetString(1522914830));
	}
	internal static byte[] EmbeddedBlob49()
	{
		return LoadResource(StringTable.GetString(1522915067));
	}
	internal static byte[] EmbeddedBlob50()
	{
		return LoadResource(StringTable.GetString(1522915028));
	}
	internal static byte[] EmbeddedBlob51()
	{
		return LoadResource(StringTable.GetString(1522915009));
	}
	internal static byte[] EmbeddedBlob52()
	{
		return LoadResource(StringTable.GetString(1522914994));
	}
	internal static byte[] EmbeddedBlob53()
	{
		return LoadResource(StringTable.GetString(1522914991));
	}
	internal static byte[] EmbeddedBlob54()
	{
		return LoadResource(StringTable.GetString(1522914968));
	}
	internal static byte[] EmbeddedBlob55()
	{
		return LoadResource(StringTable.GetString(1522913653));
	}
	internal static byte[] EmbeddedBlob56()
	{
		return LoadResource(StringTable.GetString(1522913638));
	}
	internal static byte[] EmbeddedBlob57()
	{
		return LoadResource(StringTable.GetString(1522913619));
	}
	internal static byte[] EmbeddedBlob58()
	{
		return LoadResource(StringTable.GetString(1522913612));
	}
	internal static byte[] EmbeddedBlob59()
	{
		return LoadResource(StringTable.GetString(1522913593));
	}
	internal static byte[] EmbeddedBlob60()
	{
		return LoadResource(StringTable.GetString(1522913578));
	}
	internal static byte[] EmbeddedBlob61()
	{
		return LoadResource(StringTable.GetString(1522913543));
	}
	internal static byte[] EmbeddedBlob62()
	{
		return LoadResource(StringTable.GetString(1522913776));
	}
	internal static byte[] EmbeddedBlob63()
	{
		return LoadResource(StringTable.GetString(1522913773));
	}
	internal static byte[] EmbeddedBlob64()
	{
		return LoadResource(StringTable.GetString(1522913758));
	}
	internal static byte[] EmbeddedBlob65()
	{
		return LoadResource(StringTable.GetString(1522913739));
	}
	internal static byte[] EmbeddedBlob66()
	{
		return LoadResource(StringTable.GetString(1522913700));
	}
	internal static byte[] EmbeddedBlob67()
	{
		return LoadResource(StringTable.GetString(1522913681));
	}
	internal static byte[] EmbeddedBlob68()
	{
		return LoadResource(StringTable.GetString(1522913666));
	}
	internal static byte[] EmbeddedBlob69()
	{
		return LoadResource(StringTable.GetString(1522913407));
	}
	internal static byte[] EmbeddedBlob70()
	{
		return LoadResource(StringTable.GetString(1522913384));
	}
	internal static byte[] EmbeddedBlob71()
	{
		return LoadResource(StringTable.GetString(1522913349));
	}
	internal static byte[] EmbeddedBlob72()
	{
		return LoadResource(StringTable.GetString(1522913334));
	}
	internal static byte[] EmbeddedBlob73()
	{
		return LoadResource(StringTable.GetString(1522913315));
	}
	internal static byte[] EmbeddedBlob74()
	{
		return LoadResource(StringTable.GetString(1522913308));
	}
	internal static byte[] EmbeddedBlob75()
	{
		return LoadResource(StringTable.GetString(1522913289));
	}
	internal static byte[] EmbeddedBlob76()
	{
		return LoadResource(StringTable.GetString(1522913530));
	}
	internal static byte[] EmbeddedBlob77()
	{
		return LoadResource(StringTable.GetString(1522913495));
	}
	internal static byte[] EmbeddedBlob78()
	{
		return LoadResource(StringTable.GetString(1522913472));
	}
	internal static byte[] EmbeddedBlob79()
	{
		return LoadResource(StringTable.GetString(1522913469));
	}
	internal static byte[] EmbeddedBlob80()
	{
		return LoadResource(StringTable.GetString(1522913454));
	}
	internal static byte[] EmbeddedBlob81()
	{
		return LoadResource(StringTable.GetString(1522913435));
	}
	internal static byte[] EmbeddedBlob82()
	{
		return LoadResource(StringTable.GetString(1522914164));
	}
	internal static byte[] EmbeddedBlob83()
	{
		return LoadResource(StringTable.GetString(1522914145));
	}
	internal static byte[] EmbeddedBlob84()
	{
		return LoadResource(StringTable.GetString(1522914130));
	}
	internal static byte[] EmbeddedBlob85()
	{
		return LoadResource(StringTable.GetString(1522914127));
	}
	internal static byte[] EmbeddedBlob86()
	{
		return LoadResource(StringTable.GetString(1522914104));
	}
	internal static byte[] EmbeddedBlob87()
	{
		return LoadResource(StringTable.GetString(1522914069));
	}
	internal static byte[] EmbeddedBlob88()
	{
		return LoadResource(StringTable.GetString(1522914054));
	}
	internal static byte[] EmbeddedBlob89()
	{
		return LoadResource(StringTable.GetString(1522914291));
	}
	internal static byte[] EmbeddedBlob90()
	{
		return LoadResource(StringTable.GetString(1522914284));
	}
	internal static byte[] EmbeddedBlob91()
	{
		return LoadResource(StringTable.GetString(1522914265));
	}
	internal static byte[] EmbeddedBlob92()
	{
		return LoadResource(StringTable.GetString(1522914250));
	}
	internal static byte[] EmbeddedBlob93()
	{
		return LoadResource(StringTable.GetString(1522914215));
	}
	internal static byte[] EmbeddedBlob94()
	{
		return LoadResource(StringTable.GetString(1522914193));
	}
	internal static byte[] EmbeddedBlob95()
	{
		return LoadResource(StringTable.GetString(1522914190));
	}
	internal static byte[] EmbeddedBlob96()
	{
		return LoadResource(StringTable.GetString(1522913895));
	}
	/// <summary>
	/// Arrays already handed out stay valid for the callers that hold them. Clearing only makes the
	/// next LoadResource for each name reread the manifest stream and allocate a new array. Until
	/// that happens, any change a caller makes to a returned array is seen by every later caller of
	/// that name.
	/// </summary>
	public static void ClearResourceCache()
	{
		lock (cache)
		{
			cache.Clear();
		}
	}
	/// <summary>
	/// Holds the cache lock across the whole lookup and read. Two threads asking for the same
	/// uncached name therefore cannot both read it and then both call Add, which would throw on the
	/// duplicate key. The cost is that a slow read blocks every other lookup. Example: the first
	/// call for name N misses, reads the stream and adds N; the second call hits and returns the
	/// same array with no I/O.
	/// </summary>
	private static byte[] LoadResource(string resourceName)
	{
		// Declared outside the try so the outer finally can see the stream and dispose it.
		Stream manifestResourceStream;
		byte[] result;
		lock (cache)
		{
			// On a hit, the stored array is returned without touching the assembly.
			if (cache.ContainsKey(resourceName))
			{
				result = cache[resourceName];
			}
			else
			{
				// GetExecutingAssembly returns the assembly that contains this code. The resources
				// must therefore be embedded in this assembly, not in the caller's.
				Assembly executingAssembly = Assembly.GetExecutingAssembly();
				// The full manifest name comes from a StringTable format string filled with two
				// arguments: another StringTable string and resourceName. The result must match
				// the embedded resource's manifest name exactly, or the stream comes back null.
				string name = string.Format(StringTable.GetString(1522913884), StringTable.GetString(1522913870), resourceName);
				// GetManifestResourceStream returns null instead of throwing when no resource has
				// that name, so the check below is needed.
				manifestResourceStream = executingAssembly.GetManifestResourceStream(name);
				try
				{
					if (manifestResourceStream == null)
					{
						// A missing resource surfaces as ArgumentNullException, with a message
						// built from resourceName. Nothing is added to the cache, so a later call
						// for the same name tries again. The outer finally skips disposal because
						// the stream is null.
						throw new ArgumentNullException(string.Format(StringTable.GetString(1522913792), resourceName));
					}
					BinaryReader binaryReader = new BinaryReader(manifestResourceStream);
					try
					{
						// BinaryReader.ReadBytes keeps reading until it has the requested count or
						// the stream ends, so one call returns the whole resource.
						byte[] array = binaryReader.ReadBytes((int)manifestResourceStream.Length);
						// The entry is added only after the read has succeeded, so a read that
						// throws leaves no partial entry in the cache.
						cache.Add(resourceName, array);
						result = array;
					}
					finally
					{
						// By default, disposing the BinaryReader also disposes the stream it
						// wraps. The outer finally then disposes the stream a second time, which
						// Stream allows.
						binaryReader.Dispose();
					}
				}
				finally
				{
					if (manifestResourceStream != null)
					{
						manifestResourceStream.Dispose();
					}
				}
			}
		}
		// Both branches set result inside the lock, and it is returned after the lock is released.
		return result;
	}
}
