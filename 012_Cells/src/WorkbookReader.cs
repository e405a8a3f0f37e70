/*
 * Walks a token reader over one workbook part and hands child elements to section readers by name.
 * Elements whose name is not recognised are skipped with ajhx. ReadElement captures an id
 * attribute and routes children to the transform, chart, row-cell and two linked-entry readers.
 * The transform path creates a ChartData for each chart-data element, registers it with the sheet,
 * reads its attributes, fills and images, and resolves image ids through the parser's bdie helper.
 * Sections are skipped when the parser's bdid flags lack Links, Charts or Pictures. Linked
 * FileEntry objects found along the way are collected into lists on the shared environment.
 */
using System.Collections;
using System.Drawing.Imaging;

internal sealed class WorkbookReader
{
	internal WorkbookReader(ParserContext2 ooeParser, ConversionContext parserEnv)
	{
		this.parser = ooeParser;
		this.environment = parserEnv;
		this.sheet = parserEnv.ajqb;
	}

	internal void ReadBody(TokenReader reader, SheetParser fileNameSettingObject)
	{
		// When ajig is true, the element is skipped with ajhx without its children being entered.
		if (reader.ajig())
		{
			reader.ajhx();
			return;
		}
		// ajhq steps into the element's content, and ReadToElement then advances to each child
		// element in turn.
		reader.ajhq();
		while (NodeLookup.ReadToElement(reader))
		{
			if (reader.ajii() == StringPool.Lookup(-188009716))
			{
				this.ReadElement(reader, fileNameSettingObject);
			}
			else
			{
				reader.ajhx();
			}
		}
	}

	private void ReadLinkedEntries(TokenReader reader, string parentName, SheetParser fileNameSettingObject)
	{
		// Linked entries are read only when the parser's flags include Links.
		if ((this.parser.bdid & RecordFlags.Links) == 0)
		{
			reader.ajhx();
			return;
		}
		// Without an ajqc table there is nothing to look entries up in, so the element is skipped.
		if (reader.ajig() || this.environment.ajqc == null)
		{
			reader.ajhx();
			return;
		}
		reader.ajhq();
		while (NodeLookup.ReadToElement(reader))
		{
			if (reader.ajii() == StringPool.Lookup(-187998487))
			{
				// The entry is looked up by the value of an attribute. An id missing from the
				// table gives null and is ignored.
				FileEntry mm = (FileEntry)this.environment.ajqc[reader.ajho(StringPool.Lookup(-187707662), null)];
				if (mm != null)
				{
					mm.Label = parentName;
					// The list is created on the first match, so it stays null when nothing
					// matched.
					if (this.environment.ajqj == null)
					{
						this.environment.ajqj = new ArrayList();
					}
					this.environment.ajqj.Add(mm);
				}
			}
			// After its attribute has been read, each child is passed to ajhx so the loop moves on
			// to the next sibling.
			reader.ajhx();
		}
	}

	private void ReadCharts(TokenReader reader, SheetParser fileNameSettingObject, bool ar)
	{
		if ((this.parser.bdid & RecordFlags.Charts) == 0)
		{
			reader.ajhx();
			return;
		}
		reader.ajhq();
		// The manual loop advances with ajic, skips non-element nodes, and stops at the end tag,
		// which ajhy then consumes. The ajhq and ajhy calls must stay paired.
		while (reader.ajik() != NodeKind2.EndElement)
		{
			reader.ajic();
			if (reader.ajik() != NodeKind2.Element)
			{
				reader.ajhx();
			}
			else if (reader.ajii() == StringPool.Lookup(-187982015))
			{
				// The ar flag is passed straight through. ReadElement always passes true.
				fileNameSettingObject.ReadExtensions(reader, ar);
			}
			else
			{
				reader.ajhx();
			}
		}
		reader.ajhy();
	}

	internal void ReadElement(TokenReader reader, SheetParser fileNameSettingObject)
	{
		if (reader.ajig())
		{
			reader.ajhx();
			return;
		}
		// The id attribute is read before ajhq moves into the children. It is passed down as
		// parentName so that linked entries are labelled with it.
		string iId = reader.ajho(StringPool.Lookup(-187903982), null);
		reader.ajhq();
		while (NodeLookup.ReadToElement(reader))
		{
			string name = reader.ajii();
			// Each child name is tested in turn: the first goes to ReadTransform, the second to
			// ReadCharts, the third to ReadRowCells, the fourth to ReadLinkedEntries and the fifth
			// to ReadLinkedEntriesAlt.
			if (!(name == StringPool.Lookup(-187972805)))
			{
				if (!(name == StringPool.Lookup(-187972847)))
				{
					if (!(name == StringPool.Lookup(-187983445)))
					{
						if (!(name == StringPool.Lookup(-187985890)))
						{
							if (!(name == StringPool.Lookup(-187985687)))
							{
								reader.ajhx();
							}
							else
							{
								this.ReadLinkedEntriesAlt(reader, iId, fileNameSettingObject);
							}
						}
						else
						{
							this.ReadLinkedEntries(reader, iId, fileNameSettingObject);
						}
					}
					else
					{
						fileNameSettingObject.ReadRowCells(reader, true);
					}
				}
				else
				{
					this.ReadCharts(reader, fileNameSettingObject, true);
				}
			}
			else
			{
				this.ReadTransform(reader);
			}
		}
	}

	/// <summary>
	/// Like ReadLinkedEntries but fills ajqk.
	/// </summary>
	private void ReadLinkedEntriesAlt(TokenReader reader, string parentName, SheetParser fileNameSettingObject)
	{
		if ((this.parser.bdid & RecordFlags.Links) == 0)
		{
			reader.ajhx();
			return;
		}
		if (reader.ajig() || this.environment.ajqc == null)
		{
			reader.ajhx();
			return;
		}
		reader.ajhq();
		while (NodeLookup.ReadToElement(reader))
		{
			// This variant matches a different child element name from ReadLinkedEntries.
			if (reader.ajii() == StringPool.Lookup(-187985670))
			{
				FileEntry mm = (FileEntry)this.environment.ajqc[reader.ajho(StringPool.Lookup(-187707662), null)];
				if (mm != null)
				{
					mm.Label = parentName;
					if (this.environment.ajqk == null)
					{
						this.environment.ajqk = new ArrayList();
					}
					this.environment.ajqk.Add(mm);
				}
			}
			reader.ajhx();
		}
	}

	internal Fill3 ReadFill(TokenReader reader)
	{
		// A fresh Fill3 comes from the bdhs factory on every call, and its colour is parsed from
		// the current element.
		Fill3 baseData = this.parser.bdhs.apnr();
		baseData.bvpp = ColorParser2.vyh(reader);
		return baseData;
	}

	internal void ReadTransform(TokenReader reader)
	{
		// Transform content is read only when the parser's flags include Pictures.
		if ((this.parser.bdid & RecordFlags.Pictures) == 0)
		{
			reader.ajhx();
			return;
		}
		if (reader.ajig())
		{
			reader.ajhx();
			return;
		}
		reader.ajhq();
		while (reader.ajik() != NodeKind2.EndElement)
		{
			reader.ajic();
			if (reader.ajik() != NodeKind2.Element)
			{
				reader.ajhx();
			}
			else if (reader.ajii() == StringPool.Lookup(-187972620) && !reader.ajig())
			{
				this.ReadChartData(reader);
			}
			else
			{
				reader.ajhx();
			}
		}
		reader.ajhy();
	}

	internal void ReadChartData(TokenReader reader)
	{
		if (reader.ajig())
		{
			reader.ajhx();
			return;
		}
		// An existing bdie helper is pointed at the current sheet context and aitb is called on it
		// before the new chart is read.
		if (this.parser.bdie != null)
		{
			this.parser.bdie.aisw(this.environment.ajqb);
			this.parser.bdie.aitb();
		}
		// The chart is added to the sheet before any of its content is read, so it stays
		// registered even if no children follow.
		ChartData oiSP = new ChartData(this.sheet.orb());
		this.sheet.orb().bldd(oiSP);
		// Attributes are read first, while the reader is still positioned on the element, and only
		// then does ajhq enter the children.
		this.ReadChartAttributes(reader, oiSP);
		reader.ajhq();
		while (reader.ajik() != NodeKind2.EndElement)
		{
			reader.ajic();
			if (reader.ajik() != NodeKind2.Element)
			{
				reader.ajhx();
			}
			else if (reader.ajii() == StringPool.Lookup(-187985036))
			{
				oiSP.ycd(this.ReadFill(reader));
			}
			else if (reader.ajii() == StringPool.Lookup(-187985082))
			{
				oiSP.ybz(this.ReadFill(reader));
			}
			else if (reader.ajii() == StringPool.Lookup(-187985070))
			{
				oiSP.yce(this.ReadFill(reader));
			}
			else if (reader.ajii() == StringPool.Lookup(-187985118))
			{
				oiSP.ycc(this.ReadFill(reader));
			}
			else if (reader.ajii() == StringPool.Lookup(-187985089))
			{
				oiSP.yca(this.ReadFill(reader));
			}
			else if (reader.ajii() == StringPool.Lookup(-187985138))
			{
				oiSP.ycb(this.ReadFill(reader));
			}
			else if (reader.ajii() == StringPool.Lookup(-187985122))
			{
				oiSP.ybs(this.ReadFill(reader));
			}
			else if (reader.ajii() == StringPool.Lookup(-187984914))
			{
				oiSP.ybt(this.ReadFill(reader));
			}
			else if (reader.ajii() == StringPool.Lookup(-187774875))
			{
				oiSP.ybs(reader.ajia());
			}
			else if (reader.ajii() == StringPool.Lookup(-187933957))
			{
				this.ReadChartImages(reader, oiSP);
			}
			else
			{
				reader.ajhx();
			}
		}
		reader.ajhy();
	}

	[Toggle(true)]
	private void ReadChartAttributes(TokenReader reader, ChartData result)
	{
		// Defaults are set first, so an attribute that is absent leaves Axis.None and
		// Legend.Bottom in place.
		result.ybs(Axis.None);
		result.ybs(Legend.Bottom);
		// With no attributes the method returns at once. Otherwise it visits each attribute with
		// ajie and calls ajid afterwards.
		if (!reader.ajif())
		{
			return;
		}
		while (reader.ajie())
		{
			if (reader.ajii() == StringPool.Lookup(-187984986))
			{
				// Numeric attributes default to 0.0 and flag attributes to false when their value
				// is missing.
				result.ybq = reader.ajhn(0.0);
			}
			else if (reader.ajii() == StringPool.Lookup(-187984970))
			{
				result.ybr = reader.ajhn(0.0);
			}
			else if (reader.ajii() == StringPool.Lookup(-187747941))
			{
				result.ybs(ColorCodec.ParseStatusCode(reader.ajil()));
			}
			else if (reader.ajii() == StringPool.Lookup(-187985018))
			{
				result.ybs(reader.ajhn(0.0));
			}
			else if (reader.ajii() == StringPool.Lookup(-187985007))
			{
				result.ybs(ColorCodec.aguw(reader.ajil()));
			}
			else if (reader.ajii() == StringPool.Lookup(-187933758))
			{
				result.ycm(reader.ajhr(false));
			}
			else if (reader.ajii() == StringPool.Lookup(-187933935))
			{
				result.ycd(reader.ajhr(false));
			}
			else if (reader.ajii() == StringPool.Lookup(-187933744))
			{
				result.yce(reader.ajhr(false));
			}
			else if (reader.ajii() == StringPool.Lookup(-187933734))
			{
				result.yci(reader.ajhr(false));
			}
			else if (reader.ajii() == StringPool.Lookup(-187933926))
			{
				result.yck(reader.ajhr(false));
			}
			else if (reader.ajii() == StringPool.Lookup(-187933778))
			{
				result.ycg(reader.ajhr(false));
			}
			else if (reader.ajii() == StringPool.Lookup(-187985301))
			{
				result.ycr(reader.ajhr(false));
			}
			else if (reader.ajii() == StringPool.Lookup(-187985340))
			{
				result.ybt(reader.ajhr(false));
			}
			else if (reader.ajii() == StringPool.Lookup(-187985328))
			{
				result.ybt(ColorCodec.ParseModeKind(reader.ajil()));
			}
			else if (reader.ajii() == StringPool.Lookup(-187985374))
			{
				result.ybs(ColorCodec.ParseModeKind(reader.ajil()));
			}
			else if (reader.ajii() == StringPool.Lookup(-187982908))
			{
				result.yco(reader.ajhr(false));
			}
		}
		reader.ajid();
	}

	private void ReadChartImages(TokenReader reader, ChartData od)
	{
		if (reader.ajig())
		{
			reader.ajhx();
			return;
		}
		// Image renderers are added to the chart's feature list.
		FeatureList outD = od.ybw();
		reader.ajhq();
		while (reader.ajik() != NodeKind2.EndElement)
		{
			reader.ajic();
			if (reader.ajik() != NodeKind2.Element)
			{
				reader.ajhx();
			}
			else if (reader.ajii() == StringPool.Lookup(-187934006))
			{
				this.ReadImage(reader, outD);
			}
			else
			{
				reader.ajhx();
			}
		}
		reader.ajhy();
	}

	private void ReadImage(TokenReader reader, FeatureList pd)
	{
		if (reader.ajig())
		{
			reader.ajhx();
			return;
		}
		// The renderer is added before its children are read, so it exists even with no children.
		CellRangeRenderer mffp = new CellRangeRenderer(pd);
		pd.ahup(mffp);
		reader.ajhq();
		while (reader.ajik() != NodeKind2.EndElement)
		{
			reader.ajic();
			if (reader.ajik() != NodeKind2.Element)
			{
				reader.ajhx();
			}
			else if (reader.ajii() == StringPool.Lookup(-187774875))
			{
				string rId = reader.ajia();
				if (!string.IsNullOrEmpty(rId))
				{
					// The bdie helper is created on first use, pointed at the sheet context and
					// set to Chart mode.
					if (this.parser.bdie == null)
					{
						this.parser.bdiy();
						this.parser.bdie.aisw(this.environment.ajqb);
						this.parser.bdie.bkyb = Context2.Chart;
					}
					// The renderer becomes the helper's target before the id is resolved, so the
					// resolved image data belongs to this renderer.
					this.parser.bdie.bkyc = mffp;
					mffp.ImageData = this.parser.bdie.aitu(rId);
				}
			}
			else if (reader.ajii() == StringPool.Lookup(-188005134))
			{
				int gridwidth = 0;
				int gridheight = 0;
				// bbyy splits the text into two integers. The first is passed to SetStartRow and
				// the second to SetStartColumn.
				DateConverter3.bbyy(reader.ajia(), out gridwidth, out gridheight);
				mffp.SetStartRow(gridwidth);
				mffp.SetStartColumn(gridheight);
			}
			else
			{
				reader.ajhx();
			}
		}
		reader.ajhy();
	}

	[Tracked]
	private ParserContext2 parser;

	[Tracked]
	private Worksheet3 sheet;

	[Tracked]
	private ConversionContext environment;
}
