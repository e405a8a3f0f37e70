/// <summary>
/// Carries an owner record and a template cell, together with title and description text and a
/// level starting at 1.
/// </summary>
internal sealed class RequestEnvelope
{
	[TrackedAttribute]
	internal ItemRecord2 owner;

	[TrackedAttribute]
	internal CellData template;

	internal string title;

	internal string description;

	internal int level = 1;

	internal RequestEnvelope(ItemRecord2 owner, CellData template)
	{
		this.owner = owner;
		this.template = template;
	}
}
