/*
 * Resolves a box-style value into four edge lengths once, in the private constructor, and exposes
 * them through getters. Create is the only way to build one. A value whose GetCode() is 2 is read
 * as an OptionList and spread over top, right, bottom and left by ExpandValues. Any other value is
 * used for all four edges. Each edge is then converted with CssLength.FromCssValue after a cast
 * through object.
 */
#pragma warning disable
using System;

sealed class EdgeValues : ValueNodeBase
	{
	private readonly SizedStyleKey top;

	private readonly SizedStyleKey right;

	private readonly SizedStyleKey bottom;

	private readonly SizedStyleKey left;

	private EdgeValues(ValueBase value) : base(value)
		{
		ValueBase[] array;
		if (value.GetCode() == 2)
			{
			array = ExpandValues(value as OptionList);
			}
		else
			{
			// A single value applies to every edge, in top, right, bottom, left order.
			array = new ValueBase[] { value, value, value, value };
			}
		top = CssLength.FromCssValue((UnsupportedDataReader)(object)array[0]);
		right = CssLength.FromCssValue((UnsupportedDataReader)(object)array[1]);
		bottom = CssLength.FromCssValue((UnsupportedDataReader)(object)array[2]);
		left = CssLength.FromCssValue((UnsupportedDataReader)(object)array[3]);
		}

	internal static EdgeValues Create(ValueBase value)
		{
		return new EdgeValues(value);
		}

	/// <summary>
	/// Missing edges are filled like CSS box shorthand. Example: "1 2 3" gives top 1, right 2,
	/// bottom 3, left 2. An empty list leaves all four null, and entries past the fourth are
	/// ignored.
	/// </summary>
	private ValueBase[] ExpandValues(OptionList list)
		{
		ValueBase[] array = new ValueBase[4];
		int index;
		for (index = 0; index < list.Count() && index < array.Length; index++)
			{
			array[index] = list[index];
			}
		int count = list.Count();
		// The switch uses the full list count, so counts of 0 or of 4 and more take no branch. For
		// example, "1 2" copies top to bottom and right to left, giving top 1, right 2, bottom 1,
		// left 2.
		switch (count)
			{
		case 1:
			array[1] = (array[2] = (array[3] = array[0]));
			break;
		case 2:
			array[2] = array[0];
			array[3] = array[1];
			break;
		case 3:
			array[3] = array[1];
			break;
		}
		return array;
		}

	public SizedStyleKey GetTop()
		{
		return top;
		}

	public SizedStyleKey GetRight()
		{
		return right;
		}

	public SizedStyleKey GetBottom()
		{
		return bottom;
		}

	public SizedStyleKey GetLeft()
		{
		return left;
		}
	}
