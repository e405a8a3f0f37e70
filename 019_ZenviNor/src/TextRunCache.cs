using System;
using System.Collections.Generic;

/// <summary>
/// Groups text labels into EncodingState entries keyed by layer index. Add11 creates an entry for
/// the first label of a layer and otherwise, unless merging, shifts the label by the last label's
/// line spacing. It then raises the entry's bottom margin, rows and left margin to the largest
/// value seen, adds to its top margin and appends the label.
/// </summary>
[StringValue]
internal sealed class TextRunCache
{
	private int limit;

	private readonly Dictionary<int, EncodingState> states = new Dictionary<int, EncodingState>();

	public TextRunCache(int initialLimit) => limit = initialLimit;

	public int GetCount()
	{
		return states.Count;
	}

	public int CalculatePenalty(TextLabel label)
	{
		int num = 0;
		if (states.ContainsKey(label.GetLayerIndex()))
		{
			float factor = 1f;
			TextLabel first = states[label.GetLayerIndex()].GetItems()[0];
			if (first.GetStyle().IsBold())
			{
				factor *= 1.3f;
				if (first.GetStyle().IsItalic())
				{
					factor *= 1.05f;
				}
			}
			if (factor > 1f && first.GetText().Length > 0)
			{
				// Only a bold first label gives a penalty, with factor 1.3, or about 1.365 when
				// also italic; for bold only, with 35 max lines and text length 5, 7 times 0.3 is
				// 2.1, giving -2.
				num -= (int)((float)first.GetMaxLines() / (float)first.GetText().Length * (factor - 1f));
			}
		}
		return num;
	}

	public EncodingState GetEntry(int layerIndex)
	{
		return states[layerIndex];
	}

	public void Remove(int layerIndex)
	{
		states.Remove(layerIndex);
	}

	public void Add11(TextLabel label, bool merge)
	{
		int num = label.GetLayerIndex();
		// True for a new or empty layer, so this label's values replace the entry's instead of
		// being compared.
		bool flag = !states.ContainsKey(num) || !(states[num].GetItems().Count > 0);
		if (!states.ContainsKey(num))
		{
			states.Add(num, new EncodingState(num, label.GetLayout(), limit));
		}
		else if (!merge && !flag)
		{
			List<TextLabel> list = states[num].GetItems();
			int index = list.Count - 1;
			TextLabel previous = list[index];
			label.SetBaseline(label.GetBaseline() + previous.GetLineSpacing());
			label.SetAscent(label.GetAscent() + previous.GetLineSpacing());
		}
		int num2 = label.GetTabStop();
		int num3 = label.GetDepth();
		if (num2 > num3)
		{
			num2 = num3;
			label.SetTabStop(num3);
		}
		int num4 = label.GetEffectiveWidth();
		if (flag || states[num].GetBottomMargin() < num4)
		{
			states[num].SetBottomMargin(num4);
		}
		// Whitespace-only labels leave rows and left margin unchanged unless merging.
		bool flag2 = string.IsNullOrEmpty(label.GetText().Trim()) && !merge;
		if (!flag2 && (flag || states[num].GetRows() < num2))
		{
			states[num].SetRows(num2);
		}
		if (!flag2 && (flag || states[num].GetLeftMargin() < num3))
		{
			states[num].SetLeftMargin(num3);
		}
		EncodingState state = states[num];
		state.SetTopMargin(state.GetTopMargin() + (int)Math.Round(label.GetPadding() + label.GetBaseline()));
		states[num].GetItems().Add(label);
	}
}
