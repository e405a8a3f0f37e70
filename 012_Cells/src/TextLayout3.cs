/*
 * Formats a value into MarkedText by getting a factory from the Condition parser in el, chosen by
 * an expression or a format id, and calling Create with one RenderContext3 that the instance
 * reuses. Before each Create, the context's appender is set either to the instance's FontInstance,
 * updated with the requested font and cell background, or to null. This is needed because the
 * context otherwise keeps whatever the previous call left.
 */
using System;

internal sealed class TextLayout3
{
	private Condition el;
	private FontInstance font;
	private RenderContext3 stmtConstruct = new RenderContext3();


	public TextLayout3(IFontProvider lang, String fname, int fsize, System.Drawing.FontStyle fstyle)
	{
		el = new Condition(lang);
		SetFont(fname, fsize, fstyle);
	}

	public TextLayout3(System.Globalization.CultureInfo lang, String fname, int fsize, System.Drawing.FontStyle fstyle)
	{
		el = new Condition(lang);
		SetFont(fname, fsize, fstyle);
	}

	public void SetFont(String fname, int fsize, System.Drawing.FontStyle fstyle)
	{
		// Replaces the font object. Both constructors call this, so font is never null after
		// construction.
		font = new FontInstance(fname, fsize, fstyle, false);
	}

	public MarkedText RenderByName(Object v, String expr, bool isTitle)
	{
		stmtConstruct.SetAppender(null);
		return el.Parse(expr, isTitle).Create(stmtConstruct, v);
	}

	public MarkedText RenderById(Object value, int formatId)
	{
		stmtConstruct.SetAppender(null);
		return el.GetById(formatId).Create(stmtConstruct, value);
	}

	public MarkedText RenderStyled(Object v, String actionParser, String fontName, int fontSize, System.Drawing.FontStyle fstyle, double cellbackground, bool isTitle)
	{
		font.Set(fontName, fontSize, fstyle);
		font.Set(cellbackground);
		stmtConstruct.SetAppender(font);
		return el.Parse(actionParser, isTitle).Create(stmtConstruct, v);
	}

	public MarkedText RenderValue(Object v, CellFormat7 format, double cellbackground, bool isTitle)
	{
		bool useFont = false;
		// v.GetType() throws on a null value, so RenderValue needs a non-null v. The TypeCode is
		// used only to resolve a conditional format.
		TypeCode typeCode = Type.GetTypeCode(v.GetType());
		IValueFactory factory;
		// An empty expression with format id 0 picks the default factory with the cell font, and a
		// nonzero id picks that format without the font. A parsed expression uses the font only
		// when it, or the branch a conditional picks for this value, has kind None.
		if (format.GetExpression() == null || format.GetExpression() == string.Empty)
		{
			if (format.GetFormatId() == 0)
			{
				factory = el.GetDefaultFactory();
				useFont = true;
			}
			else
			{
				factory = el.GetById(format.GetFormatId());
			}
		}
		else
		{
			factory = el.Parse(format.GetExpression(), isTitle);
			if (factory.GetDefault() == FormatKind.Conditional)
			{
				factory = ((ConditionalNode)factory).Resolve(stmtConstruct, typeCode, v);
				if (factory.GetDefault() == FormatKind.None)
				{
					useFont = true;
				}
			}
			else if (factory.GetDefault() == FormatKind.None)
			{
				useFont = true;
			}
		}
		// When the font is not used, the appender left from an earlier call is cleared,
		// so that it is not applied here.
		if (useFont)
		{
			FontSpec spec = format.GetFont();
			font.Set(spec.GetName(), spec.GetSize(), spec.GetStyle());
			font.Set(cellbackground);
			stmtConstruct.SetAppender(font);
		}
		else
		{
			stmtConstruct.SetAppender(null);
		}
		return factory.Create(stmtConstruct, v);
	}
}
