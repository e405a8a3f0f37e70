/// <summary>
/// Hashes with or without an IEqualityComparer and supplies a string label.
/// </summary>
internal interface IHashable
{
    int ComputeHash(System.Collections.IEqualityComparer equalityComparer);

    int ComputeHash();

    string Label();
}
