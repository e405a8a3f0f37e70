/*
 * Node holding children addressed by name through two parallel lists; the name at an index belongs
 * to the child at the same index.
 */
using System.Collections.Generic;

internal sealed class NamedChildren : TextBase {
    private List<string> names;
    private List<TextBase> children;
    public NamedChildren(List<string> names, List<TextBase> children) {
        this.names = names;
        this.children = children;
    }
    public List<string> GetNames() {
        return names;
    }
    public bool ContainsName(string name) {
        return names.Contains(name);
    }
    public TextBase GetChild(string name) {
        int index;
        index = names.IndexOf(name);
        if (index != -1) {
            return children[index];
        }
        return null;
    }
    /// <summary>
    /// Returns false both when the name is absent and when the child found is not a T. With
    /// duplicate names, the first match wins here and in GetChild.
    /// </summary>
    public bool TryGetChild<T>(string name, out T child) where T : TextBase {
        child = default(T);
        int index = names.IndexOf(name);
        if (index != -1) {
            child = children[index] as T;
        }
        return !ReferenceEquals(child, null);
    }
}
