/// <summary>
/// Carries no state; only a public constructor.
/// </summary>
internal sealed class ReservedState
{
   public ReservedState()
   {
   }
}
