/*
 * XMP node that also exposes a language, plus owner, type and display names.
 */
using System;

internal interface IAttributeNode : IXmpNode {
    String Language {
        get;
    }
    String GetOwnerName();
    String GetTypeName();
    String GetDisplayName();
}
