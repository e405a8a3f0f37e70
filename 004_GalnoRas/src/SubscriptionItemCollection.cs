/*
 * Writes the collection as an XML array of subscription items by joining strings, one element per
 * record in collection order. An empty collection gives only the declaration and an empty root
 * element.
 */
using System.Text;

internal sealed class SubscriptionItemCollection : System.Collections.ObjectModel.Collection<ConsumptionRecord>
{
	public string ToXml()
	{
		StringBuilder sb = new StringBuilder("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
		sb.Append("<ArrayOfSubscriptionItem xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">");
		foreach (ConsumptionRecord c in this)
		{
			sb.Append("<SubscriptionItem>");
			// A null string leaves its element out entirely. Numeric and boolean fields are always
			// written through XmlConvert, which formats them the same in every culture; a boolean,
			// for example, becomes lowercase true or false.
			if (c.GetUpdateDescription() != null)
			{
				sb.Append("<UpdateDescription>" + c.GetUpdateDescription() + "</UpdateDescription>");
			}
			sb.Append("<IsQuantityAccumulated>" + System.Xml.XmlConvert.ToString(c.GetIsQuantityAccumulated()) + "</IsQuantityAccumulated>");
			if (c.GetName() != null)
			{
				sb.Append("<Name>" + c.GetName() + "</Name>");
			}
			sb.Append("<ProductItemId>" + System.Xml.XmlConvert.ToString(c.GetProductItemId()) + "</ProductItemId>");
			sb.Append("<Quantity>" + System.Xml.XmlConvert.ToString(c.GetQuantity()) + "</Quantity>");
			sb.Append("<SubscriptionId>" + System.Xml.XmlConvert.ToString(c.GetSubscriptionId()) + "</SubscriptionId>");
			if (c.GetUnitName() != null)
			{
				sb.Append("<UnitName>" + c.GetUnitName() + "</UnitName>");
			}
			// Every item gets an empty ChangesHistory element, whatever the record holds.
			sb.Append("<ChangesHistory />");
			sb.Append("</SubscriptionItem>");
		}
		sb.Append("</ArrayOfSubscriptionItem>");

		return sb.ToString();
	}
}
