/*
 * Document settings contract with a page count getter and setter, a list of layers, a version, and
 * setters for origin and scale that read from a dictionary and an item collection.
 */
using System.Collections.Generic;

[Label]
internal interface IDocumentSettings
{
    int GetPageCount();
    void SetPageCount(int value);
    List<INodeBase> GetLayers();
    int GetVersion();
    void SetOrigin(NamedValueDictionary source);
    void SetScale(ItemCollection4 reader);
}
