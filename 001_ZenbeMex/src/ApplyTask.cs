/// <summary>
/// Pushes the owner's source appearance onto the owner's target as a property, then commits the
/// target.
/// </summary>
internal sealed class ApplyTask : AttributeBase
{
	public ApplyTask(AttributeSource2 source) : base(AttributeKind.Apply, source, 0) { }

	internal override void ApplyChanges()
	{
		GetOwner().GetTarget().SetProperty(GetOwner().GetSource().GetAppearance());
		GetOwner().GetTarget().Commit();
	}
}
