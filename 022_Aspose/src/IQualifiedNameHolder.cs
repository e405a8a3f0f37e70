/*
 * XMP node with a settable namespace URI and local name, and a combined qualified name.
 */
using System;

internal interface IQualifiedNameHolder : IXmpNode {
    String GetNamespaceUri();
    String GetLocalName();
    void SetNamespaceUri(String namespaceUri);
    String GetQualifiedName();
    void SetLocalName(String localName);
}
