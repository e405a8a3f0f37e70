/*
 * An XmlNamespaceManager that binds unknown prefixes on demand. When HasNamespace or
 * LookupNamespace finds no binding for a non-empty prefix, it builds a URI from a base string plus
 * a counter and binds the prefix to it. It also records the pair in a prefix-to-URI-list map that
 * GetPrefixMap exposes. All prefixes share the single counter, so generated URIs keep rising
 * across calls.
 */
using System.Collections.Generic;

internal sealed class GeneratedNamespaceManager : System.Xml.XmlNamespaceManager
{
    private string uriBase;
    private int counter;
    private Dictionary<string, List<string>> prefixMap;
    public GeneratedNamespaceManager(System.Xml.XmlNameTable nameTable, string baseUri)
            : base(nameTable)
    {
        // A null or empty base URI falls back to a resource string.
        SetUriBase((string.IsNullOrEmpty(baseUri)) ? ResourceStrings2.GetString(-923386473) : baseUri);
        SetPrefixMap(new Dictionary<string, List<string>>());
    }

    private string GetUriBase()
    {
        return this.uriBase;
    }

    private void SetUriBase(string value)
    {
        this.uriBase = value;
    }

    private int GetCounter()
    {
        return this.counter;
    }

    private void SetCounter(int value)
    {
        this.counter = value;
    }

    public Dictionary<string, List<string>> GetPrefixMap()
    {
        return this.prefixMap;
    }

    private void SetPrefixMap(Dictionary<string, List<string>> value)
    {
        this.prefixMap = value;
    }

    private void RegisterPrefix(string prefix)
    {
        // A null or empty prefix is never registered, so such lookups keep the base class result.
        if (string.IsNullOrEmpty(prefix))
        {
            return;
        }
        string text;
        int number;
        do
        {
            int current;
            current = GetCounter();
            this.SetCounter(current + 1);
            number = current;
            text = GetUriBase() + number.ToString();
        }
        while (this.LookupPrefix(text) != null);
        AddNamespace(prefix, text);
        DictionaryExtensions.AddToList<string, string>(GetPrefixMap(), prefix, text);
    }

    public override bool HasNamespace(string prefix)
    {
        if (!base.HasNamespace(prefix))
        {
            RegisterPrefix(prefix);
        }
        // The base class is asked again so that the answer reflects the binding just added.
        return base.HasNamespace(prefix);
    }

    public override string LookupNamespace(string prefix)
    {
        if (base.LookupNamespace(prefix) == null)
        {
            RegisterPrefix(prefix);
        }
        return base.LookupNamespace(prefix);
    }
}
