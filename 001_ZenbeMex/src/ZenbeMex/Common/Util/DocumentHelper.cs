/*
 * Reports loader and saver warnings to an optional callback and maps load and save formats to the
 * warning source that tags those warnings. Each overload builds a WarningInfo and passes it to the
 * callback. The UnexpectedContent and DataLoss helpers fix the warning type, and their shorter
 * overloads also fix the source as Unknown. The two GetWarningSource methods let load and save
 * code pick a source from the format in hand.
 */
using ZenbeMex.Saving;


namespace ZenbeMex.Common.Util
{
    internal static class DocumentHelper
	{
		/// <summary>
		/// Helper method. Raise warning callback if it exists.
		/// </summary>
		internal static void RaiseWarning(IWarningCallback warningCallback, WarningType warningType, WarningSource warningSource,
			string warningDescription)
		{
			// A null callback means nobody listens, so the warning is dropped without error and no
			// WarningInfo is built.
			if (warningCallback != null)
				warningCallback.Warning(new WarningInfo(warningType, warningSource, warningDescription));
		}


		/// <summary>
		/// Helper method. Raise warning callback if it exists.
		/// </summary>
		internal static void RaiseWarning(IWarningCallback warningCallback, WarningType warningType, WarningSource warningSource,
			string warningDescription, object[] args)
		{
			// The description is a composite format string filled from args, and formatting runs
			// only when a callback exists. For example, "Lost {0} items" with args {3} becomes
			// "Lost 3 items". A description whose placeholders do not match args throws
			// FormatException from string.Format.
			if (warningCallback != null)
				warningCallback.Warning(new WarningInfo(warningType, warningSource, string.Format(warningDescription, args)));
		}

		/// <summary>
		/// Helper method. Raise warning callback if it exists.
		/// </summary>
		internal static void RaiseUnexpectedContentWarning(IWarningCallback warningCallback, WarningSource warningSource,
			string warningDescription, object[] args)
		{
			RaiseWarning(warningCallback, WarningType.UnexpectedContent, warningSource, warningDescription, args);
		}

		/// <summary>
		/// Use this overload when the caller cannot tell which format produced the content; the
		/// source is reported as Unknown.
		/// </summary>
		internal static void RaiseUnexpectedContentWarning(IWarningCallback warningCallback, string warningDescription, object[] args)
		{
			RaiseUnexpectedContentWarning(warningCallback, WarningSource.Unknown, warningDescription, args);
		}

		/// <summary>
		/// Helper method. Raise warning callback if it exists.
		/// </summary>
		internal static void RaiseDataLossWarning(IWarningCallback warningCallback, WarningSource warningSource,
			string warningDescription, object[] args)
		{
			RaiseWarning(warningCallback, WarningType.DataLoss, warningSource, warningDescription, args);
		}


		/// <summary>
		/// Same as the overload above, with the source fixed to Unknown.
		/// </summary>
		internal static void RaiseDataLossWarning(IWarningCallback warningCallback, string warningDescription, object[] args)
		{
			RaiseDataLossWarning(warningCallback, WarningSource.Unknown, warningDescription, args);
		}


		/// <summary>
		/// Every OOXML package variant maps to Docx, including the macro-enabled, template and Flat
		/// OPC forms. Html and Mhtml share the Html source, and any format not listed falls to
		/// Unknown.
		/// </summary>
		internal static WarningSource GetWarningSource(LoadFormat loadFormat)
		{
			switch (loadFormat)
			{   
				case LoadFormat.Docx:
				case LoadFormat.Docm:
				case LoadFormat.Dotx:
				case LoadFormat.Dotm:
				case LoadFormat.FlatOpc:
				case LoadFormat.FlatOpcMacroEnabled:
				case LoadFormat.FlatOpcTemplate:                
				case LoadFormat.FlatOpcTemplateMacroEnabled:
					return WarningSource.Docx;
				case LoadFormat.Rtf:
					return WarningSource.Rtf;
				case LoadFormat.WordML:
					return WarningSource.WordML;
				case LoadFormat.Odt:             
					return WarningSource.Odt;
				case LoadFormat.Doc:
					return WarningSource.Doc;
				case LoadFormat.Text:
					return WarningSource.Text;
				case LoadFormat.Pdf:
					return WarningSource.Pdf;
				case LoadFormat.Markdown:
					return WarningSource.Markdown;
				case LoadFormat.Html:
				case LoadFormat.Mhtml:
					return WarningSource.Html;
				case LoadFormat.Chm:
					return WarningSource.Chm;
				default:
					return WarningSource.Unknown;
            }
		}

		/// <summary>
		/// Save-side twin of the load mapping. Ott also maps to Odt, the three Xaml formats map to
		/// Xaml, and Xps and OpenXps map to Xps. Chm has no case here, so it reaches Unknown.
		/// </summary>
		internal static WarningSource GetWarningSource(SaveFormat saveFormat)
		{
			switch (saveFormat)
			{   
				case SaveFormat.Docx:
				case SaveFormat.Docm:
				case SaveFormat.Dotx:
				case SaveFormat.Dotm:
				case SaveFormat.FlatOpc:
				case SaveFormat.FlatOpcMacroEnabled:
				case SaveFormat.FlatOpcTemplate:                
				case SaveFormat.FlatOpcTemplateMacroEnabled:
					return WarningSource.Docx;
				case SaveFormat.Rtf:
					return WarningSource.Rtf;
				case SaveFormat.WordML:
					return WarningSource.WordML;
				case SaveFormat.Odt:
				case SaveFormat.Ott:
					return WarningSource.Odt;
				case SaveFormat.Doc:
					return WarningSource.Doc;
				case SaveFormat.Text:
					return WarningSource.Text;
				case SaveFormat.Pdf:
					return WarningSource.Pdf;
				case SaveFormat.Markdown:
					return WarningSource.Markdown;
				case SaveFormat.Html:
				case SaveFormat.Mhtml:
					return WarningSource.Html;
				case SaveFormat.XamlFixed:
				case SaveFormat.XamlFlow:
				case SaveFormat.XamlFlowPack:
					return WarningSource.Xaml;
				case SaveFormat.Xps:
				case SaveFormat.OpenXps:
					return WarningSource.Xps;
				default:
					return WarningSource.Unknown;
			}
		}		
	}
}
