/*
 * Stores string options: TryGetOption returns a bool and an out value, while GetOption also takes
 * document options.
 */
using System.Collections.Generic;

internal interface IOptionStore
{
    qvy GetOptions();

    void SetOptions(IReadOnlyCollection<string> options);

    string GetOption(string name, IDocumentOptions options);

    bool TryGetOption(string name, out string value);
}
