/*
 * Parses color source elements and their child transform elements from a token reader. ReadNode
 * scans the children of the current element and hands six recognised names to ParseNode, which
 * builds a per-call instance. ParseCurrent then dispatches to one reader per kind. Each kind
 * reader takes its value and attributes, then calls ReadTransforms to collect child transforms and
 * attach them with cajk. Numeric amounts go through AngleConverter.bjrd with the shared load
 * context. Unrecognised elements are passed to csnv.
 */
using System.Collections.Generic;

internal sealed class ShapeNodeReader : ParserBase2
{
	/// <summary>
	/// Reader and context are shared by every read method of one instance. ParseNode and
	/// ReadChildren each create a fresh instance.
	/// </summary>
	private readonly TokenReader3 reader;

	private readonly LoadContext context;

	private ShapeNodeReader(TokenReader3 reader, LoadContext context)
	{
		this.reader = reader;
		this.context = context;
	}

	/// <summary>
	/// The loop runs while reader.aaux returns true for the enclosing element's name. Only the last
	/// non-null result is kept, so with two recognised children the second wins.
	/// </summary>
	public static ColorSource ReadNode(TokenReader3 reader, LoadContext context)
	{
		string nodeName = reader.aavj();
		ColorSource result = null;
		while (reader.aaux(nodeName))
		{
			string localName;
			if ((localName = reader.aavj()) != null && (localName == StringTable.cgza(1247600627) || localName == StringTable.cgza(1247600622) || localName == StringTable.cgza(1247600600) || localName == StringTable.cgza(1247600584) || localName == StringTable.cgza(1247600569) || localName == StringTable.cgza(1247600555)))
			{
				ColorSource source = ShapeNodeReader.ParseNode(reader, context);
				if (source != null)
				{
					result = source;
				}
			}
			else
			{
				ParserBase2.csnv(reader);
			}
		}
		return result;
	}

	public static ColorSource ParseNode(TokenReader3 reader, LoadContext context)
	{
		ShapeNodeReader builder = new ShapeNodeReader(reader, context);
		return builder.ParseCurrent();
	}

	/// <summary>
	/// The first name selects ReadRotationEffect. A null or unmatched name is handed to csnv and
	/// yields null.
	/// </summary>
	private ColorSource ParseCurrent()
	{
		string localName;
		if ((localName = reader.aavj()) != null)
		{
			if (!(localName == StringTable.cgza(1247600627)))
			{
				if (localName == StringTable.cgza(1247600622))
				{
					return this.ReadNamedColor();
				}
				if (localName == StringTable.cgza(1247600600))
				{
					return this.ReadThemeColor();
				}
				if (localName == StringTable.cgza(1247600584))
				{
					return this.ReadFillFormat();
				}
				if (localName == StringTable.cgza(1247600569))
				{
					return this.ReadHexColor();
				}
				if (localName == StringTable.cgza(1247600555))
				{
					return this.ReadTextCriterion();
				}
			}
			else
			{
				return this.ReadRotationEffect();
			}
		}
		ParserBase2.csnv(reader);
		return null;
	}

	/// <summary>
	/// Label comes from the element value and Value from an attribute, both defaulting to empty.
	/// Child transforms are read last.
	/// </summary>
	private ColorSource ReadTextCriterion()
	{
		TextCriterion criterion = new TextCriterion();
		criterion.Label = reader.dame(string.Empty);
		criterion.Value = reader.aaux(StringTable.cgza(1247600550), string.Empty);
		criterion.cajk(this.ReadTransforms());
		return criterion;
	}

	internal static List<IPathHolder> ReadChildren(TokenReader3 reader, LoadContext context)
	{
		ShapeNodeReader builder = new ShapeNodeReader(reader, context);
		return builder.ReadTransforms();
	}

	/// <summary>
	/// Names are sorted by length first, then by one character before the full comparison. Three,
	/// four, six and eight letter names test index 0, five letter names index 1 and seven letter
	/// names index 4. For example, a seven-letter name with 'M' there is only compared to one
	/// string. A handled child uses continue to skip csnv. A failed match breaks out of both
	/// switches and reaches csnv. Entries keep document order.
	/// </summary>
	private List<IPathHolder> ReadTransforms()
	{
		List<IPathHolder> list = new List<IPathHolder>();
		string name;
		string nodeName = reader.aavj();
		while (reader.aaux(nodeName))
		{
			if ((name = reader.aavj()) != null)
			{
				switch (name.Length)
				{
					case 3:
						switch (name[0])
						{
							case 'h':
								if (name == StringTable.cgza(1247600510))
								{
									this.AddAngleOffset(list);
									continue;
								}
								break;
							case 'i':
								if (name == StringTable.cgza(1247600500))
								{
									// This entry and the other types added without ReadAmount read
									// no value from the element.
									list.Add(new lnj());
									continue;
								}
								break;
							case 'l':
								if (name == StringTable.cgza(1247260186))
								{
									list.Add(this.ReadAmount(new sum()));
									continue;
								}
								break;
							case 'r':
								if (name == StringTable.cgza(1247026779))
								{
									list.Add(this.ReadAmount(new PrecisionFunction()));
									continue;
								}
								break;
							case 's':
								if (name == StringTable.cgza(1247260132))
								{
									list.Add(this.ReadAmount(new euo()));
									continue;
								}
								break;
						}
						break;
					case 4:
						switch (name[0])
						{
							case 'b':
								if (name == StringTable.cgza(1247027224))
								{
									list.Add(this.ReadAmount(new dxd()));
									continue;
								}
								break;
							case 'c':
								if (name == StringTable.cgza(1247600513))
								{
									list.Add(new byi());
									continue;
								}
								break;
							case 'g':
								if (name == StringTable.cgza(1247028264))
								{
									list.Add(new GrayscaleFilter2());
									continue;
								}
								break;
							case 't':
								if (name == StringTable.cgza(1247260084))
								{
									list.Add(this.ReadAmount(new PercentTint()));
									continue;
								}
								break;
						}
						break;
					case 5:
						switch (name[1])
						{
							case 'a':
								if (name == StringTable.cgza(1246899124))
								{
									list.Add(new ColorQuantizer());
									continue;
								}
								break;
							case 'h':
								if (name == StringTable.cgza(1247260088))
								{
									list.Add(this.ReadAmount(new PercentShade()));
									continue;
								}
								break;
							case 'l':
								if (name == StringTable.cgza(1247260469))
								{
									list.Add(this.ReadAmount(new ShadowColorScheme()));
									continue;
								}
								break;
							case 'r':
								if (name == StringTable.cgza(1247028261))
								{
									list.Add(this.ReadAmount(new ValueScaler()));
									continue;
								}
								break;
						}
						break;
					case 6:
						switch (name[0])
						{
							case 'h':
								if (name == StringTable.cgza(1247260249))
								{
									list.Add(this.ReadAmount(new ScaledShape()));
									continue;
								}
								if (name == StringTable.cgza(1247600482))
								{
									this.AddRotation(list);
									continue;
								}
								break;
							case 'l':
								if (name == StringTable.cgza(1247260176))
								{
									list.Add(this.ReadAmount(new ScaleTransform()));
									continue;
								}
								if (name == StringTable.cgza(1247260163))
								{
									list.Add(this.ReadAmount(new bgc()));
									continue;
								}
								break;
							case 'r':
								if (name == StringTable.cgza(1247260158))
								{
									list.Add(this.ReadAmount(new ifg()));
									continue;
								}
								if (name == StringTable.cgza(1247260137))
								{
									list.Add(this.ReadAmount(new lsp()));
									continue;
								}
								break;
							case 's':
								if (name == StringTable.cgza(1247260114))
								{
									list.Add(this.ReadAmount(new tar()));
									continue;
								}
								if (name == StringTable.cgza(1247260109))
								{
									list.Add(this.ReadAmount(new woc()));
									continue;
								}
								break;
						}
						break;
					case 7:
						switch (name[4])
						{
							case 'M':
								if (name == StringTable.cgza(1247260419))
								{
									list.Add(this.ReadAmount(new ScaleConverter()));
									continue;
								}
								break;
							case 'O':
								if (name == StringTable.cgza(1247260413))
								{
									list.Add(this.ReadAmount(new OffsetOperation()));
									continue;
								}
								break;
						}
						break;
					case 8:
						switch (name[0])
						{
							case 'a':
								if (name == StringTable.cgza(1247260449))
								{
									list.Add(this.ReadAmount(new ogu()));
									continue;
								}
								if (name == StringTable.cgza(1247260434))
								{
									list.Add(this.ReadAmount(new hjc()));
									continue;
								}
								break;
							case 'g':
								if (name == StringTable.cgza(1247260311))
								{
									list.Add(this.ReadAmount(new ttd()));
									continue;
								}
								if (name == StringTable.cgza(1247260288))
								{
									list.Add(this.ReadAmount(new DefaultStyleNode()));
									continue;
								}
								break;
							case 'i':
								if (name == StringTable.cgza(1247600528))
								{
									list.Add(new eot());
									continue;
								}
								break;
						}
						break;
				}
			}
			ParserBase2.csnv(reader);
		}
		return list;
	}

	/// <summary>
	/// The element's text defaults to empty and is converted by bjrd using the load context. The
	/// same instance is returned so calls can be nested in list.Add.
	/// </summary>
	private ScalarBase ReadAmount(ScalarBase scalar)
	{
		scalar.SetAmount(AngleConverter.bjrd(reader.dame(string.Empty), context));
		return scalar;
	}

	/// <summary>
	/// The angle is read as a double and defaults to 0.0 when the value is missing.
	/// </summary>
	private void AddRotation(IList<IPathHolder> list)
	{
		RotationTransform rotation = new RotationTransform();
		rotation.SetAngle(new AngleValue(reader.dame(0.0)));
		list.Add(rotation);
	}

	private void AddAngleOffset(IList<IPathHolder> list)
	{
		bal offset = new bal();
		offset.ahck(new AngleValue(reader.dame(0.0)));
		list.Add(offset);
	}

	private ColorSource ReadHexColor()
	{
		HexColorBrush brush = new HexColorBrush();
		brush.SetHexString(reader.dame(string.Empty));
		// Unlike the other optional attributes here, the alternate text defaults to null rather
		// than empty.
		brush.SetAlternateText(reader.aaux(StringTable.cgza(1247600477), null));
		brush.cajk(this.ReadTransforms());
		return brush;
	}

	/// <summary>
	/// Three attributes each default to empty before conversion by bjrd. Child transforms are
	/// attached afterwards.
	/// </summary>
	private ColorSource ReadFillFormat()
	{
		FillFormat fill = new FillFormat();
		fill.efij(AngleConverter.bjrd(reader.aaux(StringTable.cgza(1247024161), string.Empty), context));
		fill.efik(AngleConverter.bjrd(reader.aaux(StringTable.cgza(1247080718), string.Empty), context));
		fill.efil(AngleConverter.bjrd(reader.aaux(StringTable.cgza(1247037710), string.Empty), context));
		fill.cajk(this.ReadTransforms());
		return fill;
	}

	/// <summary>
	/// One specific value gives a DelegatingNode instead of a ThemeColorReference. Every other
	/// value goes through ParseThemeColor. Both results get the child transforms.
	/// </summary>
	private ColorSource ReadThemeColor()
	{
		string s = reader.dame(string.Empty);
		if (s == StringTable.cgza(1247257453))
		{
			DelegatingNode node = new DelegatingNode();
			node.cajk(this.ReadTransforms());
			return node;
		}
		ThemeColorReference reference = new ThemeColorReference();
		reference.Color = ThemeColorNames.ParseThemeColor(s);
		reference.cajk(this.ReadTransforms());
		return reference;
	}

	private ColorSource ReadNamedColor()
	{
		api named = new api();
		named.aemt(reader.dame(string.Empty));
		named.cajk(this.ReadTransforms());
		return named;
	}

	/// <summary>
	/// The rotation attribute is read as an integer defaulting to 0, then widened to double. These
	/// attribute names are the same table entries used for three-letter transform names in
	/// ReadTransforms. The entry used at 543 feeds SetSecondRatio, and the one used at 557 feeds
	/// SetFirstRatio.
	/// </summary>
	private ColorSource ReadRotationEffect()
	{
		RotationEffect effect = new RotationEffect();
		effect.SetRotation(new AngleValue((double)reader.aaux(StringTable.cgza(1247600510), 0)));
		effect.SetSecondRatio(AngleConverter.bjrd(reader.aaux(StringTable.cgza(1247260186), string.Empty), context));
		effect.SetFirstRatio(AngleConverter.bjrd(reader.aaux(StringTable.cgza(1247260132), string.Empty), context));
		effect.cajk(this.ReadTransforms());
		return effect;
	}
}
