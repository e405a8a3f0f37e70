/*
 * Decides whether two fill results are equal field by field. It first requires the same dfzd kind
 * and then dispatches to the comparer for that kind. Each kind comparer starts with CompareBase,
 * which compares the transform only when compareTransform is true. Every check returns false at
 * the first difference, and kinds other than the three handled ones never compare equal.
 */
using System;

internal static class ItemComparer2
{
	/// <summary>
	/// The casts assume dfzd matches the runtime type. Two values of an unhandled kind return false
	/// even when they are identical.
	/// </summary>
	public static bool CompareItems(FillResult first, FillResult second, bool compareTransform)
	{
		if (first.dfzd() != second.dfzd())
		{
			bool result = false;
			return result;
		}
		switch (first.dfzd())
		{
		case ShapeKind5.abrs:
			return CompareSimpleItems((FramedShape)first, (FramedShape)second, compareTransform);
		case ShapeKind5.abrv:
			return CompareContainers((GradientBrush)first, (GradientBrush)second, compareTransform);
		case ShapeKind5.abrt:
			return CompareExtendedItems((GradientFill)first, (GradientFill)second, compareTransform);
		default:
		{
			bool result = false;
			return result;
		}
		}
	}

	/// <summary>
	/// Both fills and both borders are compared with ColorValue.azgv, and the bounds with Equals.
	/// </summary>
	public static bool CompareSimpleItems(FramedShape first, FramedShape second, bool compareTransform)
	{
		if (!CompareBase(first, second, compareTransform))
		{
			bool result = false;
			return result;
		}
		if (!ColorValue.azgv(first.GetFill(), second.GetFill()))
		{
			bool result = false;
			return result;
		}
		if (!ColorValue.azgv(first.GetBorder(), second.GetBorder()))
		{
			bool result = false;
			return result;
		}
		if (!first.GetBounds().Equals(second.GetBounds()))
		{
			bool result = false;
			return result;
		}
		return true;
	}

	/// <summary>
	/// Checks IsRelative and the bounds, then both offsets with BytesUtil.bxfa and both scales with
	/// KeyUtil.dhgz. The order of checks only decides which one fails first.
	/// </summary>
	public static bool CompareExtendedItems(GradientFill first, GradientFill second, bool compareTransform)
	{
		if (!CompareBase(first, second, compareTransform))
		{
			bool result = false;
			return result;
		}
		if (first.IsRelative() != second.IsRelative())
		{
			bool result = false;
			return result;
		}
		if (!first.GetBounds().Equals(second.GetBounds()))
		{
			bool result = false;
			return result;
		}
		if (!BytesUtil.bxfa(first.GetStartOffset(), second.GetStartOffset()))
		{
			bool result = false;
			return result;
		}
		if (!KeyUtil.dhgz(first.GetEndScale(), second.GetEndScale()))
		{
			bool result = false;
			return result;
		}
		if (!BytesUtil.bxfa(first.GetEndOffset(), second.GetEndOffset()))
		{
			bool result = false;
			return result;
		}
		if (!KeyUtil.dhgz(first.GetStartScale(), second.GetStartScale()))
		{
			bool result = false;
			return result;
		}
		return true;
	}

	/// <summary>
	/// The bkey and bkew results go through the AreEqual overloads, which are chosen by their
	/// return types.
	/// </summary>
	public static bool CompareContainers(GradientBrush first, GradientBrush second, bool compareTransform)
	{
		if (!CompareBase(first, second, compareTransform))
		{
			bool result = false;
			return result;
		}
		if (!ColorValue.azgv(first.bkez(), second.bkez()))
		{
			bool result = false;
			return result;
		}
		if (!first.bkex().Equals(second.bkex()))
		{
			bool result = false;
			return result;
		}
		if (!AreEqual(first.bkey(), second.bkey()))
		{
			bool result = false;
			return result;
		}
		return AreEqual(first.bkew(), second.bkew());
	}

	/// <summary>
	/// Compares ecdq directly, etyy and etyx with ArrayHelper.craj, and etyw through an AreEqual
	/// overload.
	/// </summary>
	private static bool CompareBase(FillResult first, FillResult second, bool compareTransform)
	{
		if (compareTransform && !AffineMatrix.AreEqual(first.ecdp(), second.ecdp()))
		{
			return false;
		}
		if (first.ecdq() != second.ecdq())
		{
			return false;
		}
		if (!ArrayHelper.craj(first.etyy(), second.etyy()))
		{
			return false;
		}
		if (!ArrayHelper.craj(first.etyx(), second.etyx()))
		{
			return false;
		}
		if (!AreEqual(first.etyw(), second.etyw()))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// The same reference, including both being null, counts as equal, while exactly one null
	/// counts as unequal. Then cmcu and the cmcv count must match. For each of the first cmcv
	/// entries of cmct, the eqju and eqjw values must match, and so must every eqjv element,
	/// compared with adwh.
	/// </summary>
	private static bool AreEqual(Brush4 first, Brush4 second)
	{
		if (first == second)
		{
			return true;
		}
		if (first == null || second == null)
		{
			return false;
		}
		if (first.cmcu() != second.cmcu())
		{
			return false;
		}
		if (first.cmcv() != second.cmcv())
		{
			return false;
		}
		for (int i = 0; i < first.cmcv(); i++)
		{
			if (first.cmct()[i].eqju() != second.cmct()[i].eqju())
			{
				return false;
			}
			if (first.cmct()[i].eqjw() != second.cmct()[i].eqjw())
			{
				return false;
			}
			for (int j = 0; j < first.cmct()[i].eqjv().Count; j++)
			{
				if (!first.cmct()[i].eqjv()[j].adwh(second.cmct()[i].eqjv()[j]))
				{
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Equal when both are the same reference or both null, or when the lengths match and every
	/// pair passes GradientStop2.bobv.
	/// </summary>
	private static bool AreEqual(GradientStop2[] first, GradientStop2[] second)
	{
		if (first == second)
		{
			return true;
		}
		if (first == null || second == null)
		{
			return false;
		}
		if (first.Length != second.Length)
		{
			return false;
		}
		for (int i = 0; i < first.Length; i++)
		{
			if (!GradientStop2.bobv(first[i], second[i]))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Same rules as the stop-array overload, with ColorValue.azgv applied to each pair of
	/// elements.
	/// </summary>
	private static bool AreEqual(ColorValue[] first, ColorValue[] second)
	{
		if (first == second)
		{
			return true;
		}
		if (first == null || second == null)
		{
			return false;
		}
		if (first.Length != second.Length)
		{
			return false;
		}
		for (int i = 0; i < first.Length; i++)
		{
			if (!ColorValue.azgv(first[i], second[i]))
			{
				return false;
			}
		}
		return true;
	}
}
