/*
 * Resolves the effective format of one cell by collecting the conditional rules whose ranges cover
 * it, evaluating them in ascending arqb order, and layering what matches over the cell's base
 * format. CollectConditionalFormat selects and sorts the rules and calls EvaluateCondition for
 * each one. It folds plain-format results together with MergeFormattingConditional and puts icon,
 * bar and gradient results into a hashtable; ResolveCellFormat then overlays the merged format
 * onto the base with ApplyFormatting. The other merge methods copy selected parts of one
 * CellFormat7 into another. They differ in whether they overwrite or only fill slots the target
 * lacks, and in which guards or masks they honour. GetBorderChannel and SetBorderChannel read and
 * write four 8-bit channels packed into one int, which MergeWithFlags updates as it copies
 * borders.
 */
using System;
using System.Collections;
internal sealed class CellFormatMerger
{
	/// <summary>
	/// Produces a FormatResult whose bszz always holds a format to use, even when no rule applies.
	/// The result also carries any merged conditional format in bszy and any non-format results
	/// collected along the way.
	/// </summary>
	public static FormatResult ResolveCellFormat(RangeContext context, BorderFlags3 flags, int kindMask)
	{
		// A null result means no rule was selected, a matching rule stopped evaluation without a
		// format, or the sheet's layout check rejected the cell. In each of those cases the plain
		// base format is returned.
		FormatResult result = CollectConditionalFormat(context, flags, kindMask);
		CellFormat7 baseFormat = context.aaqa;
		if (result == null)
		{
			return new FormatResult(null, null, baseFormat);
		}
		// Rules matched, but they produced only hashtable entries (icon, bar or gradient) and no
		// merged format, so there is nothing to overlay and the base stays as it is.
		if (result.bszy == null)
		{
			result.bszz = baseFormat;
			return result;
		}
		CellFormat7 overlay = result.bszy;
		// When aapz is false, the overlay is written straight into context.aaqa. When it is true,
		// a new CellFormat7 is built from aapr.aihd(), given aaqa through bmjm, and then modified
		// instead of aaqa.
		if (context.aapz)
		{
			baseFormat = new CellFormat7(context.aapr.aihd());
			baseFormat.bmjm(context.aaqa, (CopyContext)null);
		}
		// ApplyFormatting overwrites every part the overlay carries, so a conditional value always
		// wins over the base value for the same part.
		ApplyFormatting(baseFormat, overlay);
		result.bszz = baseFormat;
		return result;
	}

	/// <summary>
	/// Builds a fresh evaluation context for the sheet with caqg on and caqh off.
	/// CollectConditionalFormat treats a context made here as its own and disposes it before
	/// returning.
	/// </summary>
	internal static EvalContext CreateContext(Worksheet3 sheet, ContextKind kind)
	{
		CalculationOptions options = new CalculationOptions();
		options.caqg = true;
		options.caqh = false;
		return new EvalContext(sheet, ContextKind.Text, options);
	}

	/// <summary>
	/// Overwriting merge. Each group of parts is copied only when the source has the group's flag
	/// value and also passes that group's own predicate (bmkh, bmkj, bmkk, bmki or bmkg). The
	/// 524288 part has no predicate. Unlike ApplyFormatting, it never touches bmlb or the bmln
	/// block.
	/// </summary>
	internal static void MergeFormatting(CellFormat7 target, CellFormat7 source)
	{
		// The group test uses 31 and the individual tests use 1 to 8. Each bmkp member copied here
		// is taken from the source's bmkp and written to the target's bmkp.
		if (source.bmjm((BorderFlags3)31u) && source.bmkh())
		{
			if (source.bmjm((BorderFlags3)2u))
			{
				target.bmkp().tij(source.bmkp().tjc(), true, source.bmkp().tjq());
			}
			if (source.bmjm((BorderFlags3)1u))
			{
				target.bmkp().tit(source.bmkp().tiz());
			}
			if (source.bmjm((BorderFlags3)3u))
			{
				target.bmkp().tiz(source.bmkp());
				target.bmjl((BorderFlags3)3u);
			}
			if (source.bmjm((BorderFlags3)5u))
			{
				target.bmkp().tig(source.bmkp().tin());
			}
			if (source.bmjm((BorderFlags3)4u))
			{
				target.bmkp().tip(source.bmkp().tio());
			}
			if (source.bmjm((BorderFlags3)6u))
			{
				target.bmkp().tig(source.bmkp().tja());
			}
			if (source.bmjm((BorderFlags3)8u))
			{
				target.bmkp().tip(source.bmkp().tit());
			}
			if (source.bmjm((BorderFlags3)7u))
			{
				target.bmkp().tit(source.bmkp().tis());
			}
		}
		// Six border sides are copied one by one, each side with its own flag value. The side is
		// copied with uvw, and bmjl is then called on the target with the same value.
		if (source.bmjm((BorderFlags3)16224u) && source.bmkj())
		{
			if (source.bmjm((BorderFlags3)256u))
			{
				target.bmju()[BorderSide.LeftBorder].uvw(source.bmju()[BorderSide.LeftBorder]);
				target.bmjl((BorderFlags3)256u);
			}
			if (source.bmjm((BorderFlags3)512u))
			{
				target.bmju()[BorderSide.RightBorder].uvw(source.bmju()[BorderSide.RightBorder]);
				target.bmjl((BorderFlags3)512u);
			}
			if (source.bmjm((BorderFlags3)1024u))
			{
				target.bmju()[BorderSide.TopBorder].uvw(source.bmju()[BorderSide.TopBorder]);
				target.bmjl((BorderFlags3)1024u);
			}
			if (source.bmjm((BorderFlags3)2048u))
			{
				target.bmju()[BorderSide.BottomBorder].uvw(source.bmju()[BorderSide.BottomBorder]);
				target.bmjl((BorderFlags3)2048u);
			}
			if (source.bmjm((BorderFlags3)8192u))
			{
				target.bmju()[BorderSide.DiagonalUp].uvw(source.bmju()[BorderSide.DiagonalUp]);
				target.bmjl((BorderFlags3)8192u);
			}
			if (source.bmjm((BorderFlags3)4096u))
			{
				target.bmju()[BorderSide.DiagonalDown].uvw(source.bmju()[BorderSide.DiagonalDown]);
				target.bmjl((BorderFlags3)4096u);
			}
		}
		// 29360128 is the sum of 4194304, 8388608 and 16777216, the three values tested inside
		// this block.
		if (source.bmjm((BorderFlags3)29360128u) && source.bmkk())
		{
			if (source.bmjm((BorderFlags3)4194304u))
			{
				target.bmjm(source.bmjs());
			}
			if (source.bmjm((BorderFlags3)8388608u))
			{
				target.bmip.anis(source.bmip);
				target.bmjl((BorderFlags3)8388608u);
			}
			// If the target's bmjs is 0 or 1, the source's bmio lands in the target's bmip, bmjs
			// is set to 1, and 8388608 is recorded. Any other target bmjs keeps bmio in bmio and
			// records 16777216.
			if (source.bmjm((BorderFlags3)16777216u))
			{
				if ((int)target.bmjs() == 0 || target.bmjs() == (BorderStyle4)1)
				{
					target.bmjm((BorderStyle4)1);
					target.bmip.anis(source.bmio);
					target.bmjl((BorderFlags3)8388608u);
				}
				else
				{
					target.bmio.anis(source.bmio);
					target.bmjl((BorderFlags3)16777216u);
				}
			}
		}
		// Checked without a source predicate, unlike every other group in this method.
		if (source.bmjm((BorderFlags3)524288u))
		{
			target.bmkn(source.bmkt());
		}
		if (source.bmjm((BorderFlags3)32768u) && source.bmki())
		{
			target.bmjm(source.bmkr());
		}
		if (source.bmjm((BorderFlags3)65536u) && source.bmki())
		{
			target.bmjl(source.bmks());
		}
		if (source.bmjm((BorderFlags3)262144u) && source.bmki())
		{
			target.bmjz(source.bmkq());
		}
		if (source.bmjm((BorderFlags3)131072u) && source.bmki())
		{
			target.bmjo(source.bmkm());
		}
		if (source.bmjm((BorderFlags3)16384u) && source.bmkg())
		{
			target.bmjn(source.bmkz());
			target.bmkm(source.bmkv());
		}
	}

	/// <summary>
	/// Unconditional overlay used by ResolveCellFormat. It overwrites each part the source flags,
	/// with no fill-only test and no extra predicates, and it also carries bmln state across.
	/// </summary>
	internal static void ApplyFormatting(CellFormat7 target, CellFormat7 source)
	{
		// Same copy sequence as in MergeFormatting, minus the bmkh guard.
		if (source.bmjm((BorderFlags3)31u))
		{
			if (source.bmjm((BorderFlags3)2u))
			{
				target.bmkp().tij(source.bmkp().tjc(), true, source.bmkp().tjq());
			}
			if (source.bmjm((BorderFlags3)1u))
			{
				target.bmkp().tit(source.bmkp().tiz());
			}
			if (source.bmjm((BorderFlags3)3u))
			{
				target.bmkp().tiz(source.bmkp());
				target.bmjl((BorderFlags3)3u);
			}
			if (source.bmjm((BorderFlags3)5u))
			{
				target.bmkp().tig(source.bmkp().tin());
			}
			if (source.bmjm((BorderFlags3)4u))
			{
				target.bmkp().tip(source.bmkp().tio());
			}
			if (source.bmjm((BorderFlags3)6u))
			{
				target.bmkp().tig(source.bmkp().tja());
			}
			if (source.bmjm((BorderFlags3)8u))
			{
				target.bmkp().tip(source.bmkp().tit());
			}
			if (source.bmjm((BorderFlags3)7u))
			{
				target.bmkp().tit(source.bmkp().tis());
			}
		}
		// Borders go through MergeBorders, which returns at once when the source lacks 16224.
		MergeBorders(target, source);
		if (source.bmjm((BorderFlags3)29360128u))
		{
			// Any target bmln state is cleared with bmlb(false) as soon as the source brings any
			// of the three 29360128 parts. The bmln block further down can set it again.
			if (target.bmln())
			{
				target.bmlb(false);
			}
			if (source.bmjm((BorderFlags3)4194304u))
			{
				target.bmjm(source.bmjs());
			}
			if (source.bmjm((BorderFlags3)8388608u))
			{
				target.bmip.anis(source.bmip);
				target.bmjl((BorderFlags3)8388608u);
				// Copying only bmip into a target whose bmjs is 0 also sets bmjs to 1, unless the
				// source supplies its own bmjs (4194304) or the 16777216 part, which set bmjs
				// themselves.
				if ((int)target.bmjs() == 0 && !source.bmjm((BorderFlags3)4194304u) && !source.bmjm((BorderFlags3)16777216u))
				{
					target.bmjm((BorderStyle4)1);
				}
			}
			// For a target whose bmjs is 0 or 1, the source's bmio is moved into bmip. bmjs is
			// forced to 1 only when the source gave no explicit bmjs, so a copied 4194304 value is
			// kept.
			if (source.bmjm((BorderFlags3)16777216u))
			{
				if ((int)target.bmjs() == 0 || target.bmjs() == (BorderStyle4)1)
				{
					target.bmlb(false);
					if (!source.bmjm((BorderFlags3)4194304u))
					{
						target.bmjm((BorderStyle4)1);
					}
					target.bmip.anis(source.bmio);
					target.bmjl((BorderFlags3)8388608u);
				}
				else
				{
					target.bmio.anis(source.bmio);
					target.bmjl((BorderFlags3)16777216u);
				}
			}
		}
		// This runs after the 29360128 block, so a source with bmln overrides whatever that block
		// just wrote. It sets bmlb, copies four values, and records both 8388608 and 16777216.
		if (source.bmln())
		{
			target.bmlb(true);
			target.bmkn(source.bmlh());
			target.bmjm(source.bmlo());
			target.bmjl(source.bmka());
			target.bmjl((BorderFlags3)8388608u);
			target.bmjm(source.bmjy());
			target.bmjl((BorderFlags3)16777216u);
		}
		if (source.bmjm((BorderFlags3)32768u))
		{
			target.bmjm(source.bmkr());
		}
		if (source.bmjm((BorderFlags3)65536u))
		{
			target.bmjl(source.bmks());
		}
		if (source.bmjm((BorderFlags3)262144u))
		{
			target.bmjz(source.bmkq());
		}
		if (source.bmjm((BorderFlags3)131072u))
		{
			target.bmjo(source.bmkm());
		}
		if (source.bmjm((BorderFlags3)16384u))
		{
			target.bmjn(source.bmkz());
			target.bmkm(source.bmkv());
		}
		if (source.bmjm((BorderFlags3)524288u))
		{
			target.bmkn(source.bmkt());
		}
	}

	/// <summary>
	/// Overwrites each border side the source flags and records the same flag on the target. Sides
	/// the source does not flag keep their target values.
	/// </summary>
	internal static void MergeBorders(CellFormat7 target, CellFormat7 source)
	{
		if (!source.bmjm((BorderFlags3)16224u))
		{
			return;
		}
		if (source.bmjm((BorderFlags3)256u))
		{
			target.bmju()[BorderSide.LeftBorder].uvw(source.bmju()[BorderSide.LeftBorder]);
			target.bmjl((BorderFlags3)256u);
		}
		if (source.bmjm((BorderFlags3)512u))
		{
			target.bmju()[BorderSide.RightBorder].uvw(source.bmju()[BorderSide.RightBorder]);
			target.bmjl((BorderFlags3)512u);
		}
		if (source.bmjm((BorderFlags3)1024u))
		{
			target.bmju()[BorderSide.TopBorder].uvw(source.bmju()[BorderSide.TopBorder]);
			target.bmjl((BorderFlags3)1024u);
		}
		if (source.bmjm((BorderFlags3)2048u))
		{
			target.bmju()[BorderSide.BottomBorder].uvw(source.bmju()[BorderSide.BottomBorder]);
			target.bmjl((BorderFlags3)2048u);
		}
		if (source.bmjm((BorderFlags3)8192u))
		{
			target.bmju()[BorderSide.DiagonalUp].uvw(source.bmju()[BorderSide.DiagonalUp]);
			target.bmjl((BorderFlags3)8192u);
		}
		if (source.bmjm((BorderFlags3)4096u))
		{
			target.bmju()[BorderSide.DiagonalDown].uvw(source.bmju()[BorderSide.DiagonalDown]);
			target.bmjl((BorderFlags3)4096u);
		}
	}

	/// <summary>
	/// Fill-only merge used to accumulate conditional formats. Each part is copied only when the
	/// target has not already recorded that part, so the first rule to supply a part keeps it.
	/// skipBorders leaves the border group out completely.
	/// </summary>
	internal static void MergeFormattingConditional(CellFormat7 target, CellFormat7 source, bool skipBorders)
	{
		if (source.bmjm((BorderFlags3)31u))
		{
			if (source.bmjm((BorderFlags3)2u) && !target.bmjm((BorderFlags3)2u))
			{
				target.bmkp().tij(source.bmkp().tjc(), true, source.bmkp().tjq());
			}
			if (source.bmjm((BorderFlags3)1u) && !target.bmjm((BorderFlags3)1u))
			{
				target.bmkp().tit(source.bmkp().tiz());
			}
			if (source.bmjm((BorderFlags3)3u) && !target.bmjm((BorderFlags3)3u))
			{
				target.bmkp().tiz(source.bmkp());
				target.bmjl((BorderFlags3)3u);
			}
			if (source.bmjm((BorderFlags3)5u) && !target.bmjm((BorderFlags3)5u))
			{
				target.bmkp().tig(source.bmkp().tin());
			}
			if (source.bmjm((BorderFlags3)4u) && !target.bmjm((BorderFlags3)4u))
			{
				target.bmkp().tip(source.bmkp().tio());
			}
			if (source.bmjm((BorderFlags3)6u) && !target.bmjm((BorderFlags3)6u))
			{
				target.bmkp().tig(source.bmkp().tja());
			}
			if (source.bmjm((BorderFlags3)8u) && !target.bmjm((BorderFlags3)8u))
			{
				target.bmkp().tip(source.bmkp().tit());
			}
			if (source.bmjm((BorderFlags3)7u) && !target.bmjm((BorderFlags3)7u))
			{
				target.bmkp().tit(source.bmkp().tis());
			}
		}
		// skipBorders is tested only here. CollectConditionalFormat always passes false.
		if (source.bmjm((BorderFlags3)16224u) && !skipBorders)
		{
			if (source.bmjm((BorderFlags3)256u) && !target.bmjm((BorderFlags3)256u))
			{
				target.bmju()[BorderSide.LeftBorder].uvw(source.bmju()[BorderSide.LeftBorder]);
				target.bmjl((BorderFlags3)256u);
			}
			if (source.bmjm((BorderFlags3)512u) && !target.bmjm((BorderFlags3)512u))
			{
				target.bmju()[BorderSide.RightBorder].uvw(source.bmju()[BorderSide.RightBorder]);
				target.bmjl((BorderFlags3)512u);
			}
			if (source.bmjm((BorderFlags3)1024u) && !target.bmjm((BorderFlags3)1024u))
			{
				target.bmju()[BorderSide.TopBorder].uvw(source.bmju()[BorderSide.TopBorder]);
				target.bmjl((BorderFlags3)1024u);
			}
			if (source.bmjm((BorderFlags3)2048u) && !target.bmjm((BorderFlags3)2048u))
			{
				target.bmju()[BorderSide.BottomBorder].uvw(source.bmju()[BorderSide.BottomBorder]);
				target.bmjl((BorderFlags3)2048u);
			}
			if (source.bmjm((BorderFlags3)8192u) && !target.bmjm((BorderFlags3)8192u))
			{
				target.bmju()[BorderSide.DiagonalUp].uvw(source.bmju()[BorderSide.DiagonalUp]);
				target.bmjl((BorderFlags3)8192u);
			}
			if (source.bmjm((BorderFlags3)4096u) && !target.bmjm((BorderFlags3)4096u))
			{
				target.bmju()[BorderSide.DiagonalDown].uvw(source.bmju()[BorderSide.DiagonalDown]);
				target.bmjl((BorderFlags3)4096u);
			}
		}
		if (source.bmjm((BorderFlags3)29360128u))
		{
			// The bmln block sits inside this branch, so it is copied only together with a bmjs
			// value the target did not have.
			if (source.bmjm((BorderFlags3)4194304u) && !target.bmjm((BorderFlags3)4194304u))
			{
				target.bmjm(source.bmjs());
				if (source.bmln())
				{
					target.bmlb(true);
					target.bmkn(source.bmlh());
					target.bmjm(source.bmlo());
					target.bmjl(source.bmka());
					target.bmjl((BorderFlags3)8388608u);
					target.bmjm(source.bmjy());
					target.bmjl((BorderFlags3)16777216u);
				}
			}
			// The bmip and bmio handling below is skipped for bmln sources.
			if (!source.bmln())
			{
				bool flag = false;
				// bmip is copied alone only when the source's own bmis is neither 0 nor 1 and the
				// target has no 8388608 yet. flag remembers that this call did the copy.
				if (source.bmjm((BorderFlags3)8388608u) && source.bmis != (BorderStyle4)1 && source.bmis != (BorderStyle4)0 && !target.bmjm((BorderFlags3)8388608u))
				{
					flag = true;
					target.bmip.anis(source.bmip);
					target.bmjl((BorderFlags3)8388608u);
				}
				if (source.bmjm((BorderFlags3)16777216u))
				{
					if ((int)target.bmjs() == 0 || target.bmjs() == (BorderStyle4)1)
					{
						// The target's bmip is replaced by the source's bmio when this call has
						// just written bmip, or when nothing has filled bmip yet. A bmip filled by
						// an earlier source is left alone.
						if (flag || !target.bmjm((BorderFlags3)8388608u))
						{
							target.bmlb(false);
							if (!target.bmjm((BorderFlags3)4194304u))
							{
								target.bmjm((BorderStyle4)1);
							}
							target.bmip.anis(source.bmio);
							target.bmjl((BorderFlags3)8388608u);
						}
					}
					else if (!target.bmjm((BorderFlags3)16777216u))
					{
						target.bmio.anis(source.bmio);
						target.bmjl((BorderFlags3)16777216u);
					}
				}
			}
		}
		if (source.bmjm((BorderFlags3)32768u) && !target.bmjm((BorderFlags3)32768u))
		{
			target.bmjm(source.bmkr());
		}
		if (source.bmjm((BorderFlags3)65536u) && !target.bmjm((BorderFlags3)65536u))
		{
			target.bmjl(source.bmks());
		}
		if (source.bmjm((BorderFlags3)262144u) && !target.bmjm((BorderFlags3)262144u))
		{
			target.bmjz(source.bmkq());
		}
		if (source.bmjm((BorderFlags3)131072u) && !target.bmjm((BorderFlags3)262144u))
		{
			target.bmjo(source.bmkm());
		}
		// 128 is additive rather than fill-only: the source's bmkn is added to the target's
		// current bmkm. It applies even when the target already recorded 128.
		if (source.bmjm((BorderFlags3)128u))
		{
			// The sum is clamped at 0. Example: target 3, source -5 gives -2, which becomes 0 and
			// is applied.
			int num = target.bmkm() + source.bmkn();
			num = ((num >= 0) ? num : 0);
			// Sums of 250 or more are dropped without change. Example: target 200, source 60 gives
			// 260, so the target keeps 200.
			if (num < 250)
			{
				target.bmjo(num);
			}
		}
		if (source.bmjm((BorderFlags3)16384u) && !target.bmjm((BorderFlags3)16384u))
		{
			target.bmjn(source.bmkz());
			target.bmkm(source.bmkv());
		}
	}

	/// <summary>
	/// Writes the source's font parts straight into a FontSpec rather than into a CellFormat7. It
	/// skips any part font.tig reports as already present, so values already in the font win.
	/// </summary>
	internal static void ApplyStyleToTarget(FontSpec font, CellFormat7 source, CellFormat7 reference)
	{
		if (source.bmjm((BorderFlags3)2u) && !font.tig((BorderFlags3)2u))
		{
			font.tij(source.bmkp().tjc(), true, source.bmkp().tjq());
		}
		if (source.bmjm((BorderFlags3)1u) && !font.tig((BorderFlags3)1u))
		{
			font.tit(source.bmkp().tiz());
		}
		// Part 3 is not gated by tig. It is copied when anii, comparing the font's tii with the
		// reference's tii, returns true; after copying, tip(3) is called on the font.
		if (source.bmjm((BorderFlags3)3u) && font.tii().anii(reference.bmkp().tii()))
		{
			font.tiz(source.bmkp());
			font.tip((BorderFlags3)3u);
		}
		if (source.bmjm((BorderFlags3)5u) && !font.tig((BorderFlags3)5u))
		{
			font.tig(source.bmkp().tin());
		}
		if (source.bmjm((BorderFlags3)4u) && !font.tig((BorderFlags3)4u))
		{
			font.tip(source.bmkp().tio());
		}
		if (source.bmjm((BorderFlags3)6u) && !font.tig((BorderFlags3)6u))
		{
			font.tig(source.bmkp().tja());
		}
		if (source.bmjm((BorderFlags3)8u) && !font.tig((BorderFlags3)8u))
		{
			font.tip(source.bmkp().tit());
		}
		if (source.bmjm((BorderFlags3)7u) && !font.tig((BorderFlags3)7u))
		{
			font.tit(source.bmkp().tis());
		}
	}

	/// <summary>
	/// 234881023 is the mask value CollectConditionalFormat also treats as selecting every rule.
	/// </summary>
	internal static void MergeAll(CellFormat7 target, CellFormat7 source, CellFormat7 reference)
	{
		MergeWithMask(target, source, reference, (BorderFlags3)234881023u);
	}

	/// <summary>
	/// Mask-filtered merge. A part is touched only when its bit is in mask and the source has it.
	/// Most parts are fill-only, but 16777216, the bmln block and the 4161664 group overwrite. A
	/// null source leaves the target unchanged.
	/// </summary>
	internal static void MergeWithMask(CellFormat7 target, CellFormat7 source, CellFormat7 reference, BorderFlags3 mask)
	{
		if (source == null)
		{
			return;
		}
		if ((mask & (BorderFlags3)31u) != 0 && source.bmjm((BorderFlags3)31u))
		{
			if ((mask & (BorderFlags3)2u) != 0 && source.bmjm((BorderFlags3)2u) && !target.bmjm((BorderFlags3)2u))
			{
				target.bmkp().tij(source.bmkp().tjc(), true, source.bmkp().tjq());
			}
			if ((mask & (BorderFlags3)1u) != 0 && source.bmjm((BorderFlags3)1u) && !target.bmjm((BorderFlags3)1u))
			{
				target.bmkp().tit(source.bmkp().tiz());
			}
			// Part 3 is filled when the target has no bmko at all, or when anii reports that its
			// tii matches the reference's tii.
			if ((mask & (BorderFlags3)3u) != 0 && source.bmjm((BorderFlags3)3u) && (target.bmko() == null || target.bmko().tii().anii(reference.bmkp().tii())))
			{
				target.bmkp().tiz(source.bmkp());
				target.bmjl((BorderFlags3)3u);
			}
			if ((mask & (BorderFlags3)5u) != 0 && source.bmjm((BorderFlags3)5u) && !target.bmjm((BorderFlags3)5u))
			{
				target.bmkp().tig(source.bmkp().tin());
			}
			if ((mask & (BorderFlags3)4u) != 0 && source.bmjm((BorderFlags3)4u) && !target.bmjm((BorderFlags3)4u))
			{
				target.bmkp().tip(source.bmkp().tio());
			}
			if ((mask & (BorderFlags3)6u) != 0 && source.bmjm((BorderFlags3)6u) && !target.bmjm((BorderFlags3)6u))
			{
				target.bmkp().tig(source.bmkp().tja());
			}
			if ((mask & (BorderFlags3)8u) != 0 && source.bmjm((BorderFlags3)8u) && !target.bmjm((BorderFlags3)8u))
			{
				target.bmkp().tip(source.bmkp().tit());
			}
			if ((mask & (BorderFlags3)7u) != 0 && source.bmjm((BorderFlags3)7u) && !target.bmjm((BorderFlags3)7u))
			{
				target.bmkp().tit(source.bmkp().tis());
			}
		}
		if ((mask & (BorderFlags3)16224u) != 0 && source.bmjm((BorderFlags3)16224u))
		{
			if ((mask & (BorderFlags3)256u) != 0 && source.bmjm((BorderFlags3)256u) && !target.bmjm((BorderFlags3)256u))
			{
				target.bmju()[BorderSide.LeftBorder].uvw(source.bmju()[BorderSide.LeftBorder]);
				target.bmjl((BorderFlags3)256u);
			}
			if ((mask & (BorderFlags3)512u) != 0 && source.bmjm((BorderFlags3)512u) && !target.bmjm((BorderFlags3)512u))
			{
				target.bmju()[BorderSide.RightBorder].uvw(source.bmju()[BorderSide.RightBorder]);
				target.bmjl((BorderFlags3)512u);
			}
			if ((mask & (BorderFlags3)1024u) != 0 && source.bmjm((BorderFlags3)1024u) && !target.bmjm((BorderFlags3)1024u))
			{
				target.bmju()[BorderSide.TopBorder].uvw(source.bmju()[BorderSide.TopBorder]);
				target.bmjl((BorderFlags3)1024u);
			}
			if ((mask & (BorderFlags3)2048u) != 0 && source.bmjm((BorderFlags3)2048u) && !target.bmjm((BorderFlags3)2048u))
			{
				target.bmju()[BorderSide.BottomBorder].uvw(source.bmju()[BorderSide.BottomBorder]);
				target.bmjl((BorderFlags3)2048u);
			}
			if ((mask & (BorderFlags3)8192u) != 0 && source.bmjm((BorderFlags3)8192u) && !target.bmjm((BorderFlags3)8192u))
			{
				target.bmju()[BorderSide.DiagonalUp].uvw(source.bmju()[BorderSide.DiagonalUp]);
				target.bmjl((BorderFlags3)8192u);
			}
			if ((mask & (BorderFlags3)4096u) != 0 && source.bmjm((BorderFlags3)4096u) && !target.bmjm((BorderFlags3)4096u))
			{
				target.bmju()[BorderSide.DiagonalDown].uvw(source.bmju()[BorderSide.DiagonalDown]);
				target.bmjl((BorderFlags3)4096u);
			}
		}
		if ((mask & (BorderFlags3)29360128u) != 0 && source.bmjm((BorderFlags3)29360128u))
		{
			// bmjs is taken only while the target's bmis still equals the reference's bmis, so a
			// value the target had changed from the reference is kept.
			if ((mask & (BorderFlags3)4194304u) != 0 && source.bmjm((BorderFlags3)4194304u) && target.bmis == reference.bmis)
			{
				target.bmjm(source.bmjs());
			}
			if ((mask & (BorderFlags3)8388608u) != 0 && source.bmjm((BorderFlags3)8388608u) && !target.bmjm((BorderFlags3)8388608u))
			{
				target.bmip.anis(source.bmip);
				target.bmjl((BorderFlags3)8388608u);
			}
			// This part overwrites even if the target already holds it. With a target bmjs of 0 or
			// 1, it also clears bmlb and forces bmjs to 1.
			if ((mask & (BorderFlags3)16777216u) != 0 && source.bmjm((BorderFlags3)16777216u))
			{
				if ((int)target.bmjs() == 0 || target.bmjs() == (BorderStyle4)1)
				{
					target.bmlb(false);
					target.bmjm((BorderStyle4)1);
					target.bmip.anis(source.bmio);
					target.bmjl((BorderFlags3)8388608u);
				}
				else
				{
					target.bmio.anis(source.bmio);
					target.bmjl((BorderFlags3)16777216u);
				}
			}
		}
		// Gated only by the 29360128 group bit in mask, not by the source's 29360128 flags.
		if ((mask & (BorderFlags3)29360128u) != 0 && source.bmln())
		{
			target.bmlb(true);
			target.bmkn(source.bmlh());
			target.bmjm(source.bmlo());
			target.bmjl(source.bmka());
			target.bmjl((BorderFlags3)8388608u);
			target.bmjm(source.bmjy());
			target.bmjl((BorderFlags3)16777216u);
		}
		// Only the group bit test applies here: 4161664 includes 32768, 131072 and 262144. Each of
		// those is copied as an overwrite whenever the source has it, with no per-part mask or
		// fill-only check.
		if ((mask & (BorderFlags3)4161664u) != 0)
		{
			if (source.bmjm((BorderFlags3)32768u))
			{
				target.bmjm(source.bmkr());
			}
			if (source.bmjm((BorderFlags3)262144u))
			{
				target.bmjz(source.bmkq());
			}
			if (source.bmjm((BorderFlags3)131072u))
			{
				target.bmjo(source.bmkm());
			}
		}
		if ((mask & (BorderFlags3)16384u) != 0 && source.bmjm((BorderFlags3)16384u))
		{
			target.bmjn(source.bmkz());
			target.bmkm(source.bmkv());
		}
	}

	/// <summary>
	/// Reads one 8-bit channel, selected by side, from packed. The byte 255 means unset and comes
	/// back as -1. Example: for 0x12345678, Left is 0x78 (120), Right is 0x56 (86), Top is 0x34
	/// (52) and Bottom is 0x12 (18).
	/// </summary>
	internal static int GetBorderChannel(int packed, BorderSide side)
	{
		int num = -1;
		switch (side)
		{
		case BorderSide.LeftBorder:
			num = (packed & 0xFF);
			break;
		case BorderSide.RightBorder:
			num = ((packed >> 8) & 0xFF);
			break;
		case BorderSide.TopBorder:
			num = (packed >> 16) & 0xFF;
			break;
		case BorderSide.BottomBorder:
			// The right shift on a negative int fills with ones. The 0xFF mask removes them, so
			// Bottom of 0xFF000000 is 255 and therefore -1.
			num = (packed >> 24) & 0xFF;
			break;
		default:
			// Only the four straight sides are packed, so diagonals and any other side throw.
			throw new FormulaException(ErrorKind.InvalidOperator, StringPool.Lookup(-187700522));
		}
		if (num != 255)
		{
			return num;
		}
		return -1;
	}

	/// <summary>
	/// Inverse of GetBorderChannel. A negative value writes 0xFF, the unset marker, into the chosen
	/// byte; any other value replaces that byte and leaves the other three as they were. Example:
	/// SetBorderChannel(-1, Left, 7) gives 0xFFFFFF07.
	/// </summary>
	internal static int SetBorderChannel(int packed, BorderSide side, int value)
	{
		switch (side)
		{
		case BorderSide.LeftBorder:
			if (value < 0)
			{
				return packed | 0xFF;
			}
			return (int)(packed & 0xFFFFFF00u) | value;
		case BorderSide.RightBorder:
			if (value < 0)
			{
				return packed | 0xFF00;
			}
			return (int)(packed & 0xFFFF00FF) | (value << 8);
		case BorderSide.TopBorder:
			if (value < 0)
			{
				return packed | 0xFF0000;
			}
			return (int)(packed & 0xFF00FFFF) | (value << 16);
		case BorderSide.BottomBorder:
			if (value < 0)
			{
				// 0xFF000000 does not fit in an int, so the OR is done in long and cast back,
				// which yields a negative int.
				return (int)((long)packed | 4278190080L);
			}
			// Masking with 0xFFFFFF clears the old top byte before the new value is shifted in.
			return (packed & 0xFFFFFF) | (value << 24);
		default:
			throw new FormulaException(ErrorKind.InvalidOperator, StringPool.Lookup(-187700522));
		}
	}

	/// <summary>
	/// Overwriting merge that also tracks which border sides it wrote. Each side written sets its
	/// channel in packed to borderValue, and the updated packed is returned. The caller must keep
	/// the return value, because packed is passed by value.
	/// </summary>
	internal static int MergeWithFlags(CellFormat7 target, CellFormat7 source, BorderOptions options, int borderValue, int packed)
	{
		int num = packed;
		if (source.bmjm((BorderFlags3)31u))
		{
			if (source.bmjm((BorderFlags3)2u))
			{
				target.bmkp().tij(source.bmkp().tjc(), true, source.bmkp().tjq());
			}
			if (source.bmjm((BorderFlags3)1u))
			{
				target.bmkp().tit(source.bmkp().tiz());
			}
			if (source.bmjm((BorderFlags3)3u))
			{
				target.bmkp().tiz(source.bmkp());
				target.bmjl((BorderFlags3)3u);
			}
			if (source.bmjm((BorderFlags3)5u))
			{
				target.bmkp().tig(source.bmkp().tin());
			}
			if (source.bmjm((BorderFlags3)4u))
			{
				target.bmkp().tip(source.bmkp().tio());
			}
			if (source.bmjm((BorderFlags3)6u))
			{
				target.bmkp().tig(source.bmkp().tja());
			}
			if (source.bmjm((BorderFlags3)8u))
			{
				target.bmkp().tip(source.bmkp().tit());
			}
			if (source.bmjm((BorderFlags3)7u))
			{
				target.bmkp().tit(source.bmkp().tis());
			}
		}
		if (source.bmjm((BorderFlags3)16224u))
		{
			// A side is copied only when the source flags it and its options switch (kxs, kxt,
			// kxq, kxr) is on. Example: with only kxs, a source flagging 256, borderValue 7 and
			// packed -1, the result is 0xFFFFFF07.
			if (source.bmjm((BorderFlags3)256u) && options.kxs)
			{
				target.bmju()[BorderSide.LeftBorder].uvw(source.bmju()[BorderSide.LeftBorder]);
				num = SetBorderChannel(num, BorderSide.LeftBorder, borderValue);
				target.bmjl((BorderFlags3)256u);
			}
			if (source.bmjm((BorderFlags3)512u) && options.kxt)
			{
				target.bmju()[BorderSide.RightBorder].uvw(source.bmju()[BorderSide.RightBorder]);
				num = SetBorderChannel(num, BorderSide.RightBorder, borderValue);
				target.bmjl((BorderFlags3)512u);
			}
			if (source.bmjm((BorderFlags3)1024u) && options.kxq)
			{
				target.bmju()[BorderSide.TopBorder].uvw(source.bmju()[BorderSide.TopBorder]);
				num = SetBorderChannel(num, BorderSide.TopBorder, borderValue);
				target.bmjl((BorderFlags3)1024u);
			}
			if (source.bmjm((BorderFlags3)2048u) && options.kxr)
			{
				target.bmju()[BorderSide.BottomBorder].uvw(source.bmju()[BorderSide.BottomBorder]);
				num = SetBorderChannel(num, BorderSide.BottomBorder, borderValue);
				target.bmjl((BorderFlags3)2048u);
			}
			// When the source has a biin() border, it fills top when kxu is on and kxq is off, and
			// bottom when kxv is on and kxr is off. An explicit side switch therefore takes
			// precedence over this fallback.
			if (source.bmju().biin() != null)
			{
				if (options.kxu && !options.kxq)
				{
					target.bmju()[BorderSide.TopBorder].uvw(source.bmju().biin());
					num = SetBorderChannel(num, BorderSide.TopBorder, borderValue);
					target.bmjl((BorderFlags3)1024u);
				}
				if (options.kxv && !options.kxr)
				{
					target.bmju()[BorderSide.BottomBorder].uvw(source.bmju().biin());
					num = SetBorderChannel(num, BorderSide.BottomBorder, borderValue);
					target.bmjl((BorderFlags3)2048u);
				}
			}
			// The same fallback pattern applies to left and right, using biio() with kxw and kxx,
			// each yielding to kxs and kxt.
			if (source.bmju().biio() != null)
			{
				if (options.kxw && !options.kxs)
				{
					target.bmju()[BorderSide.LeftBorder].uvw(source.bmju().biio());
					num = SetBorderChannel(num, BorderSide.LeftBorder, borderValue);
					target.bmjl((BorderFlags3)256u);
				}
				if (options.kxx && !options.kxt)
				{
					target.bmju()[BorderSide.RightBorder].uvw(source.bmju().biio());
					num = SetBorderChannel(num, BorderSide.RightBorder, borderValue);
					target.bmjl((BorderFlags3)512u);
				}
			}
		}
		if (source.bmjm((BorderFlags3)29360128u))
		{
			if (source.bmjm((BorderFlags3)4194304u))
			{
				target.bmjm(source.bmjs());
			}
			if (source.bmjm((BorderFlags3)8388608u))
			{
				target.bmip.anis(source.bmip);
				target.bmjl((BorderFlags3)8388608u);
			}
			if (source.bmjm((BorderFlags3)16777216u))
			{
				if ((int)target.bmjs() == 0 || target.bmjs() == (BorderStyle4)1)
				{
					target.bmjm((BorderStyle4)1);
					target.bmip.anis(source.bmio);
					target.bmjl((BorderFlags3)8388608u);
				}
				else
				{
					target.bmio.anis(source.bmio);
					target.bmjl((BorderFlags3)16777216u);
				}
			}
			// This runs last in the group, so bmln state overrides the bmip, bmio and bmjs written
			// just above.
			if (source.bmln())
			{
				target.bmlb(true);
				target.bmkn(source.bmlh());
				target.bmjm(source.bmlo());
				target.bmjl(source.bmka());
				target.bmjl((BorderFlags3)8388608u);
				target.bmjm(source.bmjy());
				target.bmjl((BorderFlags3)16777216u);
			}
		}
		if (source.bmjm((BorderFlags3)32768u))
		{
			target.bmjm(source.bmkr());
		}
		if (source.bmjm((BorderFlags3)262144u))
		{
			target.bmjz(source.bmkq());
		}
		if (source.bmjm((BorderFlags3)131072u))
		{
			target.bmjo(source.bmkm());
		}
		// Channels for sides not written keep their incoming bytes.
		return num;
	}

	/// <summary>
	/// Returns, in enumeration order, every group whose spans.zsd gives 0 or more for the cell, or
	/// null (not an empty array) when none do.
	/// </summary>
	internal static RangeGroup[] GetMatchingItems(Worksheet3 sheet, int row, int column)
	{
		RangeGroup group = default(RangeGroup);
		ArrayList arrayList = new ArrayList();
		foreach (RangeGroup item in sheet.osm())
		{
			group = item;
			if (group.spans.zsd(row, column) <= -1)
			{
				continue;
			}
			arrayList.Add(group);
		}
		if (arrayList.Count == 0)
		{
			return null;
		}
		RangeGroup[] array = new RangeGroup[arrayList.Count];
		for (int i = 0; i < arrayList.Count; i++)
		{
			array[i] = (RangeGroup)arrayList[i];
		}
		return array;
	}

	/// <summary>
	/// Stable insertion sort by ascending arqb. Each rule goes before the first entry with a
	/// strictly greater arqb, so ties keep input order. Example: 3, 1, 3', 2 becomes [3], then
	/// [1,3], then [1,3,3'], then [1,2,3,3'].
	/// </summary>
	internal static ArrayList SortByPriority(ArrayList rules)
	{
		ArrayList arrayList = new ArrayList();
		for (int i = 0; i < rules.Count; i++)
		{
			Cell4 rule = (Cell4)rules[i];
			bool flag = false;
			for (int j = 0; j < arrayList.Count; j++)
			{
				if (((Cell4)arrayList[j]).arqb > rule.arqb)
				{
					arrayList.Insert(j, rule);
					flag = true;
					break;
				}
			}
			if (!flag)
			{
				arrayList.Add(rule);
			}
		}
		return arrayList;
	}

	/// <summary>
	/// Picks candidate rules from every group covering the cell and evaluates them in arqb order.
	/// Plain formats are merged fill-only into one CellFormat7, and other results are kept in a
	/// hashtable. It returns null when nothing is selected or when a matching arqu rule yields no
	/// value.
	/// </summary>
	private static FormatResult CollectConditionalFormat(RangeContext context, BorderFlags3 flags, int kindMask)
	{
		RangeGroup group = default(RangeGroup);
		Worksheet3 sheet = context.aapr.aifb;
		CellRowCollection groups = sheet.osm();
		EvalContext evalContext = null;
		// With this layout flag set, bhmd must accept the cell's row and column, and the context
		// from sheet.opi() is borrowed rather than created.
		if (sheet.saveOptions.bdvw((LayoutFlags)16777216))
		{
			if (!sheet.saveOptions.bdvx().bhmd(context.aaps, context.aapv))
			{
				return null;
			}
			evalContext = sheet.opi().apmm.pte();
		}
		CellFormat7 format = null;
		ArrayList arrayList = new ArrayList();
		foreach (RangeGroup item in groups)
		{
			group = item;
			// Groups whose spans do not cover the cell contribute nothing.
			if (group.spans.zsd(context.aaps, context.aapv) <= -1)
			{
				continue;
			}
			bool flag = false;
			// Rules are read from the last entry to the first. flag is per group and becomes true
			// once a rule from this group has been selected.
			for (int num = group.EntryCount() - 1; num > -1; num--)
			{
				Cell4 rule = group[num];
				if ((kindMask & (int)rule.arpu) != 0)
				{
					// When flags equals the full value 234881023, every rule whose kind is in
					// kindMask is taken. Likewise, once a rule in this group was selected, later
					// arqu rules of a matching kind are taken without checking their formats.
					if (!(flags == (BorderFlags3)234881023u) && (!flag || !rule.arqu()))
					{
						if (rule.arpv == null)
						{
							// A rule without arpv is taken unless its kind is 32768 and flags
							// lacks all three 29360128 parts. A rule with arpv is taken only when
							// its format has flags.
							if (rule.arpu != (CellKind7)32768 || (flags & (BorderFlags3)29360128u) != 0)
							{
								flag = true;
								arrayList.Add(group[num]);
							}
						}
						else if (rule.arpv.bmjm(flags))
						{
							flag = true;
							arrayList.Add(group[num]);
						}
					}
					else
					{
						arrayList.Add(group[num]);
					}
				}
				else if (flag && rule.arqu())
				{
					// arqu rules whose kind is outside kindMask are still taken after the group
					// has selected a rule.
					arrayList.Add(group[num]);
				}
			}
		}
		if (arrayList.Count < 1)
		{
			return null;
		}
		// ownsContext decides cleanup at every exit: a created context is disposed, while a
		// borrowed one only gets akqh.yvl().
		bool ownsContext = false;
		if (evalContext == null)
		{
			ownsContext = true;
			evalContext = CreateContext(sheet, ContextKind.Cell);
		}
		else
		{
			// A borrowed context is reset with aite and rebound to this sheet when it currently
			// points elsewhere.
			evalContext.aite();
			if (evalContext.bkyd != sheet)
			{
				evalContext.aisw(sheet);
			}
		}
		// The column is narrowed to short when stored in bkyf.
		evalContext.bkye = context.aaps;
		evalContext.bkyf = (short)context.aapv;
		arrayList = SortByPriority(arrayList);
		Hashtable hashtable = new Hashtable();
		// A one-byte box lets EvaluateCondition report what it matched. Bit 128 means the
		// condition held, and the low bits 1, 2 and 4 mark an icon set, bar or gradient result.
		byte[] array = new byte[1];
		for (int i = 0; i < arrayList.Count; i++)
		{
			Cell4 rule2 = (Cell4)arrayList[i];
			// The byte is cleared per rule so no earlier rule's bits leak into the next test.
			array[0] = 0;
			object obj = EvaluateCondition(context.aaqd(), rule2, evalContext, array);
			if (obj == null)
			{
				// A null with bit 128 set means the condition held but the rule had no arpv. For
				// an arqu rule that ends the whole collection with null; otherwise the next rule
				// is tried.
				if (((array[0] & 0x80) == 0) || !rule2.arqu())
				{
					continue;
				}
				if (ownsContext)
				{
					evalContext.Dispose();
				}
				else
				{
					evalContext.akqh.yvl();
				}
				return null;
			}
			// An arqu rule that yields a value stops evaluation, and rules with higher arqb are
			// never examined.
			if (rule2.arqu())
			{
				if ((array[0] & 7) == 0)
				{
					if (format == null)
					{
						format = new CellFormat7(sheet.workbook);
					}
					MergeFormattingConditional(format, (CellFormat7)obj, false);
					// With a plain format from an arqu rule, the hashtable is dropped, so the
					// result carries no icon, bar or gradient entries.
					hashtable = null;
				}
				else if (!hashtable.ContainsKey(obj.ToString()))
				{
					hashtable[obj.ToString()] = obj;
				}
				if (ownsContext)
				{
					evalContext.Dispose();
				}
				else
				{
					evalContext.akqh.yvl();
				}
				return new FormatResult(format, hashtable, null);
			}
			// Plain formats accumulate. Since MergeFormattingConditional fills only missing parts,
			// lower arqb rules win each part.
			if ((array[0] & 7) == 0)
			{
				if (format == null)
				{
					format = new CellFormat7(sheet.workbook);
				}
				MergeFormattingConditional(format, (CellFormat7)obj, false);
				continue;
			}
			// Each kind of non-format result is stored once under its pooled key, so the first
			// (lowest arqb) one of each kind is kept.
			switch (array[0] & 7)
			{
			case 1:
				if (!hashtable.Contains(StringPool.Lookup(-187700546)))
				{
					hashtable[StringPool.Lookup(-187700546)] = obj;
				}
				break;
			case 2:
				if (!hashtable.Contains(StringPool.Lookup(-187700597)))
				{
					hashtable[StringPool.Lookup(-187700597)] = obj;
				}
				break;
			case 4:
				// A gradient result is kept only while the merged format has none of the 29360128
				// parts.
				if ((format == null || !format.bmjm((BorderFlags3)29360128u)) && !hashtable.Contains(StringPool.Lookup(-187699868)))
				{
					hashtable[StringPool.Lookup(-187699868)] = obj;
				}
				break;
			}
		}
		if (ownsContext)
		{
			evalContext.Dispose();
		}
		else
		{
			evalContext.akqh.yvl();
		}
		return new FormatResult(format, hashtable, null);
	}

	/// <summary>
	/// Tests one rule against the cell value and, on success, returns the rule's arpv or a newly
	/// built icon, bar or gradient object. It ORs into state[0] to report what happened. It returns
	/// null when the rule does not apply or an evaluation step fails.
	/// </summary>
	private static object EvaluateCondition(CellValue2 value, Cell4 rule, EvalContext evalContext, byte[] state)
	{
		// The shared context is rebound to this rule only when it currently holds a different one.
		if (evalContext.bkyc != rule)
		{
			evalContext.aisw(rule);
		}
		switch (rule.arpu)
		{
		// Kinds 16 and 8 delegate to arps.MatchesAt, differing only in the boolean passed.
		case (CellKind7)16:
			if (rule.arps.MatchesAt(evalContext, true))
			{
				state[0] |= 128;
				return rule.arpv;
			}
			return null;
		case (CellKind7)8:
			if (rule.arps.MatchesAt(evalContext, false))
			{
				state[0] |= 128;
				return rule.arpv;
			}
			return null;
		// Kinds 512 to 4096 return arpv without setting bit 128. So a null arpv from them is
		// skipped by CollectConditionalFormat even for arqu rules.
		case (CellKind7)512:
			if (value == null || value.akty())
			{
				return rule.arpv;
			}
			return null;
		case (CellKind7)1024:
			if (value != null && !value.akty())
			{
				return rule.arpv;
			}
			return null;
		// An error counts whether it is the stored value itself or the auqk of a formula's result.
		// Kind 4096 is the exact complement and also accepts a null value.
		case (CellKind7)2048:
			if (value != null && (value.akts == ValueKind11.Error || (value.akts == ValueKind11.Formula && ((FormulaCell2)value.aktt).auqk == ValueKind11.Error)))
			{
				return rule.arpv;
			}
			return null;
		case (CellKind7)4096:
			if (value == null || (value.akts != ValueKind11.Error && (value.akts != ValueKind11.Formula || ((FormulaCell2)value.aktt).auqk != ValueKind11.Error)))
			{
				return rule.arpv;
			}
			return null;
		// These kinds build a result object only when the value passes akuc and arqz selects an
		// icon set, bar or gradient with its definition present. Every other case breaks out to
		// the comparison code below.
		case (CellKind7)1:
		case (CellKind7)32768:
		case (CellKind7)65536:
		case (CellKind7)131072:
			if (value != null && value.akuc())
			{
				// Each object gets its own copy of the evaluation context, so later rebinding of
				// the shared one does not affect it.
				if (rule.arqz() == (CellKind7)131072)
				{
					if (rule.arrc() != null)
					{
						state[0] |= 1;
						return new IconSetRule(new EvalContext(evalContext), value.akub(), rule.arrc(), null);
					}
				}
				else if (rule.arqz() == (CellKind7)65536)
				{
					if (rule.arrd() != null)
					{
						state[0] |= 2;
						return new BarPainter(new EvalContext(evalContext), value.akub(), rule.arrd());
					}
				}
				else if (rule.arqz() == (CellKind7)32768 && rule.arre() != null)
				{
					state[0] |= 4;
					return new GradientColorRule(new EvalContext(evalContext), value.akub(), rule.arre());
				}
			}
			break;
		// Formula-driven kinds: the stored expression is evaluated in the cell's context and must
		// return a true BoolValue.
		default:
			{
				// Kinds 4 and 16384 never match an empty or string value, whether stored directly
				// or returned by a formula.
				if ((rule.arpu == (CellKind7)4 || rule.arpu == (CellKind7)16384) && (value == null || value.akts == ValueKind11.Empty || value.akts == ValueKind11.String || (value.akts == ValueKind11.Formula && (((FormulaCell2)value.aktt).auqk == ValueKind11.Empty || ((FormulaCell2)value.aktt).auqk == ValueKind11.String))))
				{
					return null;
				}
				// A missing expression is built once through arqj(arrb()) and cached on the rule.
				// Kinds 1 and 2 return null instead, and null is returned if building yields
				// nothing.
				if (rule.arqm() == null)
				{
					CellKind7 kind = rule.arpu;
					if (kind == (CellKind7)1 || kind == (CellKind7)2)
					{
						return null;
					}
					rule.arqj(rule.arrb());
					if (rule.arqm() == null)
					{
						return null;
					}
				}
				Cell2 formulaResult = ControlLookup.CreateFromBytes((EvalContext2)evalContext, rule.arqm(), 0, -1);
				if (formulaResult != null)
				{
					formulaResult = formulaResult.peh(evalContext);
					if (formulaResult != null && ((BoolValue)(object)formulaResult).ayra())
					{
						state[0] |= 128;
						return rule.arpv;
					}
				}
				return null;
			}
		}
		// Comparison path, reached only from the break above. arqt 6 or a missing first expression
		// means there is nothing to compare.
		if (rule.arqt() == (ArgumentKind)6 || rule.arqm() == null)
		{
			return null;
		}
		ComparisonBuilder builder;
		// arpt picks the comparison builder. The cell value goes on the left (ajsh) and the
		// evaluated expression on the right (ajsj).
		switch (rule.arpt)
		{
		case (ArgumentKind)1:
			builder = ComparisonBuilder.atzw();
			break;
		case (ArgumentKind)3:
			builder = ComparisonBuilder.atzx();
			break;
		case (ArgumentKind)2:
			builder = ComparisonBuilder.atzy();
			break;
		case (ArgumentKind)5:
			builder = ComparisonBuilder.atzz();
			break;
		case (ArgumentKind)4:
			builder = ComparisonBuilder.auaa();
			break;
		case (ArgumentKind)8:
			builder = ComparisonBuilder.auab();
			break;
		// Two-bound comparison with lower bound arqm and upper bound arqo. Up to four tests run:
		// A1 and A2 are atzy against lower and upper, then W1 and W2 are atzw against lower and
		// upper. arpt 0 matches on A1 and not A2, on A2 and not A1, on neither with W1, or on none
		// with W2. arpt 7 matches on A1 and A2, or on all four false.
		case (ArgumentKind)0:
		case (ArgumentKind)7:
			{
				Cell2 lower = ControlLookup.CreateFromBytes((EvalContext2)evalContext, rule.arqm(), 0, -1);
				if (lower == null)
				{
					return null;
				}
				Cell2 upper = ControlLookup.CreateFromBytes((EvalContext2)evalContext, rule.arqo(), 0, -1);
				if (upper == null)
				{
					return null;
				}
				// Any test whose result fails she() makes the whole rule return null.
				builder = ComparisonBuilder.atzy();
				Cell2 cellOperand;
				if (value != null)
				{
					cellOperand = ValueFactory2.ConvertByValueType(value.akts, value.aktt);
				}
				else
				{
					cellOperand = ArgumentSentinels.Empty2;
				}
				builder.ajsh(cellOperand);
				builder.ajsj(lower.pvj(evalContext));
				Cell2 outcome = builder.pef(evalContext);
				if (!outcome.she())
				{
					return null;
				}
				if (((BoolValue)(object)outcome).ayra())
				{
					builder.ajsj(upper.pvj(evalContext));
					outcome = builder.pef(evalContext);
					if (!outcome.she())
					{
						return null;
					}
					if (((BoolValue)(object)outcome).ayra() == (rule.arpt == (ArgumentKind)0))
					{
						return null;
					}
					state[0] |= 128;
					return rule.arpv;
				}
				// The evaluated lower bound is read back from the builder so the atzw tests can
				// reuse it.
				lower = builder.ajsi();
				builder.ajsj(upper.pvj(evalContext));
				outcome = builder.pef(evalContext);
				if (!outcome.she())
				{
					return null;
				}
				if (((BoolValue)(object)outcome).ayra())
				{
					if (rule.arpt == (ArgumentKind)7)
					{
						return null;
					}
					state[0] |= 128;
					return rule.arpv;
				}
				// The cell operand and the evaluated upper bound are taken from the old builder
				// before it is replaced by an atzw builder.
				outcome = builder.ajsg();
				upper = builder.ajsi();
				builder = ComparisonBuilder.atzw();
				builder.ajsh(outcome);
				builder.ajsj(lower);
				outcome = builder.pef(evalContext);
				if (!outcome.she())
				{
					return null;
				}
				if (((BoolValue)(object)outcome).ayra())
				{
					if (rule.arpt == (ArgumentKind)7)
					{
						return null;
					}
					state[0] |= 128;
					return rule.arpv;
				}
				builder.ajsj(upper);
				outcome = builder.pef(evalContext);
				if (!outcome.she())
				{
					return null;
				}
				if (((BoolValue)(object)outcome).ayra() == (rule.arpt == (ArgumentKind)7))
				{
					return null;
				}
				state[0] |= 128;
				return rule.arpv;
			}
		default:
			return false;
		}
		// The right operand is set before ajsi is checked, so a failed expression evaluation
		// leaves the comparison unrun.
		builder.ajsj(ControlLookup.CreateFromBytes((EvalContext2)evalContext, rule.arqm(), 0, -1));
		if (builder.ajsi() != null)
		{
			ComparisonBuilder comparison = builder;
			Cell2 operand;
			if (value != null)
			{
				operand = ValueFactory2.ConvertByValueType(value.akts, value.aktt);
			}
			else
			{
				operand = ArgumentSentinels.Empty2;
			}
			comparison.ajsh(operand);
			Cell2 outcome2 = builder.pef(evalContext);
			if (outcome2.she() && ((BoolValue)(object)outcome2).ayra())
			{
				state[0] |= 128;
				return rule.arpv;
			}
		}
		return null;
	}

	/// <summary>
	/// Evaluates the builder and treats any non-Boolean result as false, so ayra is read only from
	/// a value reported as Boolean.
	/// </summary>
	internal static bool IsTrueResult(ComparisonBuilder builder, EvalContext evalContext)
	{
		Cell2 result = builder.pef(evalContext);
		if (result.ped() != ValueKind4.Boolean)
		{
			return false;
		}
		return ((BoolValue)(object)result).ayra();
	}
}
