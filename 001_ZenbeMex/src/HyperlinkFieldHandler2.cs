/*
 * Reads a hyperlink object's attributes and adds the hyperlink to the document being built. After
 * ewtb builds the content, a shape at the end of the current parent gets the link as shape
 * properties. Otherwise the content is wrapped in a hyperlink field. Its start, code run and
 * separator are placed with dawa, each relative to the node before it, the first relative to the
 * node that was last before the content; the field end is added with dawb.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;

internal sealed class HyperlinkFieldHandler2 : ElementHandlerBase
{
	public HyperlinkFieldHandler2()
	{
	}

	internal override void aevp(DocumentBuilder3 builder)
	{
		// Attributes that are absent stay empty.
		string address = string.Empty;
		string subAddress = string.Empty;
		string text = string.Empty;
		string text2 = string.Empty;
		TokenReader3 reader = builder.abfq();
		while (reader.aavb())
		{
			switch (reader.aavj())
			{
			case "b":
				address = reader.aavm();
				break;
			case "t":
				subAddress = reader.aavm();
				break;
			case "a":
				text = reader.aavm();
				break;
			case "d":
				text2 = reader.aavm();
				break;
			default:
				// Unknown attributes only raise a warning; reading continues.
				builder.davz(WarningType.UnexpectedContent, WarningSource.WordML, $"Unsupported object attribute found: '{reader.aavj()}'.");
				break;
			}
		}
		// Taken before ewtb adds content; it is null if the parent was empty.
		Node lastChild = builder.dawm().LastChild;
		ewtb(builder);
		if (builder.dawm().LastChild is ShapeBase shapeBase)
		{
			// The optional "a" and "d" values are set only when StringHelper.dwlf accepts them.
			shapeBase.feri(898, UrlHelper.dnhz(address, subAddress));
			if (StringHelper.dwlf(text))
			{
				shapeBase.feri(4120, text);
			}
			if (StringHelper.dwlf(text2))
			{
				shapeBase.feri(909, text2);
				return;
			}
			return;
		}
		FieldStart fieldStart = new FieldStart(builder.abfp(), new PropertyBag4(), FieldType.FieldHyperlink);
		builder.dawa(builder.dawm(), fieldStart, lastChild);
		Run run = new Run(builder.abfp(), new HyperlinkField(address, subAddress, text2, text, string.Empty, false).ToFieldCode());
		builder.dawa(builder.dawm(), run, fieldStart);
		FieldSeparator fieldSeparator = new FieldSeparator(builder.abfp(), new PropertyBag4(), FieldType.FieldHyperlink);
		builder.dawa(builder.dawm(), fieldSeparator, run);
		FieldEnd fieldEnd = new FieldEnd(builder.abfp(), new PropertyBag4(), FieldType.FieldHyperlink, true);
		builder.dawb(fieldEnd);
	}
}
