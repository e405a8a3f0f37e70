/*
 * Applies paragraph list overrides to a list definition target in a fixed precedence order.
 * ApplyListFormatting first runs the list-wide overrides, then the per-level overrides for each
 * level, and then FinalizeLevels, which reads the flags and styles those passes left. Each
 * override pair is matched by a kind (Direct, Inherited, DirectLevel, InheritedLevel) and a
 * derived key. Because the setters assign, a pair applied later overwrites an earlier one for the
 * same setting. ApplyDefaultLevel and ResetLevel are standalone helpers that use none of the
 * instance state.
 */
using System.Collections.Generic;
using System.Text;
using ZenbeMex;
using ZenbeMex.Lists;
internal sealed class ListLevelApplier
{
	/// <summary>
	/// Used only to resolve a linked style by name, creating it when missing.
	/// </summary>
	private readonly StyleCollection styles;

	private readonly IList<LayoutPair2> overrides;

	/// <summary>
	/// Maps an override's style value (arbx) to the value stored through fgnm; FinalizeLevels later
	/// resets that value on non-bullet levels.
	/// </summary>
	private readonly psf styleMapper;

	internal ListLevelApplier(IList<LayoutPair2> overrides, StyleCollection styles, psf styleMapper)
	{
		this.overrides = overrides;
		this.styles = styles;
		this.styleMapper = styleMapper;
	}

	internal static void ApplyDefaultLevel(ListLevel level)
	{
		// Both indents grow linearly with the level's own index: index 0 gives 720, and index 2
		// gives 720 * 3 = 2160.
		int levelIndex = level.fgnm();
		gyr.bpau(level, levelIndex, 1, NumberStyle.Arabic, tac.ecxd(levelIndex), ListLevelAlignment.Left, 720 * (levelIndex + 1), 720 * (levelIndex + 1), -360, 12287, ListTrailingCharacter.Tab);
	}

	internal static void ResetLevel(ListLevel level)
	{
		level.fgml = true;
		level.fgmm = false;
		level.Alignment = ListLevelAlignment.Left;
		level.IsLegal = false;
		level.fgnj(false);
		level.NumberFormat = string.Empty;
		level.NumberStyle = NumberStyle.None;
		level.fgnl(12287);
		// The next line reads fgnm() back, so it must run after this assignment.
		level.fgnm(-1);
		level.RestartAfterLevel = level.fgnm() - 1;
		level.StartAt = 1;
		level.TrailingCharacter = ListTrailingCharacter.Tab;
		// The collection is cleared and replaced, and then it gets exactly one list tab at 360
		// with no leader.
		level.fgnv().bedj();
		level.fgnv().cghf(new TabStopCollection());
		level.fgnv().cgic().fiyc(true);
		level.fgnv().cgic().Add(new TabStop(360.0, TabAlignment.List, TabLeader.None));
		level.fgnw().bedj();
	}

	internal void ApplyListFormatting(ListDefinitionTarget target, ListOverrideKey key)
	{
		// The order matters: list-wide flags go first, the level passes may override them, and
		// finalization depends on both.
		ApplyListOverrides(target, key);
		ApplyLevelOverrides(target, key);
		FinalizeLevels(target);
	}

	private void ApplyListOverrides(ListDefinitionTarget target, ListOverrideKey key)
	{
		// The direct pass finishes before the inherited pass starts, so where both set the same
		// flag the inherited value is the one left.
		ListOverrideKey directKey = key.ashg();
		ListOverrideKey inheritedKey = key.ashh();
		foreach (LayoutPair2 pair in overrides)
		{
			if (pair.GetFirst().cicm(gfs.Direct, directKey))
			{
				ApplyListOverride(target, pair.GetSecond());
			}
		}
		foreach (LayoutPair2 pair in overrides)
		{
			if (pair.GetFirst().cicm(gfs.Inherited, inheritedKey))
			{
				ApplyListOverride(target, pair.GetSecond());
			}
		}
	}

	private static void ApplyListOverride(ListDefinitionTarget target, ParagraphListOverride listOverride)
	{
		// Several checks can write the same flag; the last one that holds wins.
		if (listOverride.aral())
		{
			target.ehhe(listOverride.arak());
		}
		if (listOverride.aran())
		{
			target.ehhe(listOverride.aram());
		}
		if (listOverride.arap())
		{
			target.ehhf(listOverride.arao());
		}
		if (listOverride.arar())
		{
			target.ehhe(listOverride.araq());
		}
		if (listOverride.aras())
		{
			target.ehhe(true);
			target.ehhf(false);
		}
		// This is checked after aras, so when both hold the result is ehhe false and ehhf true.
		if (listOverride.arat())
		{
			target.ehhe(false);
			target.ehhf(true);
		}
	}

	private void ApplyLevelOverrides(ListDefinitionTarget target, ListOverrideKey key)
	{
		// The level count comes from the target, and each level gets its own id-qualified keys.
		for (int i = 0; i < target.ehho().atif(); i++)
		{
			ApplyLevelOverridesAt(target, i, key);
		}
	}

	private void ApplyLevelOverridesAt(ListDefinitionTarget target, int levelIndex, ListOverrideKey key)
	{
		ListLevelOverride levelOverride = target.ehho()[levelIndex];
		// The id from tac.ecxc makes each level's keys distinct from the list-wide keys built
		// without an argument.
		string id = tac.ecxc(levelIndex);
		ListOverrideKey directKey = key.ashg(id);
		ListOverrideKey inheritedKey = key.ashh(id);
		foreach (LayoutPair2 pair in overrides)
		{
			if (pair.GetFirst().cicm(gfs.Direct, directKey))
			{
				ApplyLevelOverride(levelOverride, pair.GetSecond(), pair.GetFirst().cicq());
			}
		}
		// Inherited and DirectLevel pairs are applied in one interleaved pass, so their relative
		// order follows the list order. InheritedLevel pairs always come last.
		foreach (LayoutPair2 pair in overrides)
		{
			if (pair.GetFirst().cicm(gfs.Inherited, inheritedKey))
			{
				ApplyLevelOverride(levelOverride, pair.GetSecond(), pair.GetFirst().cicq());
			}
			if (pair.GetFirst().cicm(gfs.DirectLevel, directKey))
			{
				ApplyLevelOverride(levelOverride, pair.GetSecond(), pair.GetFirst().cicq());
			}
		}
		foreach (LayoutPair2 pair in overrides)
		{
			if (pair.GetFirst().cicm(gfs.InheritedLevel, inheritedKey))
			{
				ApplyLevelOverride(levelOverride, pair.GetSecond(), pair.GetFirst().cicq());
			}
		}
	}

	private void ApplyLevelOverride(ListLevelOverride levelOverride, ParagraphListOverride listOverride, gfs kind)
	{
		// A level with no style yet defaults to Arabic, so a later override without an explicit
		// style keeps an earlier one.
		if (levelOverride.citq().NumberStyle == NumberStyle.None)
		{
			levelOverride.citq().NumberStyle = NumberStyle.Arabic;
		}
		// Unlike the list-wide version, these two are exclusive: when both hold, only aras
		// applies.
		if (listOverride.aras())
		{
			levelOverride.citk = true;
			levelOverride.citl = false;
		}
		else if (listOverride.arat())
		{
			levelOverride.citk = false;
			levelOverride.citl = true;
		}
		if (listOverride.araw())
		{
			levelOverride.citq().fgnj(listOverride.arau());
		}
		// A measured value, converted by PointConverter.dosp, takes precedence over the raw
		// integer.
		if (listOverride.aray())
		{
			levelOverride.citq().fgny(PointConverter.dosp(listOverride.arax()));
		}
		else if (listOverride.arba())
		{
			levelOverride.citq().fgny((int)listOverride.araz());
		}
		if (listOverride.arbc())
		{
			levelOverride.citq().fgnn(PointConverter.dosp(listOverride.arbb()));
		}
		else if (listOverride.arbf())
		{
			levelOverride.citq().fgnn((int)listOverride.arbd());
		}
		if (listOverride.arbh())
		{
			levelOverride.citq().IsLegal = listOverride.arbg();
		}
		if (listOverride.arbj())
		{
			levelOverride.citq().NumberStyle = listOverride.arbi();
		}
		if (listOverride.arbl())
		{
			levelOverride.citq().Alignment = listOverride.arbk();
		}
		if (listOverride.arbm())
		{
			levelOverride.citq().RestartAfterLevel = listOverride.arav();
		}
		// Direct kinds always take the start value. Inherited kinds take it only when aras also
		// holds, so an Inherited pair with arbn true and aras false leaves the start unchanged.
		if (listOverride.arbn() && (kind == gfs.Direct || kind == gfs.DirectLevel || ((kind == gfs.Inherited || kind == gfs.InheritedLevel) && listOverride.aras())))
		{
			levelOverride.citq().fgnj(listOverride.arbe());
			levelOverride.citj = listOverride.arbe();
		}
		if (listOverride.arbp())
		{
			ZenbeMex.Style style = styles.fiwt(listOverride.arbo(), true);
			// An unresolved style leaves any earlier linked style in place.
			if (style != null)
			{
				levelOverride.citq().LinkedStyle = style;
			}
		}
		if (listOverride.arbr())
		{
			levelOverride.citq().TrailingCharacter = listOverride.arbq();
		}
		// Clearing tabs wins over a tab position; when both are set the position is ignored.
		if (listOverride.arbs())
		{
			levelOverride.citq().fgnv().cgic().Clear();
		}
		else if (listOverride.arbu())
		{
			levelOverride.citq().TabPosition = listOverride.arbt();
		}
		if (listOverride.arbw())
		{
			levelOverride.citq().NumberFormat = ValueConverters.DecodeControlChars(listOverride.arbv());
		}
		if (listOverride.arby())
		{
			levelOverride.citq().fgnm(styleMapper.dlny(listOverride.arbx()));
		}
		// These two run for every override whatever its flags.
		listOverride.arbz().eeky(levelOverride.citq().fgnv());
		listOverride.arca().eeky(levelOverride.citq().fgnw());
	}

	private static void FinalizeLevels(ListDefinitionTarget target)
	{
		// Runs once after all overrides, so it sees the final NumberStyle of each level.
		foreach (ListLevelOverride levelOverride in target.ehho())
		{
			if (levelOverride.citl)
			{
				levelOverride.citj = levelOverride.citq().StartAt;
			}
			if (levelOverride.citq().NumberStyle == NumberStyle.Bullet)
			{
				StripPlaceholders(levelOverride.citq());
				levelOverride.citk = false;
			}
			else
			{
				// Non-bullet levels lose any style mapping set from arby.
				levelOverride.citq().fgnm(-1);
			}
		}
	}

	/// <summary>
	/// Removes every character with code 0 through 8 from NumberFormat; for example, the format
	/// made of char 0 followed by "." becomes ".".
	/// </summary>
	private static void StripPlaceholders(ListLevel level)
	{
		StringBuilder stringBuilder = new StringBuilder(level.NumberFormat);
		for (int i = 0; i < 9; i++)
		{
			stringBuilder.Replace(((char)i).ToString(), string.Empty);
		}
		level.NumberFormat = stringBuilder.ToString();
	}
}
