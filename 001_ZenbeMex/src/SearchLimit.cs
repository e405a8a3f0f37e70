/// <summary>
/// Holds a target format code and a float limit. The limit starts at positive infinity, which is
/// larger than any finite value, until SetLimit replaces it.
/// </summary>
internal sealed class SearchLimit {
    public SearchLimit() {
    }

    private FormatCode target;
    private float limit = float.PositiveInfinity;

    public FormatCode GetTarget() {
        return target;
    }

    public void SetTarget(FormatCode value) {
        target = value;
    }

    public float GetLimit() {
        return limit;
    }

    public void SetLimit(float value) {
        limit = value;
    }
}
