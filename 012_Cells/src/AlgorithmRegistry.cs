/*
 * Keeps a fixed registry of three AlgorithmSettings, each built from 1024 and three BigNumber2
 * values, keyed by ObjectIdentifier tokens from ByteTokens. The static constructor fills two
 * dictionaries: settings maps an identifier to its AlgorithmSettings, and names maps a pooled
 * string to an identifier. Lookups by name pass through names first and then settings. No method
 * here adds or removes entries after the static constructor runs.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Collections;
using System.Web;

internal sealed class AlgorithmRegistry
{
	private static readonly IDictionary names;

	private static readonly IDictionary settings;

	private static readonly AlgorithmSettings settingsA;

	private static readonly AlgorithmSettings settingsB;

	private static readonly AlgorithmSettings settingsC;

	static AlgorithmRegistry()
	{
		names = StreamUtil.CreateDictionary();
		settings = StreamUtil.CreateDictionary();
		settingsA = new AlgorithmSettings(1024, new BigNumber2(StringPool.Lookup(-188231110)), new BigNumber2(StringPool.Lookup(-188230146)), new BigNumber2(StringPool.Lookup(-188230262)));
		settingsB = new AlgorithmSettings(1024, new BigNumber2(StringPool.Lookup(-188229810)), new BigNumber2(StringPool.Lookup(-188230142)), new BigNumber2(StringPool.Lookup(-188229922)));
		settingsC = new AlgorithmSettings(1024, new BigNumber2(StringPool.Lookup(-188339821)), new BigNumber2(StringPool.Lookup(-188339369)), new BigNumber2(StringPool.Lookup(-188339229)));
		settings[ByteTokens.ParameterSetA] = settingsA;
		settings[ByteTokens.ParameterSetB] = settingsB;
		settings[ByteTokens.ParameterSetC] = settingsC;
		// Each name maps to the same identifier object used as a settings key above, which is what
		// lets GetSettingsByName resolve in two steps.
		names[StringPool.Lookup(-188339545)] = ByteTokens.ParameterSetA;
		names[StringPool.Lookup(-188339580)] = ByteTokens.ParameterSetB;
		names[StringPool.Lookup(-188338843)] = ByteTokens.ParameterSetC;
	}

	public static AlgorithmSettings GetSettings(ObjectIdentifier key)
	{
		IDictionary dictionary = settings;
		return (AlgorithmSettings)dictionary[key];
	}

	public static IEnumerable GetRegisteredNames()
	{
		// Exposes only the keys of names, wrapped in EnumerableWrapper2 rather than handing out
		// the key collection directly.
		return new EnumerableWrapper2(names.Keys);
	}

	public static AlgorithmSettings GetSettingsByName(string name)
	{
		ObjectIdentifier key = (ObjectIdentifier)names[name];
		// When the name has no entry and the lookup yields null, the method returns null instead
		// of indexing settings with a null key.
		if (key != null)
		{
			return (AlgorithmSettings)settings[key];
		}
		return null;
	}

	public static ObjectIdentifier GetKeyByName(string name)
	{
		IDictionary dictionary = names;
		return (ObjectIdentifier)dictionary[name];
	}
}
