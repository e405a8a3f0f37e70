/*
 * Builds elements: adds attribute names and values, gets or sets text, and adds a layer element
 * for a cell kind.
 */
using System;

internal interface IElementWriter {
    void AddAttribute(String name);
    void AddAttributeValue(String value);
    String GetText();
    void SetText(String text);
    LayerBase AddElement(CellKind kind);
}
