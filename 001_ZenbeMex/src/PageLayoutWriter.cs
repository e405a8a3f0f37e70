/// <summary>
/// Writes the drawings held in cwnw() through the cevn() writer, one below another with a 10-unit
/// gap between them. WriteHeader opens an outer block with brdo or brdm, chosen by the options'
/// cxms(), and adds three fixed name-value pairs. WriteEntries writes every drawing, then closes
/// that block with the call matching the same cxms() choice. The option cxmt() replaces the
/// computed width and height with a fixed pair and writes the computed values into one combined
/// pair instead. The option cxmu() adds a clip definition for each drawing, which that drawing's
/// block refers to. blhp supplies a new DrawingRenderer over the same renderer.
/// </summary>
internal sealed class PageLayoutWriter : mrf
{
	private readonly ImageRenderer2 renderer;

	public PageLayoutWriter(ImageRenderer2 renderer)
		: base(renderer)
	{
		this.renderer = renderer;
	}

	internal override void WriteHeader()
	{
		if (renderer.GetOptions().cxms())
		{
			cevn().brdo(StringTable.cgza(1247036580));
		}
		else
		{
			cevn().brdm(StringTable.cgza(1247036580));
		}
		cevn().brdp(StringTable.cgza(1247149411), StringTable.cgza(1247210547));
		cevn().brdp(StringTable.cgza(1247210514), StringTable.cgza(1247210496));
		cevn().brdp(StringTable.cgza(1247208421), StringTable.cgza(1247208407));
	}

	internal override void WriteEntries()
	{
		// Adds 10 converted units per gap between drawings to the value read by cwnv(), before it
		// is formatted. For example, three drawings add two gaps.
		cwnr(cwnv() + (float)(cwnw().Count - 1) * UnitConverter4.dorq(10.0));
		string text = FormatHelper.FormatFloatCurrent(cwnu());
		string text2 = FormatHelper.FormatFloatCurrent(cwnv());
		if (renderer.GetOptions().cxmt())
		{
			WriteSize(StringTable.cgza(1247208397), StringTable.cgza(1247208397));
			cevn().brdp(StringTable.cgza(1247208378), StringTable.cgza(1247208372) + text + StringTable.cgza(1247032340) + text2);
		}
		else
		{
			WriteSize(text, text2);
		}
		if (StringHelper.dwlf(cevm().enlx().dqwg()))
		{
			cevn().brdl(StringTable.cgza(1247208353) + cevm().enlx().dqwg());
		}
		cevm().RenderDocument();
		float num = 0f;
		for (int i = 0; i < cwnw().Count; i++)
		{
			using (DrawingRenderer drawing = (DrawingRenderer)cwnw()[i])
			{
				// Centres the drawing in the converted cwno width. For example, a width of 600 and
				// a canvas of 400 give an offset of 100.
				float num2 = ((float)UnitConverter4.dosa((double)cwno) - drawing.GetCanvasSize().Width) / 2f;
				string text3 = StringTable.cgza(1247208341) + FormatHelper.FormatIntCurrent(i + 1);
				if (renderer.GetOptions().cxmu())
				{
					WriteClipDefinition(drawing, text3);
				}
				cevn().brdo(StringTable.cgza(1247080718));
				if (renderer.GetOptions().cxmu())
				{
					cevn().brdp(StringTable.cgza(1247208319), StringTable.cgza(1247208303) + text3 + StringTable.cgza(1247083896));
				}
				// The offset pair is skipped only for a drawing placed at the top whose horizontal
				// offset is not positive.
				if (num2 > 0f || num > 0f)
				{
					cevn().brdp(StringTable.cgza(1247080756), string.Format(StringTable.cgza(1247208283), AttributeFormatter.FormatSingleShort(num2), AttributeFormatter.FormatSingleShort(num)));
				}
				drawing.FlushToOutput();
				cevn().brdo();
				if (cevm().enlx().dqwd())
				{
					WriteBorder(drawing, num2, num);
				}
				// Running top offset: each drawing starts 10 units below the bottom of the
				// previous one.
				num += drawing.GetCanvasSize().Height + 10f;
			}
		}
		if (renderer.GetOptions().cxms())
		{
			cevn().brdo();
			cevn().brdu();
		}
		else
		{
			cevn().brdm();
		}
	}

	private void WriteBorder(DrawingRenderer drawing, float left, float top)
	{
		cevn().brdo(StringTable.cgza(1247208258));
		WritePosition(AttributeFormatter.FormatSingleShort(left), AttributeFormatter.FormatSingleShort(top));
		WriteSize(AttributeFormatter.FormatSingleShort(drawing.GetCanvasSize().Width), AttributeFormatter.FormatSingleShort(drawing.GetCanvasSize().Height));
		cevn().brdp(StringTable.cgza(1247103895), StringTable.cgza(1247208255) + AttributeFormatter.FormatSingle(1f, true));
		cevn().brdo();
	}

	private void WriteClipDefinition(DrawingRenderer drawing, string id)
	{
		cevn().brdo(StringTable.cgza(1247208205));
		cevn().brdp(StringTable.cgza(1247139446), id);
		cevn().brdo(StringTable.cgza(1247208258));
		// The clip area starts at a fixed position and takes the drawing's canvas size.
		WritePosition(StringTable.cgza(1247081335), StringTable.cgza(1247081335));
		WriteSize(AttributeFormatter.FormatSingleShort(drawing.GetCanvasSize().Width), AttributeFormatter.FormatSingleShort(drawing.GetCanvasSize().Height));
		cevn().brdo();
		cevn().brdo();
	}

	private void WritePosition(string x, string y)
	{
		cevn().brdp(StringTable.cgza(1247031777), x);
		cevn().brdp(StringTable.cgza(1247022065), y);
	}

	private void WriteSize(string width, string height)
	{
		cevn().brdp(StringTable.cgza(1247139337), width);
		cevn().brdp(StringTable.cgza(1247139313), height);
	}

	protected override ElementWriterBase blhp()
	{
		return new DrawingRenderer(renderer);
	}
}
