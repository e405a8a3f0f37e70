/*
 * Scans tokens from the context's current reader until the closing token recorded at the start.
 * Each STYLEREF group goes to ReadVariable, and other tokens are skipped with aauy.
 */
using ZenbeMex;
using ZenbeMex.LowCode;
using ZenbeMex.XAttr;
using ZenbeMex.Tables;
internal static class DocumentVariableReader
{
	internal static void ReadDocumentVariables(DocumentContext3 context)
	{
		TokenReader4 reader;
		string endToken;
		reader = context.GetCurrentToken(); 
		endToken = reader.aavj(); 
		while (reader.aaux(endToken))
		{
			if (context.GetCurrentToken().aavj() != "STYLEREF")
				context.GetCurrentToken().aauy(); 
			else
				ReadVariable(context); 
		}
	}

	private static void ReadVariable(DocumentContext3 context)
	{
		string token;
		TokenReader4 reader;
		reader = context.GetCurrentToken(); 
		string name;
		name = string.Empty; 
		string value;
		value = string.Empty; 
		// Inside a group, TIME sets the name and PROPERTYTIME sets the value. The listed tokens
		// raise a DataLoss warning, and any other token is reported through czir with its aavj
		// text.
		while (reader.aavb())
		{
			token = reader.aavj(); 
			switch (token)
			{
				case "TIME":
					name = reader.aavm(); 
					continue;
				case "PROPERTYTIME":
					value = reader.aavm(); 
					continue;
				case "DOCVARIABLE":
				case "TITLE":
				case "VARIABLE":
				case "REF_SHAPES_ON":
				case "REF_ARTS":
				case "REF_Z":
				case "REF_ORG":
					context.czir(ZenbeMex.WarningType.DataLoss, false, "STYLEREF");
					continue;
			}

			context.czir("STYLEREF", reader.aavj()); 
		}

		// Only a non-empty name adds an entry; if no PROPERTYTIME appeared, the value stored is
		// empty.
		if (!string.IsNullOrEmpty(name))
			context.GetDocument().Variables.Add(name, value); 
	}
}
