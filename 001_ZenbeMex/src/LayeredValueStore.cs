/*
 * Stores values by integer id and resolves each read through three layers. GetValue first checks
 * the parent store's own entries with Peek, then this store's entries, then the full GetValue of
 * the store built by the provider chain. Writes go only to this store's NodeList2, and a null
 * write removes the id. CloneScope gives the copy its own list and a chained provider, but keeps
 * the same parent reference.
 */
using System;

internal class LayeredValueStore : IAttributeStore2 {
    private IBuilderChain header;
    private IAttributeStore2 subDocument;
    private NodeList2<object> props = new NodeList2<object>();

    public LayeredValueStore() {
    }

    public object GetValue(int theId) {
        object rv = null;

        // Get available property from subdocument
        if (subDocument != null) {
            // Peek, not GetValue, so only the parent's own entries are consulted before this
            // store's.
            rv = subDocument.Peek(theId);
        }

        // Get available property from this part
        if (rv == null) {
            rv = props[theId];

            // Try to retrieve it from the parent
            if ((rv == null) && (GetProvider() != null)) {
                IAttributeStore2 parentDoc = GetProvider().Build();
                if (parentDoc != null) {
                    return parentDoc.GetValue(theId);
                }
            }
        }

        return rv;
    }

    public void Remove(int theId) {
        props.abeb(theId);
    }

	public void Clear() {
        props.abds();
    }

    public object Peek(int theId) {
        return props[theId];
    }

    public bool ContainsKey(int theId) {
        return props.abdu(theId);
    }

    public void SetValue(int theId, Object theValue) {
        if (theValue != null) {
            props[theId] = theValue;
        } else if (props.abdu(theId)) {
            Remove(theId);
        }
    }

    public IAttributeStore2 CloneScope() {
        LayeredValueStore newObj = (LayeredValueStore)MemberwiseClone();
        newObj.props = new NodeList2<object>(props);

        if (header != null)
            newObj.header = header.Chain();

        return newObj;
    }

    /// <summary>
    /// Reports whether any non-ignored key of this store resolves to a value that differs from the
    /// reference's. Nothing to compare gives false, and no reference at all gives true. Only this
    /// store's own keys are walked, but each is resolved through GetValue, so it may take the
    /// parent's value.
    /// </summary>
    public bool HasDifferences(int[] ignoreKeys, IAttributeStore2 refDocumentSubData) {
        if (Count() == 0 &&
            (subDocument == null || subDocument.Count() == 0))
            return false;

        if (refDocumentSubData == null && (GetProvider() == null || GetProvider().Build() == null))
            return true;

        IAttributeStore2 refSubData = (refDocumentSubData != null) ? refDocumentSubData : GetProvider().Build();

        NodeList2<object>.NodeEnumerator it = props.abdw();
        while (it.aben()) {
            if (isIgnoreKey(ignoreKeys, it.aber()))
                continue;

            Object myData = GetValue(it.aber());

            // A null resolved value is skipped; otherwise Equals decides. A reference that returns
            // null for the key therefore counts as a difference.
            if (myData != null) {
                Object theirData = refSubData.GetValue(it.aber());
                if (!myData.Equals(theirData))
                    return true;
            }
        }

        return false;
    }

    private static bool isIgnoreKey(int[] ignoreKeys, int key) {
        if (ignoreKeys == null)
            return false;

        foreach (int ignoreKey in ignoreKeys) {
            if (ignoreKey == key)
                return true;
        }

        return false;
    }

    #region Properties

    public IBuilderChain GetProvider() {
        return header;
    }

    public void SetProvider(IBuilderChain value) {
        header = value;
    }

    public IAttributeStore2 GetParent() {
        return subDocument;
    }

    public void SetParent(IAttributeStore2 value) {
        subDocument = value;
    }

    public int Count() {
        return props.abeg();
    }

    #endregion Properties
}
