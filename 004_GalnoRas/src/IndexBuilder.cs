/*
 * Stages additions to a search index in memory and merges them into the index in Flush. Register,
 * add and set calls take ids from the intern table and record entries in the "last" collections.
 * Tags are the exception: they go straight into a TokenIndex. Flush first saves the intern table
 * into the index, then copies each staged collection into the index's own collections. It then
 * merges the update's names and aliases into the word list, adds the staged documents and loads
 * the tag lookup. Reset sets every field to null, after which any method that touches them
 * dereferences null.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Encapsulates methods and fields used to build search index.
/// </summary>
internal sealed class IndexBuilder
{
    private SearchIndex4 searchIndex;
    private InternTable indexData;
    /// <summary>
    /// Field name to id; at Flush each pair goes into both the index's name-to-id and id-to-name
    /// maps.
    /// </summary>
    private Dictionary<string, int> lastFields = new Dictionary<string, int>();
    /// <summary>
    /// Entry id to the pair of owning field id and entry text.
    /// </summary>
    private Dictionary<int, KeyValuePair<int, string>> lastFieldValues = new Dictionary<int, KeyValuePair<int, string>>();
    /// <summary>
    /// Field id to its entry ids, kept only for fields the index did not already hold a list for.
    /// </summary>
    private Dictionary<int, List<int>> lastFieldValueOffsets = new Dictionary<int, List<int>>();
    private List<IndexedDocument> lastDocuments = new List<IndexedDocument>();
    /// <summary>
    /// Relation id to the pair of document index and entry id.
    /// </summary>
    private Dictionary<int, KeyValuePair<int, int>> lastDocumentPositions = new Dictionary<int, KeyValuePair<int, int>>();
    /// <summary>
    /// Document index to its pages count.
    /// </summary>
    private Dictionary<int, int> lastDocumentPagesCountValues = new Dictionary<int, int>();
    /// <summary>
    /// Document index to its label.
    /// </summary>
    private Dictionary<int, string> lastNames = new Dictionary<int, string>();
    /// <summary>
    /// Receives tags directly from AddTags and is loaded into the index at the end of Flush.
    /// </summary>
    private TokenIndex searchableDocumentUpdateCollection;

    /// <summary>
    /// Initializes a new instance of the <see cref="IndexBuilder"/> class.
    /// </summary>
    /// <param name="searchIndex">The index.</param>
    /// <param name="indexData">The index data.</param>
    public IndexBuilder(SearchIndex4 searchIndex, InternTable indexData)
    {
        this.searchIndex = searchIndex;
        this.indexData = indexData;
        searchableDocumentUpdateCollection = new TokenIndex(searchIndex);
    }

    public void Reset()
    {
        // The null check makes a second Reset do nothing.
        if (searchIndex != null)
        {
            searchIndex = null;
            indexData = null;
            lastFields = null;
            lastFieldValues = null;
            lastFieldValueOffsets = null;
            lastDocuments = null;
            lastDocumentPositions = null;
            lastDocumentPagesCountValues = null;
            lastNames = null;
            searchableDocumentUpdateCollection = null;
        }
    }

    /// <summary>
    /// Adds the last changes.
    /// </summary>
    /// <param name="updateInfo">The update info.</param>
    public void Flush(IndexTable updateInfo)
    {
        indexData.SaveTo(searchIndex);
        Dictionary<string, int> fields = searchIndex.GetDocumentIds();
        Dictionary<int, string> fieldValues = searchIndex.GetPathsById();
        // Dictionary.Add throws ArgumentException on a key already present, so a staged id or name
        // that the index already holds stops Flush partway, after earlier collections were already
        // changed.
        foreach (KeyValuePair<string, int> item in lastFields)
        {
            fields.Add(item.Key, item.Value);
            fieldValues.Add(item.Value, item.Key);
        }
        Dictionary<int, KeyValuePair<int, string>> documentFieldValues = searchIndex.GetDocumentNodes();
        foreach (KeyValuePair<int, KeyValuePair<int, string>> item in lastFieldValues)
        {
            documentFieldValues.Add(item.Key, item.Value);
        }
        Dictionary<int, List<int>> documentFieldValueOffsets = searchIndex.GetChildIds();
        foreach (KeyValuePair<int, List<int>> item in lastFieldValueOffsets)
        {
            documentFieldValueOffsets.Add(item.Key, item.Value);
        }
        Dictionary<int, KeyValuePair<int, int>> documentPositions = searchIndex.GetDocumentSlots();
        Dictionary<int, List<int>> indices = searchIndex.GetSlotChildren();
        // Each relation is also appended to its document's list, keyed by document index;
        // relations 7 to (2, 40) and 8 to (2, 41) append 7 and 8 to the list for document 2.
        foreach (KeyValuePair<int, KeyValuePair<int, int>> item in lastDocumentPositions)
        {
            documentPositions.Add(item.Key, item.Value);
            List<int> docValueIndex;
            if (indices.ContainsKey(item.Value.Key))
            {
                docValueIndex = indices[item.Value.Key];
            }
            else
            {
                docValueIndex = new List<int>();
                indices.Add(item.Value.Key, docValueIndex);
            }
            docValueIndex.Add(item.Key);
        }
        Dictionary<int, int> documentPagesCountValues = searchIndex.GetDocumentLengths();
        foreach (KeyValuePair<int, int> item in lastDocumentPagesCountValues)
        {
            documentPagesCountValues.Add(item.Key, item.Value);
        }
        foreach (KeyValuePair<int, string> item in lastNames)
        {
            searchIndex.GetDocumentTitles().Add(item.Key, item.Value);
        }
        // Names are added only when absent, ignoring case, and aliases are then removed. Starting
        // from ["A.doc"], Names ["a.DOC", "b.doc"] give ["A.doc", "b.doc"]; Aliases ["B.DOC"] then
        // leave ["A.doc"]. A key found in both lists therefore ends up removed.
        List<string> updatedDocumentKeys = searchIndex.GetWords();
        foreach (string updateDocumentKey in updateInfo.Names)
        {
            if (IndexOfDocumentKey(updatedDocumentKeys, updateDocumentKey) < 0)
            {
                updatedDocumentKeys.Add(updateDocumentKey);
            }
        }
        int index;
        foreach (string removeDocumentKey in updateInfo.Aliases)
        {
            index = IndexOfDocumentKey(updatedDocumentKeys, removeDocumentKey);
            if (index >= 0)
            {
                updatedDocumentKeys.RemoveAt(index);
            }
        }
        searchIndex.AddDocuments(lastDocuments);
        searchIndex.LoadWordLookup(searchableDocumentUpdateCollection);
    }

    /// <summary>
    /// Linear search ignoring case; it returns the first match or -1.
    /// </summary>
    private static int IndexOfDocumentKey(List<string> list, string documentKey)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (string.Equals(list[i], documentKey, StringComparison.OrdinalIgnoreCase))
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Adds the field.
    /// </summary>
    /// <param name="fieldName">Name of the field.</param>
    public int RegisterName(string fieldName)
    {
        int num = indexData.TakeCodeId();
        // Staging the same name twice throws ArgumentException.
        lastFields.Add(fieldName, num);
        return num;
    }

    /// <summary>
    /// Adds the name of the index.
    /// </summary>
    public void SetLabel(int indexIndex, string indexName)
    {
        // A null label is ignored, while an empty one is still stored.
        if (indexName == null)
        {
            return;
        }
        lastNames.Add(indexIndex, indexName);
    }

    /// <summary>
    /// Adds field value.
    /// </summary>
    /// <param name="fieldIndex"></param>
    /// <param name="value">The value.</param>
    public int AddEntry(int fieldIndex, string value)
    {
        int num = indexData.TakeCodeIdFast();
        lastFieldValues.Add(num, new KeyValuePair<int, string>(fieldIndex, value));
        List<int> list;
        // When the index already lists entries for this field, the new id goes straight into that
        // list before any Flush; otherwise it is staged.
        if (searchIndex.GetChildIds().ContainsKey(fieldIndex))
        {
            list = searchIndex.GetChildIds()[fieldIndex];
        }
        else if (lastFieldValueOffsets.ContainsKey(fieldIndex))
        {
            list = lastFieldValueOffsets[fieldIndex];
        }
        else
        {
            list = new List<int>();
            lastFieldValueOffsets.Add(fieldIndex, list);
        }
        list.Add(num);
        return num;
    }

    public int GetNameId(string fieldValue)
    {
        int num = indexData.GetNameId(fieldValue);
        return num;
    }

    /// <summary>
    /// Adds document field value.
    /// </summary>
    /// <param name="documentIndex"></param>
    /// <param name="fieldValueIndex"></param>
    public int AddRelation(int documentIndex, int fieldValueIndex)
    {
        int num = indexData.TakeRefId();
        // The relation is only staged here; grouping by document happens in Flush.
        lastDocumentPositions.Add(num, new KeyValuePair<int, int>(documentIndex, fieldValueIndex));
        return num;
    }

    /// <summary>
    /// Adds the given document into index.
    /// </summary>
    /// <param name="document">Document to add</param>
    /// <param name="includeFormatting"><c>true</c> to use original document formatting for pages conversion.</param>
    public void AddDocument(GalnoRas.Search.Common.Document document, bool includeFormatting)
    {
        // Only the source kind, key, modification date and formatting flag are kept from the
        // document.
        IndexedDocument item = new IndexedDocument(document.DocumentSourceKind, document.DocumentKey, document.ModificationDate, includeFormatting);
        lastDocuments.Add(item);
    }

    /// <summary>
    /// Sets document pages count value
    /// </summary>
    /// <param name="documentIndex"></param>
    /// <param name="count"></param>
    public void AddValue(int documentIndex, int count)
    {
        // A second count for the same document index throws ArgumentException.
        lastDocumentPagesCountValues.Add(documentIndex, count);
    }

    /// <summary>
    /// Sets document attributes.
    /// </summary>
    /// <param name="documentIndex">Document index</param>
    /// <param name="attributes">Document attributes</param>
    public void AddTags(int documentIndex, string[] attributes)
    {
        // Null or empty arrays add nothing, and null or empty tags inside an array are skipped.
        if (attributes == null || attributes.Length == 0)
        {
            return;
        }
        for (int i = 0; i < attributes.Length; i++)
        {
            string attribute = attributes[i];
            if (attribute != null && attribute.Length > 0)
            {
                AttributeChange.AddAttributeIndex(searchableDocumentUpdateCollection, documentIndex, attribute);
            }
        }
    }
}
