/*
 * Holds a fixed table of three four-string preset rows and builds a concrete preset from
 * configuration. CreateFromConfig first checks the config keys against the first string of each
 * row. It then takes one value, which must split into exactly two tokens, and parses each token as
 * an integer that must be 0 or 1. Any nonzero switch is logged, and both are handed to the xew
 * constructor.
 */
using System;
using System.Runtime.CompilerServices;

internal abstract class PresetBase : IDocumentProxy, fmu, ICountedRange, IIndexCollection, IElementSource, IProxyTarget
{
	private static readonly string[][] presets = new string[][]
	{
		new string[]
		{
			StringTable.cgza(1247542759),
			StringTable.cgza(1247522786),
			StringTable.cgza(1247522747),
			StringTable.cgza(1246925883)
		},
		new string[]
		{
			StringTable.cgza(1247522558),
			StringTable.cgza(1247522548),
			StringTable.cgza(1247522535),
			StringTable.cgza(1247761438)
		},
		new string[]
		{
			StringTable.cgza(1247522406),
			StringTable.cgza(1247522385),
			StringTable.cgza(1247522381),
			StringTable.cgza(1247425324)
		}
	};

	[SpecialName]
	public abstract int ElementLimit();

	[SpecialName]
	public abstract int ElementCount();

	public static string[][] GetPresets()
	{
		// Returns the shared array itself, so a caller's change to any row is seen by every later
		// use, including CreateFromConfig.
		return presets;
	}

	public abstract bool CanTranslate(int p0, int p1);

	public abstract IntOptionBase cuql(int p0, IntOptionBase p1);

	public abstract int cuqk(int p0);

	public abstract ogq[] bjve(int p0, int p1);

	public abstract ogq[] bjvf(int p0, int p1);

	public abstract ProxyRecord GetElement(int p0, int p1);

	public abstract int bjvg(int p0, int p1);

	public abstract IntOptionBase cuqk(int p0, IntOptionBase p1);

	public abstract int abjg(int p0);

	public abstract int cuqk(int p0, int p1);

	public abstract int bjvh(int p0, int p1);

	public static PresetBase CreateFromConfig(ITabCollection tabs, ConfigSource config, MathStyleSet styles)
	{
		config.CheckKeysWithPrefix('W', ConfigSource.FirstElements(presets));
		// The result is discarded, so the call is made only for its effect.
		_ = styles.AccentBuilder.eiko();
		string text = string.Empty;
		// This lookup uses the same key as the first string of the third preset row, and a null
		// result stops the method before tokenizing.
		if (config.GetValue(StringTable.cgza(1247522406)) == null)
		{
			throw new InvalidOperationException(StringTable.cgza(1247522177));
		}
		ByteConverter.Tokenizer tokenizer = new ByteConverter.Tokenizer(config.GetValue(StringTable.cgza(1247522406)));
		// Exactly two tokens are accepted, so one or three tokens throw.
		if (tokenizer.addm() != 2)
		{
			throw new ArgumentException(StringTable.cgza(1247522094));
		}
		int firstFlag = 0;
		text = tokenizer.addk();
		try
		{
			// Only FormatException is wrapped, with the bad token appended. An OverflowException
			// from a huge number escapes unwrapped.
			firstFlag = int.Parse(text);
		}
		catch (FormatException innerException)
		{
			throw new ArgumentException(StringTable.cgza(1247522010) + text, innerException);
		}
		// Values outside 0..1 are rejected, so 2 or -1 throw here.
		if (firstFlag < 0 || firstFlag > 1)
		{
			throw new ArgumentException(StringTable.cgza(1247521965));
		}
		int secondFlag = 0;
		text = tokenizer.addk();
		try
		{
			secondFlag = int.Parse(text);
		}
		catch (FormatException innerException2)
		{
			throw new ArgumentException(StringTable.cgza(1247521911) + text, innerException2);
		}
		if (secondFlag < 0 || secondFlag > 1)
		{
			throw new ArgumentException(StringTable.cgza(1247521849));
		}
		// Switches of (0,0) pass silently, while (1,0), (0,1) or (1,1) log at level 2 and still
		// build the preset.
		if (firstFlag != 0 || secondFlag != 0)
		{
			Logger2.GetProvider().boiw(2, StringTable.cgza(1247521805));
		}
		return new xew(tabs, styles, firstFlag, secondFlag);
	}

	protected internal PresetBase(IIndexCollection collection)
		: base(collection)
	{
	}
}
