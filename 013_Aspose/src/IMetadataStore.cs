/*
 * Metadata store that lists string keys, checks for keys and loads string pairs.
 */
using System.Collections.Generic;

internal interface IMetadataStore
{
    string[] GetKeys();
    bool Contains(object key);
    void Load(IDictionary<string, string> values);
}
