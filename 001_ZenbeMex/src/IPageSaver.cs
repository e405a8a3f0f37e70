/// <summary>
/// Saves from a SaveContext2 and returns SaveOutputParameters.
/// </summary>
internal interface IPageSaver
{
	ZenbeMex.Saving.SaveOutputParameters Save(SaveContext2 context);
}
