/*
 * Reads a drawing-properties element into a DrawingState, or returns null when the reader is not
 * on that element's name. Parse sends each child element to a private reader. Each reader loops
 * while aaux with its own element name returns true, compares aavj against known child names, and
 * passes anything unmatched to csnv. Attributes are read first through aaux overloads that take a
 * fallback value. The instance methods fetch the reader through loader.CurrentContext() on each
 * access, and the same loader goes to the external readers such as ChildFactory, cjd,
 * LineFormatReader and ExtensionFactory.
 */
using ZenbeMex;

internal sealed class DocumentPropertyParser : ParserBase2
{
	/// <summary>
	/// Supplies the reader through CurrentContext() and is the argument to every external reader
	/// called from here; the private constructor sets it once.
	/// </summary>
	private readonly DocumentLoader5 loader;

	private DocumentPropertyParser(DocumentLoader5 documentLoader)
	{
		loader = documentLoader;
	}

	internal static DrawingState Parse(DocumentLoader5 documentLoader)
	{
		// The reader is fetched once and kept for the whole loop, while the instance methods below
		// re-fetch it through Reader().
		TokenReader3 reader = documentLoader.CurrentContext();
		// Callers must handle null: it comes back before any state is created when the current
		// name is not the expected container name.
		if (reader.aavj() != StringTable.cgza(1247600017))
		{
			return null;
		}
		DocumentPropertyParser parser = new DocumentPropertyParser(documentLoader);
		DrawingState state = new DrawingState();
		// Children may come in any order; a repeated child calls its setter again with a newly
		// read value.
		while (reader.aaux(StringTable.cgza(1247600017)))
		{
			string name = reader.aavj();
			if (name == StringTable.cgza(1247600001))
			{
				state.SetFillPaths(parser.ReadFillPaths());
			}
			else if (name == StringTable.cgza(1247248530))
			{
				state.SetStrokes(parser.ReadStrokes());
			}
			else if (name == StringTable.cgza(1247600389))
			{
				state.SetFillFormat(parser.ReadFillFormat());
			}
			else if (name == StringTable.cgza(1247137543))
			{
				state.SetLineFormat(parser.ReadLineFormat());
			}
			else if (name == StringTable.cgza(1247603485))
			{
				// The extension child is read by ExtensionFactory straight from the loader, not
				// through this parser's instance methods.
				state.aybg(ExtensionFactory.empw(documentLoader));
			}
			else
			{
				ParserBase2.csnv(reader);
			}
		}
		return state;
	}

	/// <summary>
	/// Each result goes to cxke in document order, so an empty element yields a new, unfilled mvg
	/// rather than null.
	/// </summary>
	private mvg ReadLineFormat()
	{
		mvg lineFormat = new mvg();
		while (Reader().aaux(StringTable.cgza(1247137543)))
		{
			string name = Reader().aavj();
			// All six names get the same treatment; a name added here is also routed to
			// ChildFactory.aojb.
			if (name == StringTable.cgza(1247602697) || name == StringTable.cgza(1247602692) || name == StringTable.cgza(1247602755) || name == StringTable.cgza(1247602770) || name == StringTable.cgza(1247602748) || name == StringTable.cgza(1247602733))
			{
				lineFormat.cxke(ChildFactory.aojb(loader));
			}
			else if (name == StringTable.cgza(1247604724))
			{
				// The two cjd.apzq branches differ only in the last argument: false for this name,
				// true for the next.
				lineFormat.cxke(cjd.apzq(loader, false, false));
			}
			else if (name == StringTable.cgza(1247604708))
			{
				lineFormat.cxke(cjd.apzq(loader, false, true));
			}
			else
			{
				ParserBase2.csnv(Reader());
			}
		}
		return lineFormat;
	}

	/// <summary>
	/// Shaped like ReadLineFormat, with the same two cjd.apzq branches and arguments; the remaining
	/// child name goes to LineFormatReader.Read, and every result is passed to ayns.
	/// </summary>
	private ejf ReadFillFormat()
	{
		ejf fillFormat = new ejf();
		while (Reader().aaux(StringTable.cgza(1247600389)))
		{
			string name = Reader().aavj();
			if (name == StringTable.cgza(1247604692))
			{
				fillFormat.ayns(LineFormatReader.Read(loader));
			}
			else if (name == StringTable.cgza(1247604724))
			{
				fillFormat.ayns(cjd.apzq(loader, false, false));
			}
			else if (name == StringTable.cgza(1247604708))
			{
				fillFormat.ayns(cjd.apzq(loader, false, true));
			}
			else
			{
				ParserBase2.csnv(Reader());
			}
		}
		return fillFormat;
	}

	/// <summary>
	/// Returns an array in document order, empty when no child matches, so callers never get null
	/// from here.
	/// </summary>
	private ued[] ReadStrokes()
	{
		System.Collections.Generic.List<ued> list = new System.Collections.Generic.List<ued>();
		while (Reader().aaux(StringTable.cgza(1247248530)))
		{
			if (Reader().aavj() == StringTable.cgza(1247248525))
			{
				list.Add(ReadStroke());
			}
			else
			{
				ParserBase2.csnv(Reader());
			}
		}
		return list.ToArray();
	}

	/// <summary>
	/// Reads attributes only, each through aaux with a fallback, so a missing attribute yields
	/// string.Empty, 0 or a table default instead of failing. ekjs is called four times and ekju
	/// twice, each with a different attribute, so dropping a call loses that attribute.
	/// </summary>
	private ued ReadStroke()
	{
		ued stroke = new ued();
		stroke.ekjs(EnumTables.ParseIdentifier(Reader().aaux(StringTable.cgza(1247599997), string.Empty)));
		stroke.ekjs(EnumTables.ParseModeKind(Reader().aaux(StringTable.cgza(1247136171), StringTable.cgza(1247158895))));
		stroke.ekjw(EnumTables.ParseIdentifier(Reader().aaux(StringTable.cgza(1247599983), string.Empty)));
		stroke.ekju(EnumTables.ParseIdentifier(Reader().aaux(StringTable.cgza(1247599963), string.Empty)));
		stroke.ekju(Reader().aaux(StringTable.cgza(1247599958), 0));
		stroke.ekjs(Reader().aaux(StringTable.cgza(1247599937), 0));
		stroke.ekjy(EnumTables.ParseIdentifier(Reader().aaux(StringTable.cgza(1247599923), StringTable.cgza(1247081335))));
		stroke.ekjz(EnumTables.ParseIdentifier(Reader().aaux(StringTable.cgza(1247599906), StringTable.cgza(1247081335))));
		stroke.ekjs(Reader().aaux(StringTable.cgza(1247599889), string.Empty));
		return stroke;
	}

	/// <summary>
	/// Plain items and reference-mark items both come back as ChildItem, in one array in the order
	/// they appear.
	/// </summary>
	private ChildItem[] ReadFillPaths()
	{
		System.Collections.Generic.List<ChildItem> list = new System.Collections.Generic.List<ChildItem>();
		while (Reader().aaux(StringTable.cgza(1247600001)))
		{
			string name = Reader().aavj();
			if (name == StringTable.cgza(1247037521))
			{
				list.Add(ReadItem());
			}
			else if (name == StringTable.cgza(1247601021))
			{
				list.Add(ReadReferenceMarkItem());
			}
			else
			{
				ParserBase2.csnv(Reader());
			}
		}
		return list.ToArray();
	}

	/// <summary>
	/// Attributes go into afwl(). Annotation children then fill afwk() and the item itself, and
	/// reference children fill a nested ChildItem.
	/// </summary>
	private ChildItem ReadReferenceMarkItem()
	{
		ChildItem item = new ChildItem();
		while (Reader().aaux(false))
		{
			// When dwlf(aavi()) holds, the key joins aavi() and aavj() through the table's format
			// string; otherwise aavj() alone is the key. The value is always aavm().
			string key = (StringHelper.dwlf(Reader().aavi()) ? string.Format(StringTable.cgza(1247188995), Reader().aavi(), Reader().aavj()) : Reader().aavj());
			item.afwl().Add(key, Reader().aavm());
		}
		// aava() runs once after the attribute pass and before the child loop, the same order
		// ReadAnnotationItem uses.
		Reader().aava();
		while (Reader().aaux(StringTable.cgza(1247601021)))
		{
			string name = Reader().aavj();
			if (name == StringTable.cgza(1247600998))
			{
				ReadAnnotationItem(item);
			}
			else if (name == StringTable.cgza(1247600977))
			{
				ReadReferenceChild(item);
			}
			else
			{
				ParserBase2.csnv(Reader());
			}
		}
		return item;
	}

	private void ReadReferenceChild(ChildItem item)
	{
		// A nested item is attached before the loop, even when no matching child follows. Each
		// matching child is then read into the item returned by afwj().
		item.afwd(new ChildItem());
		while (Reader().aaux(StringTable.cgza(1247600977)))
		{
			if (Reader().aavj() == StringTable.cgza(1247037521))
			{
				ReadItemContent(item.afwj());
			}
			else
			{
				ParserBase2.csnv(Reader());
			}
		}
	}

	/// <summary>
	/// Uses the same attribute pass as ReadReferenceMarkItem but stores into afwk(). Matching
	/// children are read into the passed item itself, not a new one, so their attributes and
	/// content land on the reference-mark item.
	/// </summary>
	private void ReadAnnotationItem(ChildItem item)
	{
		while (Reader().aaux(false))
		{
			string key = (StringHelper.dwlf(Reader().aavi()) ? string.Format(StringTable.cgza(1247188995), Reader().aavi(), Reader().aavj()) : Reader().aavj());
			item.afwk().Add(key, Reader().aavm());
		}
		Reader().aava();
		while (Reader().aaux(StringTable.cgza(1247600998)))
		{
			if (Reader().aavj() == StringTable.cgza(1247037521))
			{
				ReadItemContent(item);
			}
			else
			{
				ParserBase2.csnv(Reader());
			}
		}
	}

	private ChildItem ReadItem()
	{
		ChildItem item = new ChildItem();
		ReadItemContent(item);
		return item;
	}

	private void ReadItemContent(ChildItem item)
	{
		// Missing attributes fall back to string.Empty or a table default, so every item gets all
		// three setter calls.
		item.afwd(EnumTables.ParseIdentifier(Reader().aaux(StringTable.cgza(1247599997), string.Empty)));
		item.afwd(EnumTables.ParseStyleKind(Reader().aaux(StringTable.cgza(1247136171), StringTable.cgza(1247158828))));
		item.afwf(EnumTables.ParseIdentifier(Reader().aaux(StringTable.cgza(1247599884), StringTable.cgza(1247081335))));
		while (Reader().aaux(StringTable.cgza(1247037521)))
		{
			string name = Reader().aavj();
			if (name == StringTable.cgza(1247603440))
			{
				// afwd is called before cvol, which works on afwh() cast to IDocumentStyles.
				item.afwd(new hdk(loader.abfp()));
				NodeAppender.cvol(loader, (IDocumentStyles)item.afwh());
			}
			else if (name == StringTable.cgza(1247024145))
			{
				// The container is attached first, then ReadChildList receives afwg() and the same
				// element name this branch matched.
				item.afwd(new ContainerNode2());
				DocumentReader2.ReadChildList(loader, item.afwg(), StringTable.cgza(1247024145));
			}
			else if (name == StringTable.cgza(1247599864))
			{
				item.afwd(ReadProperties());
			}
			else if (name == StringTable.cgza(1247603485))
			{
				item.aybg(ExtensionFactory.empw(loader));
			}
			else
			{
				ParserBase2.csnv(Reader());
			}
		}
	}

	/// <summary>
	/// Runs two passes: aavb() drives an attribute pass that maps each known name to a cnz key,
	/// then aaux drives a child-element pass whose results go to ewfm. Values are read with aavm,
	/// aavn or aavr depending on the key. Eight keys go through ParseAngleValue and one through
	/// EnumTables.ParseIdentifier. Unknown attributes go to csnx, unlike unknown elements, which go
	/// to csnv.
	/// </summary>
	private wtr ReadProperties()
	{
		wtr properties = new wtr();
		string name;
		while (Reader().aavb())
		{
			name = Reader().aavj();
			if (name == StringTable.cgza(1247599860))
			{
				properties.ewfo().abvg(cnz.bvok, EnumTables.ParseIdentifier(Reader().aavm()));
			}
			else if (name == StringTable.cgza(1247599816))
			{
				properties.ewfo().abvg(cnz.bvol, Reader().aavm());
			}
			else if (name == StringTable.cgza(1247599764))
			{
				properties.ewfo().abvg(cnz.bvom, Reader().aavm());
			}
			else if (name == StringTable.cgza(1247599737))
			{
				properties.ewfo().abvg(cnz.bvon, Reader().aavn());
			}
			else if (name == StringTable.cgza(1247599726))
			{
				properties.ewfo().abvg(cnz.bvoo, Reader().aavn());
			}
			else if (name == StringTable.cgza(1247599801))
			{
				properties.ewfo().abvg(cnz.bvop, Reader().aavm());
			}
			else if (name == StringTable.cgza(1247599642))
			{
				properties.ewfo().abvg(cnz.bvoq, Reader().aavm());
			}
			else if (name == StringTable.cgza(1247599786))
			{
				properties.ewfo().abvg(cnz.bvor, Reader().aavm());
			}
			else if (name == StringTable.cgza(1247599636))
			{
				properties.ewfo().abvg(cnz.bvos, Reader().aavm());
			}
			else if (name == StringTable.cgza(1247599771))
			{
				properties.ewfo().abvg(cnz.bvot, Reader().aavm());
			}
			else if (name == StringTable.cgza(1247599622))
			{
				properties.ewfo().abvg(cnz.bvou, Reader().aavm());
			}
			else if (name == StringTable.cgza(1247597518))
			{
				properties.ewfo().abvg(cnz.bvov, Reader().aavr());
			}
			else if (name == StringTable.cgza(1247597490))
			{
				properties.ewfo().abvg(cnz.bvow, Reader().aavm());
			}
			else if (name == StringTable.cgza(1247597485))
			{
				properties.ewfo().abvg(cnz.bvox, Reader().aavr());
			}
			else if (name == StringTable.cgza(1247597552))
			{
				properties.ewfo().abvg(cnz.bvoy, Reader().aavn());
			}
			else if (name == StringTable.cgza(1247599699))
			{
				properties.ewfo().abvg(cnz.bvoz, Reader().aavr());
			}
			else if (name == StringTable.cgza(1247599834))
			{
				properties.ewfo().abvg(cnz.bvpa, Reader().aavr());
			}
			else if (name == StringTable.cgza(1247597538))
			{
				properties.ewfo().abvg(cnz.bvpb, Reader().aavn());
			}
			else if (name == StringTable.cgza(1247597532))
			{
				properties.ewfo().abvg(cnz.bvpc, Reader().aavn());
			}
			else if (name == StringTable.cgza(1247597461))
			{
				properties.ewfo().abvg(cnz.bvpd, ParseAngleValue(Reader().aavm()));
			}
			else if (name == StringTable.cgza(1247597444))
			{
				properties.ewfo().abvg(cnz.bvpe, ParseAngleValue(Reader().aavm()));
			}
			else if (name == StringTable.cgza(1247597465))
			{
				properties.ewfo().abvg(cnz.bvpf, Reader().aavr());
			}
			else if (name == StringTable.cgza(1247599680))
			{
				properties.ewfo().abvg(cnz.bvpg, ParseAngleValue(Reader().aavm()));
			}
			else if (name == StringTable.cgza(1247599669))
			{
				properties.ewfo().abvg(cnz.bvph, ParseAngleValue(Reader().aavm()));
			}
			else if (name == StringTable.cgza(1247597419))
			{
				properties.ewfo().abvg(cnz.bvpi, ParseAngleValue(Reader().aavm()));
			}
			else if (name == StringTable.cgza(1247597392))
			{
				properties.ewfo().abvg(cnz.bvpj, ParseAngleValue(Reader().aavm()));
			}
			else if (name == StringTable.cgza(1247597373))
			{
				properties.ewfo().abvg(cnz.bvpk, ParseAngleValue(Reader().aavm()));
			}
			else if (name == StringTable.cgza(1247597351))
			{
				properties.ewfo().abvg(cnz.bvpl, ParseAngleValue(Reader().aavm()));
			}
			else
			{
				ParserBase2.csnx(Reader());
			}
		}
		// Child elements are handled only after all attributes. Both known children hand the
		// current reader to their parser, and cfmn also gets the loader's dawv() value that
		// ParseAngleValue uses.
		while (Reader().aaux(StringTable.cgza(1247599864)))
		{
			name = Reader().aavj();
			if (name == StringTable.cgza(1247597321))
			{
				properties.ewfm(syz.ecpi(Reader()));
			}
			else if (name == StringTable.cgza(1247103895))
			{
				properties.ewfm(ValueParser3.cfmn(Reader(), loader.dawv()));
			}
			else
			{
				ParserBase2.csnv(Reader());
			}
		}
		return properties;
	}

	/// <summary>
	/// Works in three steps: bjrd parses the text with the loader's dawv() value, bjrf converts
	/// that result, and MathUtil.adym turns it into the int stored under the cnz key.
	/// </summary>
	private int ParseAngleValue(string value)
	{
		return MathUtil.adym(AngleConverter.bjrf(AngleConverter.bjrd(value, loader.dawv())));
	}

	/// <summary>
	/// Fetched from the loader on every call, never cached, so each read uses whatever context the
	/// loader reports at that moment.
	/// </summary>
	private TokenReader3 Reader()
	{
		return loader.CurrentContext();
	}
}
