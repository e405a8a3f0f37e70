using System.IO;

/// <summary>
/// Gives a description and writes itself to a text stream.
/// </summary>
interface IDescribable
{
    /// <summary>
    /// The description.
    /// </summary>
    /// <returns>
    /// The <see cref="T:System.String" />.
    /// </returns>
    string GetDescription();

    void WriteTo(StreamWriter writer);
}
