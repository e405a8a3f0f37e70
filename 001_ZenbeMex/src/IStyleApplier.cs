/// <summary>
/// Applies, merges, blends by a float ratio, resets and sets Resource styles.
/// </summary>
internal interface IStyleApplier
{
	void ApplyStyle(LayoutImage image, Resource resource);

	void MergeStyles(Resource first, Resource second);

	void BlendStyles(Resource first, Resource second, float ratio);

	void ResetStyle();

	void SetStyle(Resource resource);
}
