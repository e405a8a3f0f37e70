/*
 * Serializes the list to an XML string by hand, with a fixed element order per item. Each item
 * becomes one SubscriptionItem element whose children map GetTitle to UpdateDescription, IsEnabled
 * to IsQuantityAccumulated, GetLabel to Name, GetSize to ProductItemId, GetAmount to Quantity,
 * GetCount to SubscriptionId and GetNote to UnitName. An empty list still gives the declaration
 * followed by an empty root element.
 */
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Wrapper list of subscription items.
/// </summary>
internal sealed class SubscriptionItemList : List<ExportSettings>
{
    /// <summary>
    /// Convert list to Xml string.
    /// </summary>
    public string ToXml()
    {
        const string XmlDeclaration = "<?xml version=\"1.0\" encoding=\"utf-8\"?>";
        const string RootOpen =
            "<ArrayOfSubscriptionItem xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">";
        const string RootClose = "</ArrayOfSubscriptionItem>";
        const string ItemOpen = "<SubscriptionItem>";
        const string ItemClose = "</SubscriptionItem>";

        StringBuilder stringBuilder = new StringBuilder(XmlDeclaration);

        stringBuilder.Append(RootOpen);
        foreach (var item in this)
        {
            stringBuilder.Append(ItemOpen);
            // UpdateDescription, Name and UnitName are left out entirely when their value is null
            // rather than written empty; the other elements are always present.
            if (item.GetTitle() != null)
            {
                stringBuilder.Append("<UpdateDescription>" + item.GetTitle() + "</UpdateDescription>");
            }
            // XmlConvert.ToString formats independently of the current culture, so booleans come
            // out as true or false and numbers without group separators.
            stringBuilder.Append("<IsQuantityAccumulated>" + System.Xml.XmlConvert.ToString(item.IsEnabled()) + "</IsQuantityAccumulated>");
            if (item.GetLabel() != null)
            {
                stringBuilder.Append("<Name>" + item.GetLabel() + "</Name>");
            }
            stringBuilder.Append("<ProductItemId>" + System.Xml.XmlConvert.ToString(item.GetSize()) + "</ProductItemId>");
            stringBuilder.Append("<Quantity>" + System.Xml.XmlConvert.ToString(item.GetAmount()) + "</Quantity>");
            stringBuilder.Append("<SubscriptionId>" + System.Xml.XmlConvert.ToString(item.GetCount()) + "</SubscriptionId>");
            if (item.GetNote() != null)
            {
                stringBuilder.Append("<UnitName>" + item.GetNote() + "</UnitName>");
            }
            // ChangesHistory is always written as an empty element.
            stringBuilder.Append("<ChangesHistory />");
            stringBuilder.Append(ItemClose);
        }
        stringBuilder.Append(RootClose);
        return stringBuilder.ToString();
    }
}
