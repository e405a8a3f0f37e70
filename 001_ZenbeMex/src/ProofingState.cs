/// <summary>
/// Holds spelling, grammar and style proofing languages, each starting as NoProof; Clone returns a
/// shallow field-by-field copy.
/// </summary>
internal sealed class ProofingState
{
    internal LanguageId SpellingProof = LanguageId.NoProof;
    internal LanguageId GrammarProof = LanguageId.NoProof;
    internal LanguageId StyleProof = LanguageId.NoProof;

    public ProofingState() : base() { }

    internal ProofingState Clone()
    {
        return (ProofingState)this.MemberwiseClone();
    }
}
