/*
 * Compares two blocks of styled text runs and returns a list of runs marking text as unchanged,
 * deleted or inserted. CompareSequences joins each block's run texts with form feeds removed,
 * diffs the two strings, and merges neighbouring changes of the same kind. CombineChanges then
 * cuts each merged change at the run boundaries of the source and target, so each piece can take
 * the style of the run it came from. The boundary arrays hold cumulative end offsets that are
 * reduced as text is consumed, so they carry position across all changes of one call. The fields
 * are reset by each CompareSequences call and read by the helpers, so an instance serves one
 * comparison at a time.
 */
using System;
using System.Collections.Generic;
using System.Text;
using GalnoRas.Comparison.Options;

/// <summary>
/// Compares text chunks
/// </summary>
internal sealed class DocumentDiffer
{
	/// <summary>
	/// Compare options
	/// </summary>
	private CompareOptions options;
	/// <summary>
	/// Results output
	/// </summary>
	private IChangeBuilder changeBuilder;
	/// <summary>
	/// Change styler
	/// </summary>
	private ChangeStyler styler;

	/// <summary>
	/// Compare chunks
	/// </summary>
	internal List<StyleBase2> CompareSequences(BlockStyleBase source, BlockStyleBase target, CompareOptions compareOptions, IChangeBuilder builder)
	{
		// These fields must be set before CombineChanges and ApplyStyleChanges run, because both
		// read them.
		this.changeBuilder = builder;
		this.options = compareOptions;

		StringBuilder stringBuilder1 = new StringBuilder();
		foreach (StyleBase2 sourceChunk in source.PortionItems())
			stringBuilder1.Append(sourceChunk.GetText());
		// Form feeds are also stripped in GetBoundaries, so the diffed text lengths and the
		// boundary offsets are measured the same way.
		string sourceText = RemoveFormFeeds(stringBuilder1.ToString());
		StringBuilder stringBuilder2 = new StringBuilder();
		foreach (StyleBase2 targetChunk in target.PortionItems())
			stringBuilder2.Append(targetChunk.GetText());
		string targetText = RemoveFormFeeds(stringBuilder2.ToString());
		List<ChangeDescriptor> rawChanges;
		// Low detail uses the TextDiffer2 comparison; every other level uses the line comparison
		// of TextDiffer.
		if (compareOptions.DetalisationLevel == DetailLevel.Low)
		{
			TextDiffer2 differ = new TextDiffer2();
			rawChanges = differ.Compare(sourceText, targetText, compareOptions);
		}
		else
		{
			TextDiffer lineDiffer = new TextDiffer();
			rawChanges = lineDiffer.CompareLines(sourceText, targetText, compareOptions);
		}
		List<ChangeDescriptor> changes = new List<ChangeDescriptor>();
		// Merges consecutive changes of the same kind. For example, NotModified "ab", NotModified
		// "c", Inserted "x" become NotModified "abc" and Inserted "x". An empty raw list leaves
		// changes empty, so the result is empty too.
		if (rawChanges.Count > 0)
		{
			ChangeType cht = rawChanges[0].GetKind();
			StringBuilder stringBuilder3 = new StringBuilder();
			foreach (ChangeDescriptor change in rawChanges)
			{
				if (change.GetKind() == cht)
				{
					stringBuilder3.Append(change.GetText());
				}
				else
				{
					changes.Add(new ChangeDescriptor(cht, stringBuilder3.ToString()));
					cht = change.GetKind();
					stringBuilder3 = new StringBuilder(change.GetText());
				}
			}
			// Flushes the last group, which the loop never adds itself.
			changes.Add(new ChangeDescriptor(cht, stringBuilder3.ToString()));
		}

		this.styler = new ChangeStyler(compareOptions);
		// Boundaries come from child nodes that are StyleBase2, while AddPortions takes
		// PortionItems. The indexes used later assume these two sequences line up one to one.
		int[] sourceBounds = GetBoundaries(source);
		int[] targetBounds = GetBoundaries(target);
		List<StyleBase2> result = this.CombineChanges(changes, sourceBounds, targetBounds, source, target);
		// Every output run takes the target block's ordinal.
		foreach (StyleBase2 p in result)
			p.SetOrdinal(target.GetOrdinal());
		return result;
	}

	/// <summary>
	/// Combine changes
	/// </summary>
	private List<StyleBase2> CombineChanges(IEnumerable<ChangeDescriptor> changes, int[] sourceBounds, int[] targetBounds, BlockStyleBase source, BlockStyleBase target)
	{
		int targetIndex;
		int sourceIndex;

		List<StyleBase2> sourceChunks = new List<StyleBase2>();
		AddPortions(sourceChunks, source);
		List<StyleBase2> targetChunks = new List<StyleBase2>();
		AddPortions(targetChunks, target);
		List<StyleBase2> result = new List<StyleBase2>();
		// The same bound arrays are carried from change to change. Unchanged text consumes both
		// arrays, deleted text only the source bounds, and inserted text only the target bounds.
		foreach (ChangeDescriptor change in changes)
		{
			if (change.GetKind() == ChangeType.NotModified)
			{
				// Indexes restart at 0 for each change. Runs already consumed have bounds at or
				// below 0 and are stepped over by the branches below.
				sourceIndex = 0;
				targetIndex = 0;

				while (true)
				{
					// Remaining text ends within the current target run.
					if (change.GetText().Length <= targetBounds[targetIndex])
					{
						// It also ends within the source run, so it becomes one piece, and the
						// loop stops after all bounds shift by its length.
						if (change.GetText().Length <= sourceBounds[sourceIndex])
						{
							StyleBase2 chunk = this.changeBuilder.ForKindFull(change.GetKind(), change.GetText(), targetChunks[targetIndex]);
							this.ApplyStyleChanges(sourceChunks[sourceIndex], targetChunks[targetIndex], chunk);
							result.Add(chunk);
							Subtract(sourceBounds, targetBounds, change.GetText().Length);
							break;
						}

						// Otherwise the part up to the end of the source run is emitted and
						// trimmed off, and the source index moves on.
						if (sourceBounds[sourceIndex] > 0)
						{
							StyleBase2 chunk = this.changeBuilder.ForKindFull(change.GetKind(), change.GetText().Substring(0, sourceBounds[sourceIndex]), targetChunks[targetIndex]);
							this.ApplyStyleChanges(sourceChunks[sourceIndex], targetChunks[targetIndex], chunk);
							result.Add(chunk);
							change.SetText(change.GetText().Substring(sourceBounds[sourceIndex], change.GetText().Length - sourceBounds[sourceIndex]));
							Subtract(sourceBounds, targetBounds, sourceBounds[sourceIndex]);
						}

						sourceIndex++;
						continue;
					}

					// Text reaches past the current target run; this branch needs both current
					// runs to have text left.
					if (targetBounds[targetIndex] > 0 && sourceBounds[sourceIndex] > 0)
					{
						// Text ends within the source run but not the target run, so it is cut at
						// the target end and the target index advances.
						if (change.GetText().Length <= sourceBounds[sourceIndex])
						{
							StyleBase2 chunk = this.changeBuilder.ForKindFull(change.GetKind(), change.GetText().Substring(0, targetBounds[targetIndex]), targetChunks[targetIndex]);
							this.ApplyStyleChanges(sourceChunks[sourceIndex], targetChunks[targetIndex], chunk);
							result.Add(chunk);
							change.SetText(change.GetText().Substring(targetBounds[targetIndex], change.GetText().Length - targetBounds[targetIndex]));
							Subtract(sourceBounds, targetBounds, targetBounds[targetIndex]);
							targetIndex++;
							continue;
						}

						// Text is longer than both runs, so it is cut at the nearer end. For
						// example, with a target bound of 3, a source bound of 5 and 8 characters
						// left, a 3-character piece is emitted, the target index advances, and the
						// bounds become 0 and 2.
						int length = Math.Min(targetBounds[targetIndex], sourceBounds[sourceIndex]);
						StyleBase2 part = this.changeBuilder.ForKindFull(change.GetKind(), change.GetText().Substring(0, length), targetChunks[targetIndex]);
						this.ApplyStyleChanges(sourceChunks[sourceIndex], targetChunks[targetIndex], part);
						result.Add(part);
						change.SetText(change.GetText().Substring(length, change.GetText().Length - length));
						AdvanceIfEqual(targetBounds[targetIndex], length, ref targetIndex);
						AdvanceIfEqual(sourceBounds[sourceIndex], length, ref sourceIndex);
						Subtract(sourceBounds, targetBounds, length);
						continue;
					}

					// One current bound is used up; step past it, and stop once either index runs
					// past its array.
					if (SkipEmpty(ref sourceIndex, ref targetIndex, sourceBounds, targetBounds))
					{
						break;
					}
				}
			}

			// Each helper acts only on its own kind, so NotModified changes pass through both
			// unchanged.
			this.AddDeleted(change, sourceBounds, result, source, this.changeBuilder);
			this.AddInserted(change, targetBounds, result, target, this.changeBuilder);
		}

		return result;
	}

	/// <summary>
	/// Add default items to collection
	/// </summary>
	private static void AddPortions(ICollection<StyleBase2> items, BlockStyleBase block)
	{
		foreach (StyleBase2 chunk in block.PortionItems())
			items.Add(chunk);
	}

	/// <summary>
	/// Compare styles of the source and target chunks when style detection is on
	/// </summary>
	private void ApplyStyleChanges(ComparisonNode3 source, ComparisonNode3 target, ComparisonNode3 result)
	{
		// Does nothing when either run is missing or style detection is off.
		if (source == null || target == null || !this.options.DetectStyleChanges)
		{
			return;
		}
		StyleComparer3 comparer = new StyleComparer3();
		result.WriteStyleTarget(comparer.CompareStyles(source, target));
	}

	/// <summary>
	/// Move to the next index when the bound equals the consumed length
	/// </summary>
	private static void AdvanceIfEqual(int bound, int length, ref int index)
	{
		// Example: a bound of 4 with 4 characters consumed moves the index on; with 3 consumed the
		// index stays.
		if (bound != length)
		{
			return;
		}
		index = index + 1;
	}

	/// <summary>
	/// Add deleted element to chunks list
	/// </summary>
	private void AddDeleted(ChangeDescriptor change, int[] bounds, List<StyleBase2> result, BlockStyleBase block, IChangeBuilder builder)
	{
		if (change.GetKind() != GalnoRas.Comparison.Options.ChangeType.Deleted)
		{
			return;
		}
		AddSimpleChange(change, bounds, builder, result, block);
	}

	/// <summary>
	/// Add inserted element to chunks list
	/// </summary>
	private void AddInserted(ChangeDescriptor change, int[] bounds, List<StyleBase2> result, BlockStyleBase block, IChangeBuilder builder)
	{
		if (change.GetKind() != GalnoRas.Comparison.Options.ChangeType.Inserted)
		{
			return;
		}
		AddSimpleChange(change, bounds, builder, result, block);
	}

	/// <summary>
	/// Skip an exhausted target bound and an exhausted source bound;
	/// returns true when either index runs past its bounds
	/// </summary>
	private static bool SkipEmpty(ref int sourceIndex, ref int targetIndex, IList<int> sourceBounds, IList<int> targetBounds)
	{
		// The target index is checked first. Both indexes can each step past an empty bound in a
		// single call.
		if (targetIndex >= targetBounds.Count)
			return true;
		if (targetBounds[targetIndex] <= 0)
			++targetIndex;
		if (sourceIndex >= sourceBounds.Count)
			return true;
		if (sourceBounds[sourceIndex] <= 0)
			++sourceIndex;
		return false;
	}

	/// <summary>
	/// Subtract value from elements
	/// </summary>
	private static void Subtract(IList<int> first, IList<int> second, int value)
	{
		// Both arrays shift by the same amount, which moves the offset origin to the end of the
		// consumed text.
		for (int index = 0; index < second.Count; ++index)
			second[index] -= value;
		for (int index = 0; index < first.Count; ++index)
			first[index] -= value;
	}

	/// <summary>
	/// Add simple element to chunks list
	/// Used only for delete and insert
	/// </summary>
	private static void AddSimpleChange(ChangeDescriptor change, IList<int> bounds, IChangeBuilder builder, ICollection<StyleBase2> result, BlockStyleBase block)
	{
		int index;
		// The loop has no exit condition; it ends only through the break, once the remaining text
		// fits within bounds[index]. Runs whose bound is at or below 0 are skipped.
		for (index = 0; ; ++index)
		{
			if (change.GetText().Length <= bounds[index])
			{
				StyleBase2 chunk = builder.ForKindText(change.GetKind(), change.GetText());
				// The piece copies the style of the block run at the same index as the bound it
				// falls within.
				ChangeStyler.CopyObjectStyle(chunk.ReadSource(), block.PortionItems()[index].ReadSource());
				for (int index1 = 0; index1 < bounds.Count; ++index1)
					bounds[index1] -= change.GetText().Length;
				result.Add(chunk);
				break;
			}
			if (bounds[index] > 0)
			{
				StyleBase2 chunk = builder.ForKindText(change.GetKind(), change.GetText().Substring(0, bounds[index]));
				ChangeStyler.CopyObjectStyle(chunk.ReadSource(), block.PortionItems()[index].ReadSource());
				change.SetText(change.GetText().Substring(bounds[index], change.GetText().Length - bounds[index]));
				// Saved first, because the loop below also reduces bounds[index] itself.
				int num = bounds[index];
				for (int index1 = 0; index1 < bounds.Count; ++index1)
					bounds[index1] -= num;
				result.Add(chunk);
			}
		}
	}

	/// <summary>
	/// Get cumulative text lengths of the child chunks
	/// </summary>
	private static int[] GetBoundaries(ComparisonNode3 chunk)
	{
		// Builds cumulative end offsets. For example, run texts "ab", "cde" and "f" give [2, 5,
		// 6]. Children that are not StyleBase2 add no entry.
		List<int> intList = new List<int>();
		int num1 = 0;
		foreach (ComparisonNode3 child in chunk.GetChildNodes())
		{
			if (child is StyleBase2)
			{
				intList.Add(RemoveFormFeeds((child as StyleBase2).GetText()).Length);
				// num1 counts entries so far, so it is also the index of the one just added.
				if (num1 > 0)
					intList[num1] += intList[num1 - 1];
				++num1;
			}
		}
		return intList.ToArray();
	}

	/// <summary>
	/// Get string with removed \f
	/// </summary>
	private static string RemoveFormFeeds(string text)
	{
		// Null or empty input yields an empty string.
		return !string.IsNullOrEmpty(text) ? text.Replace("\f", string.Empty) : string.Empty;
	}
}
