/*
 * Walks a document's DigitalSignature2 list from the last entry to the first. It checks each entry
 * and accumulates layered LayoutNode4 state through vgb, and it swaps in each checked entry's
 * algorithm and key as it goes. The initial state comes from the last entry and the options. The
 * result is an ifq built from that state, the final node from vgb and list[0].zlz(). Every failure
 * during the walk is reported as a wom carrying the list index involved.
 */
using ZenbeMex.Lists;
using System;
using System.Collections.Generic;
internal sealed class PathResolver
{
	public ifq ResolveRange(suz document, lnt options)
	{
		// A null cqan() is rejected first. An empty signature list is rejected next, with index 0.
		if (options.cqan() == null)
		{
			throw new ArgumentException(StringTable.cgza(1246127304), StringTable.cgza(1246127229));
		}
		IList<DigitalSignature2> list = document.ebvm();
		int count = list.Count;
		if (count == 0)
		{
			throw new wom(StringTable.cgza(1246127210), null, 0);
		}
		ISet<string> extraNames = options.cqaq();
		qej state;
		try
		{
			// Any failure here is caught below and rethrown as a wom with index list.Count - 1 and
			// the original message. This includes the wom thrown for a null state.
			state = zm.aamb(list[list.Count - 1], options.cqan());
			if (state == null)
			{
				throw new wom(StringTable.cgza(1246127183), null, -1);
			}
		}
		catch (Exception ex)
		{
			throw new wom(ex.Message, ex.InnerException, list.Count - 1);
		}
		// There is one list per depth from 0 to count, and layers[0] starts with the root node
		// built from vgb.ende.
		List<LayoutNode4>[] layers = new List<LayoutNode4>[count + 1];
		for (int i = 0; i < layers.Length; i++)
		{
			layers[i] = new List<LayoutNode4>();
		}
		HashSet<string> accepted = new HashSet<string> { vgb.ende };
		LayoutNode4 node = new LayoutNode4(null, 0, accepted, null, new HashSet<NamedValue>(), vgb.ende, false);
		layers[0].Add(node);
		gyx tabStops = new gyx();
		HashSet<string> rsidsSeen = new HashSet<string>();
		// Each of the three limits starts at 0 when its option flag is set and at count + 1
		// otherwise, for example 4 with three entries. The walk and the final check then update
		// them.
		int primaryLimit;
		if (options.cqai())
		{
			primaryLimit = 0;
		}
		else
		{
			primaryLimit = count + 1;
		}
		int secondaryLimit;
		if (options.cqaj())
		{
			secondaryLimit = 0;
		}
		else
		{
			secondaryLimit = count + 1;
		}
		int tertiaryLimit;
		if (options.cqak())
		{
			tertiaryLimit = 0;
		}
		else
		{
			tertiaryLimit = count + 1;
		}
		DigitalSignature2 signature = state.dolu();
		ExpressionNode algorithm;
		AsymmetricKey key;
		try
		{
			// When the state has no signature, the algorithm and key come from the state's own
			// values. An ArgumentException from either path becomes a wom with index -1.
			if (signature != null)
			{
				algorithm = signature.GetSignatureAlgorithm();
				key = signature.zlz();
			}
			else
			{
				algorithm = new ExpressionNode(state.dolw());
				key = state.dolx();
			}
		}
		catch (ArgumentException innerException)
		{
			throw new wom(StringTable.cgza(1246127122), innerException, -1);
		}
		try
		{
			zm.aamb(key);
		}
		catch (wom inner)
		{
			throw new wom(StringTable.cgza(1246125018), inner, -1);
		}
		int remaining = count;
		IFilter<DigitalSignature2> filter = options.cqap();
		// The filter is checked only against list[0], before any per-entry work.
		if (filter != null && !filter.Accepts(list[0]))
		{
			throw new wom(StringTable.cgza(1246124950), null, 0);
		}
		IList<evb> items = options.cqar();
		// Each item gets bbrt(false) before the walk starts.
		foreach (evb item in items)
		{
			item.bbrt(false);
		}
		DigitalSignature2 current = null;
		int index;
		// Depth is 1 for the last entry and count for list[0]. With three entries, indices 2 and 1
		// get full processing, while index 0 only gets the five calls above the depth check. With
		// a single entry, the version check below never runs.
		for (index = list.Count - 1; index >= 0; index--)
		{
			int depth = count - index;
			current = list[index];
			vgb.endj(document, options, index, key, algorithm, signature);
			vgb.endj(document, index, tabStops);
			node = vgb.endj(document, index, rsidsSeen, node, layers, secondaryLimit);
			node = vgb.endj(document, index, node);
			vgb.endj(document, index, node, primaryLimit);
			if (depth == count)
			{
				continue;
			}
			// An entry with GetVersion() 1 is accepted only at depth 1 and only when it equals
			// state.dolu(). Such an entry skips the rest of the iteration.
			if (current != null && current.GetVersion() == 1)
			{
				if (depth != 1 || !current.Equals(state.dolu()))
				{
					throw new wom(StringTable.cgza(1246124869), null, index);
				}
				continue;
			}
			vgb.endj(document, index);
			node = vgb.endj(document, index, layers, node, tertiaryLimit);
			vgb.endk(document, index, tabStops);
			primaryLimit = vgb.endo(document, index, primaryLimit);
			tertiaryLimit = vgb.endp(document, index, tertiaryLimit);
			secondaryLimit = vgb.endq(document, index, secondaryLimit);
			primaryLimit = vgb.endj(document, index, primaryLimit);
			tertiaryLimit = vgb.endk(document, index, tertiaryLimit);
			secondaryLimit = vgb.endl(document, index, secondaryLimit);
			vgb.endk(document, index);
			remaining = vgb.endm(document, index, remaining);
			remaining = vgb.endn(document, index, remaining);
			vgb.endl(document, index);
			// The used names are copied into a new set before ten Annotation2 names are removed,
			// so the entry's own set is left unchanged. A null set becomes an empty one.
			ISet<string> set = current.GetUsedNames();
			ISet<string> usedNames;
			if (set != null)
			{
				usedNames = new HashSet<string>(set);
				usedNames.Remove(Annotation2.dtvs.czge());
				usedNames.Remove(Annotation2.dtwg.czge());
				usedNames.Remove(Annotation2.dtwh.czge());
				usedNames.Remove(Annotation2.dtwm.czge());
				usedNames.Remove(Annotation2.dtwc.czge());
				usedNames.Remove(Annotation2.dtwb.czge());
				usedNames.Remove(Annotation2.dtwj.czge());
				usedNames.Remove(Annotation2.dtvw.czge());
				usedNames.Remove(Annotation2.dtvu.czge());
				usedNames.Remove(Annotation2.dtwe.czge());
			}
			else
			{
				usedNames = new HashSet<string>();
			}
			vgb.endj(document, index, usedNames, items);
			// The current entry becomes the signature for the next, earlier entry, and the key is
			// rebuilt from the document's list at this index.
			signature = current;
			algorithm = signature.GetSignatureAlgorithm();
			try
			{
				key = zm.aamb(document.ebvm(), index);
			}
			catch (wom inner2)
			{
				throw new wom(StringTable.cgza(1246124814), inner2, index);
			}
			zm.aamb(key);
		}
		// After the loop, index is -1 and current is list[0], so index + 1 is 0 in the calls
		// below.
		primaryLimit = vgb.endj(primaryLimit, current);
		primaryLimit = vgb.endr(document, index + 1, primaryLimit);
		ISet<string> set2 = current.GetUsedNames();
		ISet<string> finalNames;
		if (set2 != null)
		{
			// The final name set drops the same ten names as in the loop plus dtwf and dtwk.
			finalNames = new HashSet<string>(set2);
			finalNames.Remove(Annotation2.dtvs.czge());
			finalNames.Remove(Annotation2.dtwg.czge());
			finalNames.Remove(Annotation2.dtwh.czge());
			finalNames.Remove(Annotation2.dtwm.czge());
			finalNames.Remove(Annotation2.dtwc.czge());
			finalNames.Remove(Annotation2.dtwb.czge());
			finalNames.Remove(Annotation2.dtwj.czge());
			finalNames.Remove(Annotation2.dtvw.czge());
			finalNames.Remove(Annotation2.dtvu.czge());
			finalNames.Remove(Annotation2.dtwe.czge());
			finalNames.Remove(Annotation2.dtwf.czge());
			finalNames.Remove(Annotation2.dtwk.czge());
		}
		else
		{
			finalNames = new HashSet<string>();
		}
		vgb.endj(document, index + 1, items, finalNames);
		LayoutNode4 result = vgb.endj(document, options, extraNames, index + 1, layers, node, rsidsSeen);
		// Resolution fails only when primaryLimit has fallen to 0 or below and no result node was
		// produced. The error then carries index -1 from the finished loop.
		if (primaryLimit <= 0 && result == null)
		{
			throw new wom(StringTable.cgza(1246124767), null, index);
		}
		return new ifq(state, result, current.zlz());
	}
}
