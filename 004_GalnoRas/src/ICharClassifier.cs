/// <summary>
/// Classifies a ushort code unit as letter or digit.
/// </summary>
internal interface ICharClassifier
{
    bool IsLetter(ushort p0);

    bool IsDigit(ushort p0);
}
