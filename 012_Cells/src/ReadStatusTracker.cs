/// <summary>
/// Polls StatusRegister for pending bits and records in hasStatus whether any were seen. A read
/// that finds none resets the register through btxu(-1) and then lwr or lws. A failed read leaves
/// hasStatus unchanged; only ClearStatus clears it.
/// </summary>
internal sealed class ReadStatusTracker : StatusReaderBase
{
    private bool hasStatus;

    public void ClearStatus()
    {
        this.hasStatus = false;
    }

    public bool HasStatus()
    {
        return this.hasStatus;
    }

    public override bool TryReadStatus()
    {
        StatusRegister.btxt();
        // 192 is the mask 0xC0, covering bits 6 and 7; either bit set counts as pending.
        if ((StatusRegister.rqn() & 192) != 0)
        {
            this.hasStatus = true;
            return true;
        }
        else
        {
            StatusRegister.btxu(-1);
            StatusRegister.lwr();
            return false;
        }
    }

    public override bool TryReadStatusExtended()
    {
        // The pending bits may be set in either of the two values, rqo() or rqp().
        StatusRegister.btxt();
        if ((StatusRegister.rqo() & 192) != 0 ||
            (StatusRegister.rqp() & 192) != 0)
        {
            this.hasStatus = true;
            return true;
        }
        else
        {
            StatusRegister.btxu(-1);
            StatusRegister.lws();
            return false;
        }
    }
}
