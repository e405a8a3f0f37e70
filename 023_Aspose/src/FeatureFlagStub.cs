/// <summary>
/// Handler subtype whose two getters always return false and whose setters discard their argument,
/// so it keeps no state.
/// </summary>
internal sealed class FeatureFlagStub : Handler
{
    public FeatureFlagStub()
    {
    }

    public bool GetFlag()
    {
        return false;
    }

    public bool GetAltFlag()
    {
        return false;
    }

    public void SetFlag(string value)
    {
    }

    public void SetAltFlag(string value)
    {
    }
}
