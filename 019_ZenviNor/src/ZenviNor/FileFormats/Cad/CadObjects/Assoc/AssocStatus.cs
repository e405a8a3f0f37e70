/*
 * Seven association statuses numbered implicitly 0 to 6; IsUpToDateAssocStatus is 0 and so the
 * default, followed by the changed, failed, erased and suppressed states.
 */
namespace ZenviNor.FileFormats.Cad.CadObjects.Assoc
{
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public enum AssocStatus
    {
        IsUpToDateAssocStatus,
        ChangedDirectlyAssocStatus,
        ChangedTransitivelyAssocStatus,
        ChangedNoDifferenceAssocStatus,
        FailedToEvaluateAssocStatus,
        ErasedAssocStatus,
        SuppressedAssocStatus
    }
}
