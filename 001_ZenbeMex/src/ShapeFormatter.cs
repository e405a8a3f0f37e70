/*
 * Imports a shape. Optional zero defaults are applied first, then its attributes are read from the
 * context's token reader into shape properties and the layout pass runs. Parent and shape are
 * passed to context.czir only after both passes have changed the shape.
 */
using System.Drawing.Imaging;

internal static class ShapeFormatter
	{
	    internal static void ProcessShape(ImportContext context, ZenbeMex.CompositeNode parent, ZenbeMex.Drawing.Shape shape)
	    {
	        context.czjf((string)null);

	        if (context.czjx())
	        {
	            // Covers the four property ids 129 to 132, writing 0 only where eekw reports no
	            // value, so values already on the shape are kept.
	            for (int y = 129; y <= 132; y++)
	            {
	                if (shape.fevz().eekw(y) == null)
	                    shape.fevz().eekw(y, 0);
	            }
	        }
	        
	        ApplyAttributes(context, shape);
	        ApplyLayout(context, shape);
	        
	        context.czir(parent, shape);
	    }

	    private static void ApplyAttributes(ImportContext context, ZenbeMex.Drawing.Shape shape)
	    {
	        TokenReader3 reader = context.czja();
	        // NaN marks an attribute that never appeared; NaN compares false with both <= 0 and >
	        // 0, so an absent value triggers neither bedi nor the store below.
	        double firstValue = double.NaN;
	        double secondValue = double.NaN;

	        while (reader.aavb())
	        {
	            string name = reader.aavj();
	            if (name == StringTable.cgza(1247614282))
	            {
	                firstValue = NumberParser.dcbg(reader.aavm());
	            }
	            else if (name == StringTable.cgza(1247614265))
	            {
	                secondValue = NumberParser.dcbg(reader.aavm());
	            }
	            else if (name == StringTable.cgza(1247614341)
	                || name == StringTable.cgza(1247614324)
	                || name == StringTable.cgza(1247337909)
	                || name == StringTable.cgza(1247750838)
	                || name == StringTable.cgza(1247139446))
	            {
	                // These five names are not read; each occurrence only adds a
	                // MajorFormattingLoss warning.
	                context.czir(ZenbeMex.WarningType.MajorFormattingLoss, false, StringTable.cgza(1247741988));
	            }
	            else
	            {
	                context.czir(StringTable.cgza(1247741988), reader.aavj());
	            }
	        }

	        ShapeProperties properties = shape.fevz();
	        // Example: a first value of 2.5 with 4132 unset is stored along with 190 true, while
	        // -1 calls bedi(4132) and is not stored.
	        if (firstValue <= 0d)
	            properties.bedi(4132);
	        if (secondValue <= 0d)
	            properties.bedi(4131);
	        // firstValue is stored only when 4132 is still unset and a positive value was read. Property
	        // 190 is then set alongside it.
	        if (properties.eekw(4132) == null && firstValue > 0d)
	        {
	            properties.eekw(4132, firstValue);
	            properties.eekw(190, true);
	        }
	    }

	    private static void ApplyLayout(ImportContext context, ZenbeMex.Drawing.Shape shape)
	    {
	        FieldFormatter.cntv(context, StringTable.cgza(1247741988), shape);
	    }
	}
