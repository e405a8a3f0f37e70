/*
 * Declares keyed lookups that return Collection<string> for options and choices, a default getter
 * for each, and get and set access to an ITextBuffer2 option set.
 */
using System.Collections.ObjectModel;

internal interface IOptionSource
{
    Collection<string> GetOptions(string key);
    Collection<string> GetChoices(string key);
    string GetDefaultOption();
    string GetDefaultChoice();
    ITextBuffer2 GetOptionSet();
    void SetOptions(ITextBuffer2 options);
}
