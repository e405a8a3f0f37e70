/*
 * Contract for an interruption flag: Interrupt sets it, and running work checks IsInterrupted.
 */
namespace SelneNo.Multithreading
{
    public interface IInterruptMonitor
    {
        bool IsInterrupted { get; }

        void Interrupt();
    }
}
