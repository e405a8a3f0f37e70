/*
 * Builds a tree of setting nodes from field names read off a JsonReader, each node holding text, a
 * number, a binary marker or a list of child nodes. ParseNode reads names in a loop. An unknown
 * name, or a name whose field this node already holds, makes it call Rewind and return, so that
 * name begins the next node at the caller. Child lists recurse until ParseNode yields a node with
 * nothing set.
 */
using System.Collections.Generic;

internal sealed class SettingNode {
    private string text;
    private List<SettingNode> children;
    private byte[] binary;
    /// <summary>
    /// NaN marks the number as unset for IsComplete and IsEmpty, so a stored NaN reads as absent.
    /// </summary>
    private double number = double.NaN;

    public SettingNode() {
    }

    internal static SettingNode ParseNode(JsonReader reader) {
        SettingNode prop = new SettingNode();

        string name = reader.ReadString();
        // A null name ends the input, and the node is returned as it stands.
        while (name != null) {
            if (name == StringTable2.Lookup(-2076743042)) {
                prop.SetText(reader.ReadStringField());
            } else if (name == StringTable2.Lookup(-2076744667)) {
                prop.number = reader.ReadDoubleField();
            } else if (name == StringTable2.Lookup(-2076744617)) {
                // The payload is read past so the next name is found after it; only an empty
                // array is stored.
                reader.ReadStringField();
                prop.SetBinary(new byte[0]);
            } else if (name == StringTable2.Lookup(-2076744637)) {
                prop.SetChildren(new List<SettingNode>());
                // An empty node ends the child list, for example when the next name is unknown or
                // the input runs out.
                for (var next = ParseNode(reader); !next.IsEmpty(); next = ParseNode(reader)) {
                    prop.GetChildren().Add(next);
                }
            } else {
                reader.Rewind();
                return prop;
            }

            name = reader.ReadString();
            // Example: names for text, number, then text again; the second text finds text already
            // set, so this node ends and that name starts the next one.
            if (prop.IsComplete(name)) {
                reader.Rewind();
                return prop;
            }
        }

        return prop;
    }

    private bool IsComplete(string name) {
        if (name == StringTable2.Lookup(-2076743042)) {
            return GetText() != null;
        }

        if (name == StringTable2.Lookup(-2076744667)) {
            return !double.IsNaN(number);
        }

        if (name == StringTable2.Lookup(-2076744617)) {
            return GetBinary() != null;
        }

        if (name == StringTable2.Lookup(-2076744637)) {
            return GetChildren() != null;
        }

        return false;
    }

    internal bool IsEmpty() {
        return GetText() == null && GetBinary() == null && GetChildren() == null && double.IsNaN(number);
    }

    internal string GetText() {
        return text;
    }

    private void SetText(string value) {
        text = value;
    }

    internal double GetNumber() {
        return number;
    }

    internal List<SettingNode> GetChildren() {
        return children;
    }

    internal void SetChildren(List<SettingNode> value) {
        children = value;
    }

    internal byte[] GetBinary() {
        return binary;
    }

    private void SetBinary(byte[] value) {
        binary = value;
    }
}
