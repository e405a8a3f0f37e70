/// <summary>
/// Predicates that decide whether something carries data. A provider counts when its format exists
/// and is not identity, or when its target path has segments. A shape counts when it has a style or
/// a fill.
/// </summary>
internal static class EmptyChecks
{
	public static bool HasContent(IAxcProvider provider)
	{
		if (HasNonEmptyContent(provider))
		{
			return true;
		}
		return HasNestedContent(provider);
	}

	public static bool HasNonEmptyContent(IAxcProvider provider)
	{
		// A null format counts as no content.
		if (provider.Format() != null)
		{
			return !provider.Format().IsIdentity();
		}
		return false;
	}

	public static bool HasNestedContent(IAxcProvider provider)
	{
		return EmptyChecks.IsNotZero(provider.Target());
	}

	public static bool IsNotZero(PathBuilder path)
	{
		// A null path counts as empty, the same as one with zero segments.
		if (path != null)
		{
			return path.SegmentCount() != 0;
		}
		return false;
	}

	public static bool HasValue(AnnotationShape shape)
	{
		if (shape.GetStyle() != null)
		{
			return true;
		}
		return shape.GetFill() != null;
	}
}
