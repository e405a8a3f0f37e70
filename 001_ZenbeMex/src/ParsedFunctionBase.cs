/*
 * Base for parsed function objects that keep their parse context, style set, index and colour
 * spec. Create reads an entry from the configuration data and parses it into a Curve with a stream
 * tokenizer. It then installs a new SpanTableBuilder on the style set and returns an fkf built
 * from these pieces. Subclasses supply Prepare and Complete.
 */
using System;
using System.IO;

internal abstract class ParsedFunctionBase : IDocumentProxy
{
	/// <summary>
	/// Two rows of four strings, and the first row ends with null. Create passes the table through
	/// ConfigSource.beir, and GetTable exposes it.
	/// </summary>
	private static readonly string[][] formatTable;

	protected internal ParseContext context;

	protected internal MathStyleSet styles;

	protected internal int index;

	internal ColorSpec colorSpec;

	internal OwnerRef owner;

	public abstract void Prepare();

	public abstract void Complete();

	static ParsedFunctionBase()
	{
		ParsedFunctionBase.formatTable = new string[][] { new string[] { StringTable.cgza(1247539358), StringTable.cgza(1247533782), StringTable.cgza(1247533603), null }, new string[] { StringTable.cgza(1247534929), StringTable.cgza(1247534915), StringTable.cgza(1247534857), StringTable.cgza(1247532004) } };
	}

	public ParsedFunctionBase(ParseContext entry, int key, ColorSpec document, MathStyleSet write) : base(entry)
	{
		this.context = entry;
		this.styles = write;
		this.index = key;
		this.colorSpec = document;
	}

	public virtual void SetOwner(OwnerRef value)
	{
		this.owner = value;
	}

	public virtual int GetIndex()
	{
		return this.index;
	}

	public static string[][] GetTable()
	{
		return ParsedFunctionBase.formatTable;
	}

	public static ParsedFunctionBase Create(ParseContext argbody, ConfigSource data, float version, ColorSpec fkfdocument, MathStyleSet argoftw)
	{
		// Called only for its effect on data; the returned value is not used.
		data.bein('A', ConfigSource.beir(ParsedFunctionBase.formatTable));
		Curve fkklstbdescriptor = ParsedFunctionBase.ParseCurve(data.bein(StringTable.cgza(1247534929)), version);
		int key = argoftw.ctaf;
		int creator = argoftw.ctag;
		int index = fkklstbdescriptor.eykc();
		// Replaces the ctae of the shared style set. The builder is made from the set's own ctaf
		// and ctag and the curve's eykc().
		argoftw.ctae = new SpanTableBuilder(key, creator, index, argoftw.AccentBuilder, 2, data);
		return new fkf(argbody, fkklstbdescriptor, fkfdocument, argoftw, data);
	}

	/// <summary>
	/// Accepts a run of numbers, each optionally followed by '+' and a second number. A pair
	/// value+n calls eykb(value, n), and a bare value calls eykb(value, 0). Example: "2 3+4" adds
	/// (2,0) then (3,4). A token of type -3 must be the last token. Any other character, a leading
	/// or doubled '+', or a trailing '+' throws ArgumentException. Tokenizer IO failures become
	/// InvalidOperationException.
	/// </summary>
	private static Curve ParseCurve(string str, float version)
	{
		Curve curve = new Curve(version);
		ByteConverter.ajs streamTokenizer = new ByteConverter.ajs(new StringReader(str));
		streamTokenizer.yhf(false);
		try
		{
			streamTokenizer.yhg();
		}
		catch (IOException eOFException)
		{
			throw new InvalidOperationException(StringTable.cgza(1247531980), eOFException);
		}
		bool hasValue = false;
		bool hasPlus = false;
		float value = 0f;
		while (streamTokenizer.adcx != -1)
		{
			int tokenType = streamTokenizer.adcx;
			// After a -3 token the next token must be the end. A value that is still held is added
			// with 0 after the loop.
			if (tokenType == -3)
			{
				try
				{
					streamTokenizer.yhg();
				}
				catch (IOException eOFException1)
				{
					throw new InvalidOperationException(StringTable.cgza(1247531980), eOFException1);
				}
				if (streamTokenizer.adcx != -1)
				{
					throw new ArgumentException(StringTable.cgza(1247531803));
				}
			}
			else if (tokenType == -2)
			{
				// A number after '+' completes the pair: the held value, with this number as the
				// second argument.
				if (hasPlus)
				{
					try
					{
						curve.eykb(value, (int)streamTokenizer.adcv);
					}
					catch (ArgumentException argumentException1)
					{
						throw new ArgumentException(string.Concat(StringTable.cgza(1247531919), argumentException1.Message));
					}
					hasValue = false;
					hasPlus = false;
				}
				else
				{
					// A new plain number first adds the held one with 0 and then replaces it.
					if (hasValue)
					{
						try
						{
							curve.eykb(value, 0);
						}
						catch (ArgumentException argumentException2)
						{
							throw new ArgumentException(string.Concat(StringTable.cgza(1247531919), argumentException2.Message));
						}
					}
					value = (float)streamTokenizer.adcv;
					hasValue = true;
				}
			}
			else if (tokenType != 43)
			{
				// Any token other than the end, -3, a number or '+' is rejected.
				throw new ArgumentException(StringTable.cgza(1247531750));
			}
			else if (!hasValue || hasPlus)
			{
				// '+' is valid only right after a held number that has no '+' yet.
				throw new ArgumentException(StringTable.cgza(1247531885));
			}
			else
			{
				hasPlus = true;
			}
			try
			{
				streamTokenizer.yhg();
			}
			catch (IOException eOFException2)
			{
				throw new InvalidOperationException(StringTable.cgza(1247531980), eOFException2);
			}
		}
		// A '+' with no number after it is an error.
		if (hasPlus)
		{
			throw new ArgumentException(StringTable.cgza(1247531750));
		}
		if (hasValue)
		{
			try
			{
				curve.eykb(value, 0);
			}
			catch (ArgumentException argumentException)
			{
				throw new ArgumentException(string.Concat(StringTable.cgza(1247531919), argumentException.Message));
			}
		}
		return curve;
	}
}
