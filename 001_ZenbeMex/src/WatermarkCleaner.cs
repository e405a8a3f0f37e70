/*
 * Reads child elements from the document's reader and passes each stream to an optional handler.
 * Unless ContentGuard.coou holds, it calls DocumentSaver.SaveDocument for elements with one local
 * name and skips the rest.
 */
using ZenbeMex;
using ZenbeMex.Drawing;

internal static class WatermarkCleaner
{
	internal static void RemoveWatermarkShapes(DocumentContext9 d, ElementHandler2 handler)
	{
		int num = 0;
		PathDataStream reader = d.eofa();
		while (reader.bcub(StringTable2.Lookup(-2076305148)))
		{
			if (handler != null)
			{
				handler.embc(reader.GetStream());
			}
			if (!ContentGuard.coou(d, true))
			{
				if (reader.GetLocalName() == StringTable2.Lookup(-2076307314))
				{
					DocumentSaver.SaveDocument(d);
					num++;
				}
				else
				{
					reader.SkipToEnd();
				}
			}
		}
		// With two or more such calls, the background shape is cleared and hidden.
		if (num > 1)
		{
			((DocumentBase)d.eoey()).fcxp((Shape)null);
			d.eoey().ViewOptions.DisplayBackgroundShape = false;
		}
		d.eoes(true, true);
	}
}
