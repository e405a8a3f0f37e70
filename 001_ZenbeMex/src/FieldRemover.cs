/*
 * Takes a field out of its node tree in one of two ways. RemoveField passes the Start-to-End range
 * to B9.b and returns the node after the field end, or the start's parent paragraph. Unlink either
 * takes a special path, falls back to RemoveField, or runs UnlinkCore, which passes Start through
 * Separator to B9.O and removes the End node. Both paths first call InsertSeparators, which may
 * add runs beside the field's nodes, and finish with UpdateFieldResult.
 */
using System;
using ZenbeMex;
using ZenbeMex.Fields;

internal static class FieldRemover
{
	/// <summary>
	/// Chooses the anchors for the separator runs: Remove places them before End and after Start,
	/// Unlink places them before Separator and after End.
	/// </summary>
	private enum RemovalMode
	{
		Remove = 0,
		Unlink = 1
	}

	/// <summary>
	/// AtStart and AtEnd combine as bits, while Whole is only ever tested by equality in IsWhole.
	/// </summary>
	[Flags]
	private enum SeparatorPlacement
	{
		None = 0,
		Whole = 1,
		AtStart = 2,
		AtEnd = 4
	}

	/// <summary>
	/// Returns null when field.w() is true.
	/// </summary>
	internal static Node RemoveField(Field field)
	{
		if (field.w())
		{
			return null;
		}
		InsertSeparators(field, RemovalMode.Remove);
		// Read before B9.b runs so that the returned node is found from the tree as it was before
		// the call.
		Node node = field.End.NextSibling;
		if (node == null)
		{
			node = field.Start.ParentParagraph;
		}
		B9.b(field.Start, field.End);
		UpdateFieldResult(field, true);
		return node;
	}

	internal static void Unlink(Field field)
	{
		// Overload that uses bUf.d and option value 1.
		Unlink(field, bUf.d, (lUF)1);
	}

	internal static void Unlink(Field field, BUf updater, lUF options)
	{
		if (field.w())
		{
			return;
		}
		// Fields accepted by vUk.i never reach UnlinkCore; they get either K3 on B3() or a full
		// RemoveField.
		if (vUk.i(field))
		{
			if (field.z() && vUk.e(field.Type))
			{
				field.B3().K3(field);
			}
			else
			{
				RemoveField(field);
			}
			return;
		}
		RUF result = field.__nab4ff34ec2e3abb10393f005();
		// When the field fails H() and there is no result that passes both the I() and p() checks,
		// the field is removed rather than unlinked.
		bool flag = result != null && !result.I() && !result.p();
		if (!field.H() && !flag)
		{
			RemoveField(field);
			return;
		}
		if (flag)
		{
			field.N();
			field.s(true);
			aUF.V(result, field.End);
		}
		UnlinkCore(field, updater, options);
	}

	private static void UnlinkCore(Field field, BUf updater, lUF options)
	{
		// Separators must be inserted here, before End is removed, because Unlink mode anchors
		// runs at Separator and End.
		updater.BUfiFd();
		InsertSeparators(field, RemovalMode.Unlink);
		B9.O(field.Start, true, field.Separator, true, options);
		field.End.Remove();
		UpdateFieldResult(field, false);
	}

	private static void InsertSeparators(Field field, RemovalMode mode)
	{
		SeparatorPlacement placement = GetPlacement(field, mode);
		if (placement != SeparatorPlacement.None)
		{
			InsertSeparatorRun(GetInsertBeforeNode(field, mode, placement), placement, before: true);
			InsertSeparatorRun(GetInsertAfterNode(field, mode, placement), placement, before: false);
		}
	}

	/// <summary>
	/// Remove mode always gets Whole once the three None guards pass. For example, an Unlink whose
	/// start side is not bounded but whose end side is gives AtStart alone, so only a run before
	/// Separator is added.
	/// </summary>
	private static SeparatorPlacement GetPlacement(Field field, RemovalMode mode)
	{
		if (!field.z())
		{
			return SeparatorPlacement.None;
		}
		if (field.b3().M3())
		{
			return SeparatorPlacement.None;
		}
		if (field.b3().v3().n3().Type == FieldType.FieldFormula)
		{
			return SeparatorPlacement.None;
		}
		if (mode == RemovalMode.Remove)
		{
			return SeparatorPlacement.Whole;
		}
		string text = field.Result;
		if (!MN.t(text))
		{
			return SeparatorPlacement.Whole;
		}
		if (MN.m(text))
		{
			return SeparatorPlacement.Whole;
		}
		SeparatorPlacement placement = SeparatorPlacement.None;
		if (!IsBounded(field.Start))
		{
			placement |= SeparatorPlacement.AtStart;
		}
		if (!IsBounded(field.End))
		{
			placement |= SeparatorPlacement.AtEnd;
		}
		return placement;
	}

	/// <summary>
	/// Steps from the node with H(flag), where flag is true for a FieldEnd. It skips nodes accepted
	/// by hUF.u and runs for which MN.t is false, and returns true when the walk reaches null.
	/// </summary>
	private static bool IsBounded(Node fieldNode)
	{
		bool flag = fieldNode.NodeType == NodeType.FieldEnd;
		Node node = fieldNode.H(flag);
		while (node != null)
		{
			if (hUF.u(node))
			{
				node = node.H(flag);
				continue;
			}
			NodeType nodeType = node.NodeType;
			if (nodeType != NodeType.Run)
			{
				// The unsigned subtraction wraps any value below 22 to a large number, so only
				// types 22, 23 and 24 return true.
				if ((uint)(nodeType - 22) > 2u)
				{
					return false;
				}
				return true;
			}
			string text = node.GetText();
			if (!MN.t(text))
			{
				node = node.H(flag);
				continue;
			}
			// Checks the first character when walking from a FieldEnd and the last character
			// otherwise.
			int index = (flag ? 0 : (text.Length - 1));
			char c = text[index];
			if (!YUh.l(c))
			{
				return char.IsWhiteSpace(c);
			}
			return true;
		}
		return true;
	}

	private static Inline GetInsertBeforeNode(Field field, RemovalMode mode, SeparatorPlacement placement)
	{
		switch (mode)
		{
		case RemovalMode.Remove:
			if (!NeedsAtEnd(placement))
			{
				return null;
			}
			return field.End;
		case RemovalMode.Unlink:
			if (!NeedsAtStart(placement))
			{
				return null;
			}
			return field.Separator;
		default:
			throw new ArgumentOutOfRangeException(YFP.O(-746045137));
		}
	}

	private static Inline GetInsertAfterNode(Field field, RemovalMode mode, SeparatorPlacement placement)
	{
		switch (mode)
		{
		case RemovalMode.Remove:
			if (!NeedsAtStart(placement))
			{
				return null;
			}
			return field.Start;
		case RemovalMode.Unlink:
			if (!NeedsAtEnd(placement))
			{
				return null;
			}
			return field.End;
		default:
			throw new ArgumentOutOfRangeException(YFP.O(-746045166));
		}
	}

	private static void InsertSeparatorRun(Inline inline, SeparatorPlacement placement, bool before)
	{
		if (inline != null)
		{
			string text = GetSeparatorText(placement);
			// Copies formatting from the neighbour on the insertion side when it is an Inline, and
			// from the anchor otherwise.
			Run child = new Run(inline.Document, text, GetRunFormatting(inline, inline.H(before)));
			inline.ParentNode.r(child, inline, before);
		}
	}

	private static qCF GetRunFormatting(Inline inline, Node neighbour)
	{
		return zw.d<qCF>((neighbour as Inline ?? inline).m());
	}

	private static string GetSeparatorText(SeparatorPlacement placement)
	{
		if (IsWhole(placement))
		{
			return YFP.O(-745852737);
		}
		if (HasStart(placement) || HasEnd(placement))
		{
			return ControlChar.O;
		}
		// Unreachable through InsertSeparators, which never passes None.
		throw new ArgumentOutOfRangeException(YFP.O(-746045179));
	}

	private static bool NeedsAtStart(SeparatorPlacement placement)
	{
		if (!IsWhole(placement))
		{
			return HasStart(placement);
		}
		// Whole covers both sides.
		return true;
	}

	private static bool NeedsAtEnd(SeparatorPlacement placement)
	{
		if (!IsWhole(placement))
		{
			return HasEnd(placement);
		}
		return true;
	}

	private static bool IsWhole(SeparatorPlacement placement)
	{
		return placement == SeparatorPlacement.Whole;
	}

	private static bool HasStart(SeparatorPlacement placement)
	{
		return (placement & SeparatorPlacement.AtStart) != 0;
	}

	private static bool HasEnd(SeparatorPlacement placement)
	{
		return (placement & SeparatorPlacement.AtEnd) != 0;
	}

	private static void UpdateFieldResult(Field field, bool updateFirstSeparator)
	{
		if (field.z())
		{
			field.B3().A3(field, updateFirstSeparator);
		}
	}
}
