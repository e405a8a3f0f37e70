/*
 * Metadata tag of DateTime kind whose property value comes from the separate dateValue, not from
 * the raw bytes.
 */
using System;

internal sealed class CssDateDeclaration : MetadataTag
{
    public CssDateDeclaration(int id, int minorId, string tagName, byte[] value, DateTime dateValue)
        : base(id, minorId, tagName, value, DeclarationValueKind.DateTime)
    {
        base.propertyValue = new GalnoRas.Metadata.Common.PropertyValue(dateValue);
    }
}
