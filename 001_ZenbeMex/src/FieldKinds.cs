/*
 * Maps merge fields and merge field kinds to FieldKind5, telling region starts and region ends
 * apart from every other field.
 */
using System;
using ZenbeMex.Fields;

/// <summary>
/// Tells whether a merge field starts or ends a region.
/// </summary>
internal static class FieldKinds
{
	internal static FieldKind5 GetMergeFieldState(Field field)
	{
		if (field.Type != FieldType.FieldMergeField)
			return FieldKind5.None;

		FieldMergeField mergeField = (FieldMergeField)field;
		// Start is tested first, so a field that reports both counts as RegionStart.
		if (mergeField.IsRegionStart())
			return FieldKind5.RegionStart;

		if (mergeField.IsRegionEnd())
			return FieldKind5.RegionEnd;

		return FieldKind5.None;
	}

	internal static FieldKind5 ToMergeFieldState(FieldMergeField.MergeFieldKind kind)
	{
		switch (kind)
		{
			case FieldMergeField.MergeFieldKind.Regular:
			case FieldMergeField.MergeFieldKind.Image:
			case FieldMergeField.MergeFieldKind.Text:
				return FieldKind5.None;
			case FieldMergeField.MergeFieldKind.RegionStart:
				return FieldKind5.RegionStart;
			case FieldMergeField.MergeFieldKind.RegionEnd:
				return FieldKind5.RegionEnd;
			default:
				// Any kind not listed, such as an undefined enum value, throws.
				throw new ArgumentOutOfRangeException();
		}
	}
}
