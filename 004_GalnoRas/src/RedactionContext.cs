/*
 * Holds the trial limits for the current mode and a user-rejection flag that stays set once set,
 * and turns them into a redaction result. A trial restriction takes priority, then rejection, and
 * otherwise the result is success.
 */
using GalnoRas.Redaction;

internal sealed class RedactionContext
{
    private readonly TrialLimiter rules = TrialLimiter.CreateForCurrentMode();
    private bool userRejected;

    public RedactionContext()
    {
    }

    public TrialLimiter GetRules()
    {
      return rules;
    }

    public bool IsUserRejected()
    {
      return userRejected;
    }

    public void SetUserRejected(bool rejected)
    {
      // Once the flag is true it cannot be cleared, so passing false only matters while it is
      // still false.
      if (!userRejected)
      {
        userRejected = rejected;
      }
    }

    public RedactionResult BuildRedactionResult()
    {
      if (!GetRules().IsAllowed(LicenseLevel2.Internal))
      {
        return RedactionResult.Partial(GetRules().GetTrialMessage());
      }
      if (IsUserRejected())
      {
        return RedactionResult.Partial("Changes were partially rejected by user");
      }
      return RedactionResult.Successful();
    }
}
