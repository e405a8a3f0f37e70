/*
 * Document visitor that rewrites percentage-style paragraph attributes as absolute values. Body
 * and header/footer visits set linePitch, the base for the two line-based attributes. Each
 * paragraph visit then converts five attribute keys through ConvertAttr, which writes each result
 * to the target key from GetTargetAttr. A negative value read for 1170 through GetRevisionId is
 * folded into key 1160 by ApplyNegativeFirstLine.
 */
using System;
using ZenbeMex;
using ZenbeMex.LowCode;
using ZenbeMex.XAttr;
using ZenbeMex.Tables;
internal sealed class SpacingNormalizer : ZenbeMex.DocumentVisitor 
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private int linePitch = UnitConverter4.dosp(12.0d);
	
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private int percentBase = 100;
	
	public SpacingNormalizer()
	{
	}

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private static readonly int[] StyleAttrs = new int[] { 1155, 1165, 1175 };
	/// <summary>
	/// Hands this visitor and doc to EmbeddedResourceLoader2.eafy and returns its result as the
	/// visitor action.
	/// </summary>
	public override ZenbeMex.VisitorAction VisitDocumentStart(ZenbeMex.Document doc)
	{
		object[] args = new object[2];
		args[0] = (object)this;
		args[1] = doc;
		return (ZenbeMex.VisitorAction)EmbeddedResourceLoader2.GetInstance().eafy(EmbeddedResourceLoader2.GetResourceStream(), "d^-3_\\$i])", args); 
	}

	public override ZenbeMex.VisitorAction VisitBodyStart(ZenbeMex.Body body)
	{
		ZenbeMex.SectionLayoutMode layoutMode;
		layoutMode = body.ParentSection.fimt().enju(); 
		// A section in Default layout mode uses the same fixed pitch as the initial value; any
		// other mode takes eniq() from the section.
		linePitch = layoutMode == ZenbeMex.SectionLayoutMode.Default ? UnitConverter4.dosp((double)12) : body.ParentSection.fimt().eniq(); 
		return ZenbeMex.VisitorAction.Continue; 
	}

	public override ZenbeMex.VisitorAction VisitHeaderFooterStart(ZenbeMex.HeaderFooter headerFooter)
	{
		// Header and footer content always uses the fixed pitch, whatever the section's mode.
		linePitch = UnitConverter4.dosp(12.0d); 
		return ZenbeMex.VisitorAction.Continue; 
	}

	public override ZenbeMex.VisitorAction VisitParagraphStart(ZenbeMex.Paragraph paragraph)
	{
		ConvertParagraphAttr(paragraph, 1205); 
		ConvertParagraphAttr(paragraph, 1225); 
		ConvertParagraphAttr(paragraph, 1155); 
		bool indentConverted;
		indentConverted = ConvertParagraphAttr(paragraph, 1165); 
		// The non-short-circuit | makes 1175 convert even when 1165 already did; if either
		// converted, the first-line fold runs.
		if (ConvertParagraphAttr(paragraph, 1175) | indentConverted)
			ApplyNegativeFirstLine(paragraph.fhlu(), (int)((IRevisionAccessor2)paragraph).GetRevisionId
			(1170)); 
		return ZenbeMex.VisitorAction.Continue; 
	}

	private void ConvertStyleAttrs(ZenbeMex.Style style)
	{
		for (int index = 0; index < StyleAttrs.Length; ++index) 
		{
			int percentAttr;
			int targetAttr;
			percentAttr = StyleAttrs[index]; 
			targetAttr = GetTargetAttr(percentAttr)
			; 
			if (!style.fiuu().bedm(targetAttr))
			{
				ConvertAttr((IItemStore)style, style.fiuu(), (ZenbeMex.NodeCollection)null
				, percentAttr
				); 
				if (percentAttr == 1175 && object.Equals(TryGetRevisionDate((IRevisionAccessor2)style, 1170), style.fiuu()[1170]))
					style.fiuu().bedi(1170); 
			}
		}
	}

	private bool ConvertParagraphAttr(ZenbeMex.Paragraph paragraph, int percentAttr)
	{
		return ConvertAttr((IItemStore)paragraph, paragraph.fhlu(), paragraph.GetChildNodes(ZenbeMex.NodeType.Any, false), percentAttr); 
	}

	/// <summary>
	/// Each source key maps to the key 5 below it, so 1205 maps to 1200; any other key throws.
	/// </summary>
	private static int GetTargetAttr(int attr)
	{
		switch (attr)
		{
			case 1205:
				return 1200; 
			case 1225:
				return 1220; 
			case 1155:
				return 1150; 
			case 1165:
				return 1160; 
			case 1175:
				return 1170; 
			default:
			throw new System.InvalidOperationException("Attrs are constant, " + attr);
		} 
	}

	private bool ConvertAttr(IItemStore owner, ParagraphFormat3 attrs, ZenbeMex.NodeCollection children, int percentAttr)
	{
		int baseValue;
		object rawValue;
		int percent;
		IParagraphHost host;
		int targetAttr = GetTargetAttr(percentAttr); 
		rawValue = attrs[percentAttr]; 
		// Under exact line spacing, 1205 and 1225 are left alone when cgif() or cgih()
		// respectively is already positive.
		if (attrs.cgie() == ZenbeMex.LineSpacingRule.Exactly && (percentAttr == 1205
		 && attrs.cgif() > 0 || percentAttr == 1225 && attrs.cgih() > 0))
			return false; 
		if (rawValue == null)
			return false; 
		percent = (int)rawValue; 
		// A zero percent is skipped for paragraphs but still converted for other owners.
		if (percent == 0 && owner is ZenbeMex.Paragraph)
			return false; 
		baseValue = 0; 
		switch (percentAttr)
		{
			case 1205:
			case 1225:
				baseValue = linePitch; 
			break;
			case 1155:
			case 1165:
				baseValue = percentBase; 
			break;
			case 1175:
				// The cast applies to the aejq result before the multiplication by 10. The first
				// child that is an IParagraphHost replaces the owner's value.
				baseValue = (int)RunFormatChecker.aejq(owner, 190) * 10 
				; 
				if (children != null)
					foreach (ZenbeMex.Node node in children) 
					{
						host = node as IParagraphHost; 
						if (host != null)
						{
							baseValue = (int)RunFormatChecker.aejq((IItemStore)host, 190) * 10 
							; 
							break;
						}
					}
				break;
		} 
		{
			int result;
			// For example, 150 percent of a linePitch of 240 stores 360. Math.Round rounds halves
			// to even, so 50 percent of 5 stores 2.
			result = (int)System.Math.Round(percent / 100.0 * baseValue); 
			attrs.eekw(targetAttr, (object)result); 
			return true;
		}
	}

	private static void ApplyNegativeFirstLine(ParagraphFormat3 attrs, int firstLine)
	{
		// Only a negative firstLine changes anything. Its magnitude is added to cghu(), or to 0
		// when eeky(1165) is 0, and stored at 1160: current 100 and firstLine -200 store 300.
		if (firstLine < 0)
		{
			int current = (int)attrs.eeky(1165) != 0 ? attrs.cghu()
			 : 0; 
			attrs.eekw(1160, (object)(current + -firstLine)); 
		}
	}

	private static object TryGetRevisionDate(IRevisionAccessor2 source, int key)
	{
		object result;
		result = null; 
		try
		{
			result = source.GetRevisionDate(key); 
		}
		catch { }
		return result; 
	}
}
