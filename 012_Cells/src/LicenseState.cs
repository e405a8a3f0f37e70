/// <summary>
/// Three license states, with NoVenture 0 and Licensed 2.
/// </summary>
internal enum LicenseState
{
	NoVenture,
	Evaluation,
	Licensed
}
