/*
 * XMP node that resolves other nodes by path, name, alias, key, namespace-qualified name or scope,
 * and exposes its child nodes as a parent node.
 */
using System;

internal interface IPathResolver : IXmpNode {
    IXmpNode GetNodeByPath(String path);
    IXmpNode GetNodeByName(String name);
    IXmpNode GetNodeByAlias(String alias);
    IXmpNode GetNodeByKey(String key);
    IXmpNode GetNodeByQualifier(String namespaceUri, String name, String qualifier);
    /// <summary>
    /// Combines the qualifier lookup with an extra path string.
    /// </summary>
    IXmpNode GetNodeByQualifierPath(String namespaceUri, String name, String qualifier, String path);
    IXmpNode FindNode(String namespaceUri, String name);
    IXmpNode FindNodeInScope(String scope, String namespaceUri, String name);
    IParentNode ChildNodes {
        get;
    }
}
