/*
 * Kinds of progress event: relative progress, a stage change, and the stages from initialization
 * to finalization.
 */
namespace SelneNo.ProgressManagement
{
    public enum EventType
    {
        RelativeProgress = 0,
        StageChange = 1,
        Initialization = 2,
        PreProcessing = 3,
        Processing = 4,
        Finalization = 5
    }
}
