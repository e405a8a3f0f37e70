/*
 * Walks an encoded formula through the base reader and collects what its operands refer to into
 * the supplied cgs; every override returns false. Name references go through traceIfNot, which
 * parses the name's own definition with a child writer built by the private constructor, then adds
 * what that child found. A visited bit set, one bit per name entry, stops a name from being traced
 * twice. In array mode each child gets fresh bits, but all writers share one Hashtable holding the
 * result per name index.
 */
using System;
using System.Collections;

internal sealed class EncodedSegmentWriter : StatusReaderBase
{
	private readonly fkp[] emptyFormulas;

	private readonly EvalContext formula;

	private readonly cgs formulas;

	private readonly BitArrayBase visited;

	private readonly bool isArray;

	private readonly Hashtable cache;

	internal EncodedSegmentWriter(EvalContext formula, BinaryReader2 lexer, cgs formulas, bool isArray)
		: base(lexer)
	{
		emptyFormulas = new fkp[] { };
		this.formula = formula;
		this.formulas = formulas;
		visited = BitArrayBase.bglq(formula.mnj().bcvx().Count);
		this.isArray = isArray;
		this.cache = (isArray) ? new Hashtable() : null;
	}

	private EncodedSegmentWriter(EncodedSegmentWriter parent, cgs formulaCollection)
		: base(parent.awes.rqf())
	{
		emptyFormulas = parent.emptyFormulas;
		formula = new EvalContext(parent.formula);
		formulas = formulaCollection;
		// Outside array mode the child shares this bit set, so names marked while tracing nested
		// definitions stay marked for the parent.
		visited = (parent.isArray) ? BitArrayBase.bglq(parent.visited.GetLength()) : parent.visited;
		isArray = parent.isArray;
		cache = parent.cache;
	}

	internal EvalContext GetOwner()
	{
		return formula;
	}

	/// <summary>
	/// Clearing the bits lets later reads trace names again; in array mode those names are then
	/// answered from the cache.
	/// </summary>
	internal void ResetVisited()
	{
		visited.SetAllBits(false);
	}

	public override bool ReadExtendedOperand()
	{
		// A member reference is resolved only when the next byte is 25; the reader then advances
		// 14 bytes, otherwise 6.
		if (awes.btxz()[awes.btxr() + 1] == 25)
		{
			Cell2 ptg = new MemberReference(awes.btxz(), awes.btxr()).pef(formula);
			if (ptg.pvj())
			{
				formulas.aexn(new fkp(((ReferenceOperand2)ptg).bmhx(), formula));
			}
			awes.btxu(14);
		}
		else
		{
			awes.btxu(6);
		}
		return false;
	}

	public override bool SkipInstruction()
	{
		awes.btxt();
		traceIfNot(awes.btyh());
		return false;
	}

	public override bool DispatchIndexedCall()
	{
		awes.btxt();
		int ind, nameTableIndex;
		NameDefinition name;
		Cell2 ptg;
		int v1 = awes.btyg();
		ind = awes.btyh();
		// v1 selects a table entry that gives the name index; ind is either traced or used to pick
		// one of that name's items.
		nameTableIndex = formula.akqh.ytk.bcwl()[v1].bpbc;
		name = formula.akqh.ytk.bcwu()[nameTableIndex];
		if (name.aofx())
		{
			traceIfNot(ind);
		}
		else
		{
			ptg = CellReference3.apdn(((CellReference3)name.aofu()[ind]).apdj.rri, (EvalContext2)formula, nameTableIndex);
			if (ptg.pvj())
			{
				formulas.aexn(new fkp(((ReferenceOperand2)ptg).bmhx(), formula));
			}
		}
		return false;
	}

	private void traceIfNot(int ind)
	{
		if (visited[ind])
		{
			return;
		}
		// The name is marked before its definition is parsed, so a name reached again through the
		// same bit set is not parsed a second time.
		visited[ind] = true;
		if (isArray)
		{
			// A cached array, even an empty one, is replayed instead of parsing the definition
			// again.
			Object obj = cache[ind];
			if (obj != null)
			{
				fkp[] ftdAry = (fkp[])obj;
				if (ftdAry.Length != 0)
				{
					for (int i1 = 0; i1 < ftdAry.Length; i1++)
					{
						formulas.aexn(ftdAry[i1]);
					}
				}
				return;
			}
		}
		NameEntry entry = formula.akqh.ytk.bcvx()[ind];
		if (entry.bjdg.rri != null)
		{
			cgs found = new cgs();
			EncodedSegmentWriter form1 = new EncodedSegmentWriter(this, found);
			form1.formula.aisz();
			// The child reads the definition from offset 0 and collects into found, not into this
			// writer's collection.
			form1.awes.rqh(entry.bjdg.rri, 0, -1);
			form1.awes.btxj(form1);
			if (found.Count > 0)
			{
				if (isArray)
				{
					fkp[] ftdAry = new fkp[found.Count];
					for (int i1 = ftdAry.Length - 1; i1 > -1; i1--)
					{
						fkp item = found[i1];
						ftdAry[i1] = item;
						formulas.aexn(item);
					}
					cache.Add(ind, ftdAry);
					return;
				}
				// Found entries are added from last to first.
				for (int i1 = found.Count - 1; i1 > -1; i1--)
				{
					formulas.aexn(found[i1]);
				}
				return;
			}
		}
		if (isArray)
		{
			// An empty array records that the name yielded nothing, so later traces stop at the
			// cache lookup.
			cache.Add(ind, emptyFormulas);
		}
	}

	public override bool EmitCurrentValue()
	{
		formulas.aexn(new fkp(awes.rqr(), formula));
		return false;
	}

	public override bool EmitNextValue()
	{
		formulas.aexn(new fkp(awes.rqu().brjd(), formula));
		return false;
	}

	public override bool EmitFieldReference()
	{
		formulas.aexn(new fkp(awes.rqh(formula.bkye, (int)formula.bkyf), formula));
		return false;
	}

	public override bool EmitFieldValue()
	{
		formulas.aexn(new fkp(awes.rqm(formula.bkye, (int)formula.bkyf).brjd(), formula));
		return false;
	}

	public override bool EmitTypeReference()
	{
		formulas.aexn(new fkp(awes.rqh((EvalContext2)formula), formula));
		return false;
	}

	public override bool EmitTypeValue()
	{
		formulas.aexn(new fkp(awes.rqm((EvalContext2)formula).brjd(), formula));
		return false;
	}
}
