/*
 * Sets the parent tag's title to the given text, and also its tag when tag and title matched
 * before.
 */
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.Markup;
using System;

internal sealed class ContentControlTitleSetter : DocumentTagNode
{
    protected override void SetText(String value)
    {
        StructuredDocumentTag sdt = this.GetParentTag();
        // Equal tag and title means they move together, so the new text goes to both.
        if (sdt.Tag == sdt.Title)
        {
            sdt.Tag = value;
        }
        sdt.Title = value;
    }

    internal override NodeKind2 GetNodeRecord => NodeKind2.SDT;
}
