/*
 * Maps a node name to a new ParsedNode by checking it against fourteen pooled strings in turn,
 * using ordinal, case-sensitive comparison; the first match decides. A null name throws
 * ArgumentNullException. An unmatched name still yields an object, an EmptyStyleSheet, so the
 * method never returns null.
 */
using System;

internal sealed class TypeFactory {
    public static ParsedNode Create(string name, out string resolvedName) {
        if (name == null) {
            throw new System.ArgumentNullException(StringPool.Lookup(-188260357));
        }
        // Set up front so every match reports the input name unchanged.
        resolvedName = name;
        if (name == StringPool.Lookup(-188049357)) {
            return new SequenceNode();
        }
        if (name == StringPool.Lookup(-187826442)) {
            return new NumberNode();
        }
        if (name == StringPool.Lookup(-187774346)) {
            return new ListNode2();
        }
        if (name == StringPool.Lookup(-187829817)) {
            return new ByteNode();
        }
        if (name == StringPool.Lookup(-187815716)) {
            return new HashNode();
        }
        if (name == StringPool.Lookup(-188049403)) {
            return new EnumNode();
        }
        if (name == StringPool.Lookup(-188049181)) {
            return new DateNode();
        }
        if (name == StringPool.Lookup(-187927175)) {
            return new BooleanNode();
        }
        if (name == StringPool.Lookup(-187856374)) {
            return new ExpressionNode2();
        }
        if (name == StringPool.Lookup(-188049379)) {
            return new FlagNode();
        }
        if (name == StringPool.Lookup(-188054612)) {
            return new LinkNode();
        }
        if (name == StringPool.Lookup(-188049213)) {
            return new ValueNode2();
        }
        if (name == StringPool.Lookup(-188054227)) {
            return new TextNode2();
        }
        if (name == StringPool.Lookup(-188260404)) {
            return new BlockNode();
        }
        // Unknown names report a fixed pooled name in place of the input.
        resolvedName = StringPool.Lookup(-188260387);
        return new EmptyStyleSheet();
    }
}
