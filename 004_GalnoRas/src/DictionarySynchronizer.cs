/*
 * Copies eight dictionaries from a repository opened at the index path into the matching
 * dictionaries of an index. While the copy runs, repository messages are forwarded to the index
 * events. SyncDictionaries attaches the handler, calls SyncAll, and detaches the handler even when
 * a copy throws.
 */
using System;

internal sealed class DictionarySynchronizer
{
    private readonly IndexHandle index;
    private readonly GalnoRas.Search.Dictionaries.DictionaryRepository repository;

    public DictionarySynchronizer(SearchIndexContext context, IndexHandle index)
    {
        this.index = index;
        repository = new GalnoRas.Search.Dictionaries.DictionaryRepository(context.GetIndexPath(), false);
    }

    public void SyncDictionaries()
    {
        repository.AddMessageHandler(new System.Action<string>(OnMessage));
        try
        {
            SyncAll();
        }
        finally
        {
            // A new delegate for the same instance method compares equal to the one that was
            // added, so this call removes it.
            repository.RemoveMessageHandler(new System.Action<string>(OnMessage));
        }
    }

    private void CopyDictionary(GalnoRas.Search.Dictionaries.DictionaryBase source, GalnoRas.Search.Dictionaries.DictionaryBase target)
    {
        // The source is loaded before the target is cleared. Entries already in the target are
        // dropped before the merge, and the repository copy is emptied afterwards.
        source.TryLoad();
        target.Clear();
        target.MergeFrom(source);
        source.Clear();
    }

    private void SyncAll()
    {
        CopyDictionary(repository.AliasDictionary, index.GetDictionaries().AliasDictionary);
        CopyDictionary(repository.StopWordDictionary, index.GetDictionaries().StopWordDictionary);
        CopyDictionary(repository.SynonymDictionary, index.GetDictionaries().SynonymDictionary);
        CopyDictionary(repository.DocumentPasswords, index.GetDictionaries().DocumentPasswords);
        CopyDictionary(repository.SpellingCorrector, index.GetDictionaries().SpellingCorrector);
        CopyDictionary(repository.HomophoneDictionary, index.GetDictionaries().HomophoneDictionary);
        CopyDictionary(repository.Alphabet, index.GetDictionaries().Alphabet);
        CopyDictionary(repository.CharacterReplacements, index.GetDictionaries().CharacterReplacements);
    }

    private void OnMessage(string message)
    {
        GalnoRas.Search.Events.EventHub events = index.GetEvents();
        events.cnzm(message, false);
    }
}
