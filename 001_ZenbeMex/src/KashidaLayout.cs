/*
 * Spreads kashida across a paragraph's runs and then moves each run to its new position. A kashida
 * processor picks insertion spans and per-run width changes for the paragraph. Spans reported
 * against paragraph-wide providers are mapped onto the runs that contain them and stored back on
 * the ParagraphContext through bdbb. ApplyRunAdjustments then walks the runs in order and shifts
 * each one by the width added before it, or, for reversed paragraphs, by the width added up to and
 * including it.
 */
using System.Collections.Generic;
using ZenbeMex;

internal static class KashidaLayout
{
	internal static void ApplyKashidaAlignment(ParagraphContext modelMapping, ParagraphAlignment paragraphAlignment, int addSpaceBetweenFarEastAndAlpha)
	{
		// JustificationPass is used only when bjut().dleb() holds and the alignment is
		// ArabicLowKashida; every other case uses LineBreakLayout. Both branches then run the same
		// steps.
		bool useJustificationPass = modelMapping.bjut().dleb() && paragraphAlignment == ParagraphAlignment.ArabicLowKashida;
		IDictionary<LayoutNode11, IList<KashidaSpan>> paraRunSplitIndicesMap;
		if (!useJustificationPass)
		{
			KashidaIdentityMap ruleSharedData = new KashidaIdentityMap(modelMapping);
			KashidaScope cacheManager = new KashidaScope(modelMapping.bajr());
			KashidaProcessor glyphRunEnumerator = new LineBreakLayout(ruleSharedData, cacheManager);
			glyphRunEnumerator.bosi();
			glyphRunEnumerator.bosg(addSpaceBetweenFarEastAndAlpha);
			IDictionary<ProviderBase, IList<KashidaSpan>> indexMapping = glyphRunEnumerator.bosg();
			IDictionary<IndentElement, WidthValue> paraRunAdjustMap = glyphRunEnumerator.bosh();
			paraRunSplitIndicesMap = new Dictionary<LayoutNode11, IList<KashidaSpan>>();
			foreach (RunNode2 key in indexMapping.Keys)
			{
				foreach (KashidaSpan item in indexMapping[key])
				{
					// Turns the span's paragraph position from dtkd() into the run that holds it
					// and the start inside that run; the span is rebuilt with that run-local
					// start.
					key.cztw(item.dtkd(), out LayoutNode11 paraRun, out int startPosInRun);
					if (!paraRunSplitIndicesMap.ContainsKey(paraRun))
					{
						paraRunSplitIndicesMap.Add(paraRun, new List<KashidaSpan>());
					}
					paraRunSplitIndicesMap[paraRun].Add(new KashidaSpan(startPosInRun, item.dtkf(), item.dtke()));
				}
			}
			modelMapping.bdbb(paraRunSplitIndicesMap);
			Dictionary<LayoutNode11, WidthValue> paraRunAdjustMapNew = new Dictionary<LayoutNode11, WidthValue>();
			foreach (ShapeKey key2 in paraRunAdjustMap.Keys)
			{
				// Width changes keyed by ShapeKey are re-keyed by the layout node returned from
				// eups().
				paraRunAdjustMapNew.Add((LayoutNode11)key2.eups(), paraRunAdjustMap[key2]);
			}
			ApplyRunAdjustments(modelMapping, paraRunSplitIndicesMap, paraRunAdjustMapNew);
		}
		else
		{
			JustificationPass glyphRunEnumerator2 = new JustificationPass(new KashidaIdentityMap(modelMapping), new KashidaScope(modelMapping.bajr()));
			glyphRunEnumerator2.bosi();
			glyphRunEnumerator2.bosg(addSpaceBetweenFarEastAndAlpha);
			IDictionary<ProviderBase, IList<KashidaSpan>> indexMapping2 = glyphRunEnumerator2.bosg();
			IDictionary<IndentElement, WidthValue> paraRunAdjustMap2 = glyphRunEnumerator2.bosh();
			Dictionary<LayoutNode11, IList<KashidaSpan>> paraRunSplitIndicesMap2 = new Dictionary<LayoutNode11, IList<KashidaSpan>>();
			foreach (RunNode2 key3 in indexMapping2.Keys)
			{
				foreach (KashidaSpan item2 in indexMapping2[key3])
				{
					LayoutNode11 paraRun2;
					int startPosInRun2;
					key3.cztw(item2.dtkd(), out paraRun2, out startPosInRun2);
					if (!paraRunSplitIndicesMap2.ContainsKey(paraRun2))
					{
						paraRunSplitIndicesMap2.Add(paraRun2, new List<KashidaSpan>());
					}
					paraRunSplitIndicesMap2[paraRun2].Add(new KashidaSpan(startPosInRun2, item2.dtkf(), item2.dtke()));
				}
			}
			modelMapping.bdbb(paraRunSplitIndicesMap2);
			Dictionary<LayoutNode11, WidthValue> paraRunAdjustMapNew2 = new Dictionary<LayoutNode11, WidthValue>();
			foreach (ShapeKey key4 in paraRunAdjustMap2.Keys)
			{
				paraRunAdjustMapNew2.Add((LayoutNode11)key4.eups(), paraRunAdjustMap2[key4]);
			}
			ApplyRunAdjustments(modelMapping, paraRunSplitIndicesMap2, paraRunAdjustMapNew2);
		}
	}

	private static void ApplyRunAdjustments(ParagraphContext modelMapping, IDictionary<LayoutNode11, IList<KashidaSpan>> paraSplitIndicesMap, IDictionary<LayoutNode11, WidthValue> paraRunAdjustMap)
	{
		bool reverse = modelMapping.bajr();
		int offset = 0;
		// Runs are walked from bdbq() through fasa() until null; offset carries the total width
		// added so far.
		for (LayoutNode11 node = modelMapping.bdbq(); node != null; node = node.fasa())
		{
			int previousOffset = offset;
			if (paraSplitIndicesMap.ContainsKey(node))
			{
				foreach (KashidaSpan item in paraSplitIndicesMap[node])
				{
					// Each span adds dtkf() times the run's ejkq(1600) value and subtracts dtke().
					offset += item.dtkf() * node.fasd().dsas().ejkq(1600);
					offset -= item.dtke();
				}
			}
			if (paraRunAdjustMap.ContainsKey(node))
			{
				WidthValue width = paraRunAdjustMap[node];
				node.fare(width.bkur());
				offset += width.bkur();
			}
			// Example: runs A and B gain 30 and 20. In normal order A moves by 0 and B by 30;
			// reversed, A moves by -30 and B by -50, because the reversed case uses the total that
			// includes the run's own growth.
			node.aqhz(reverse ? node.brpo() - offset : (node.brpo() + previousOffset));
		}
	}
}
