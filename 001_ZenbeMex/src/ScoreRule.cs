/// <summary>
/// A base for rules that test a ByteScanner and, when the test passes, hand their Effect to
/// scanner.efdg().eidy. Apply resets the score to 0 on every call, whether or not the rule applies,
/// so a score set earlier is lost. GetScaledScore multiplies the current score by the factor cast
/// to int.
/// </summary>
abstract class ScoreRule
{
    private int score;

    protected abstract bool CanApply(ByteScanner scanner);
    protected abstract ScoreMultiplier GetFactor();
    protected abstract Effect GetEffect();

    protected ScoreRule() {}

    internal bool Apply(ByteScanner scanner)
    {
        score = 0;
        if (CanApply(scanner))
        {
            scanner.efdg().eidy(GetEffect());
            return true;
        }
        return false;
    }
    internal int GetScore() => score;

    internal void SetScore(int value) => score = value;

    internal int GetScaledScore() => score * (int) GetFactor();
}
