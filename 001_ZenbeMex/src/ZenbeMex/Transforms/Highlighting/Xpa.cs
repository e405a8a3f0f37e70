/*
 * Supplies one Pma rule set: which node kinds it applies to, and, for a row node, which nearby row
 * becomes the target passed to i together with the following node. FindTarget chooses between the
 * row from fa and a row one step further on, when both share the same parent. Pma1RIj also reports
 * true when a container's row and that row's ha() row together no longer fit the container's
 * bounds.
 */
namespace ZenbeMex.Transforms.Highlighting;

internal sealed class Xpa : Pma
{
	public Xpa()
	{
	}

	internal override bool Pma1RIn(ila node)
	{
		switch (node.gla1RIj())
		{
		case foa.Column:
			return true;
		case foa.Cell:
			return ((Vka)node).m().Pa();
		case foa.Note:
			return ((Bla)(object)node.gla1RIG(foa.Column)).L().v().ga() == 1;
		case foa.TextBox:
			return ((Vka)node).m().Pa();
		default:
			return false;
		}
	}

	internal override bool Pma1RId(Nla node, bool flag)
	{
		kna row = node as kna;
		if (row == null)
		{
			return false;
		}
		kna target = this.FindTarget(row);
		if (target == null)
		{
			return false;
		}
		Nla next = node.i();
		// The & evaluates both operands. When the target reports C() and flag is set, a following
		// node whose parent is a cell is replaced by that cell's gla1RIha().
		if (((gla)target).C() & flag && next.gla1RIk().gla1RIj() == foa.Cell)
		{
			next = ((jla)(object)next.gla1RIk()).gla1RIha();
		}
		return this.i(target, next, flag);
	}

	internal override bool Pma1RIo(jla container, Nla node, bool flag)
	{
		// The container argument is not used; the result depends only on the node and flag.
		return Pma1RId(node, flag);
	}

	internal override bool Pma1RIj(bool flag)
	{
		if (this.k(flag))
		{
			return true;
		}
		jla container = (object)bce as jla;
		if (bce.Vka1RIe().Gla1RIr() && container != null && container.gla1RIha().N())
		{
			kna row = (object)((hla)container).q() as kna;
			// int.MinValue is treated as an unset size, so the check runs only when both rows have
			// one. With sizes 30 and 25 and bounds 10 to 60, 55 exceeds 50 and the result is true.
			if (row != null && row.gla1RIK() != int.MinValue && row.ha() != null && row.ha().gla1RIK() != int.MinValue)
			{
				aoa bounds = container.ba();
				int available = bounds.G() - bounds.F();
				if (row.gla1RIK() + row.ha().gla1RIK() > available)
				{
					return true;
				}
			}
		}
		return false;
	}

	internal override bool Pma1RIm()
	{
		return true;
	}

	private kna FindTarget(kna row)
	{
		hla parent = row.gla1RIk();
		if (!row.ma().E().Qa())
		{
			return null;
		}
		kna previous = row.ga();
		if (this.IsExcluded(previous))
		{
			return null;
		}
		if (Pma.l(previous))
		{
			return null;
		}
		kna candidate = row.fa();
		// When previous.x().F() is false, only the fa row is considered, and null is returned if
		// it is unusable. Otherwise an unusable fa row can still be returned when no alternative
		// applies.
		if (!((gla)previous).x().F())
		{
			if (!this.IsUsable(candidate))
			{
				return null;
			}
			return candidate;
		}
		kna alternative = candidate.ia();
		if (alternative != null)
		{
			alternative = alternative.fa();
		}
		if (alternative == null)
		{
			return candidate;
		}
		if ((object)alternative.gla1RIk() != (object)parent)
		{
			return candidate;
		}
		if (this.IsUsable(alternative) && !this.IsAlignedWithPrevious(alternative))
		{
			return alternative;
		}
		return candidate;
	}

	private bool IsAlignedWithPrevious(kna row)
	{
		if (row.gla1RIk().gla1RIj() != foa.Column || ((Bla)(object)row.gla1RIk()).n())
		{
			return false;
		}
		Bla column = (Bla)(object)row.gla1RIk();
		int index = column.i();
		int[] positions = column.L().v().gb();
		// A row counts as aligned when the column's position entry at its own index equals the
		// entry just before it.
		return !((hla)column.G()).l() && positions[index - 1] == positions[index];
	}

	private bool IsUsable(kna row)
	{
		return row != null && (row.E() || ((gla)row).C());
	}

	private bool IsExcluded(kna row)
	{
		if (row.F())
		{
			return true;
		}
		if (row.ha().aa())
		{
			return true;
		}
		return false;
	}
}
