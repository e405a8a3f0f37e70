/*
 * Fills the built-in document properties of the document returned by context.T() from the reader
 * obtained through context.u. Each pass of the loop compares the name from reader.s() with a set
 * of constants and writes the matching property. Names with no match go to TUbiFb. The keywords
 * entry is handed to ReadKeywords, which joins its pieces with a separator.
 */
using ZenbeMex.Properties;
using System.Text;

internal static class DocPropertiesReader
{
	/// <summary>
	/// A mutable static field, so callers can change the replacement Subject value used by Read.
	/// </summary>
	internal static string DefaultSubject = YFP.O(-746380932);

	internal static void Read(XUO context)
	{
		qUO reader = context.u(context.M().O());
		// With no reader, Read returns and leaves every property as it was.
		if (reader == null)
		{
			return;
		}
		BuiltInDocumentProperties builtInDocumentProperties = context.T().BuiltInDocumentProperties;
		while (reader.t(YFP.O(-746379549)))
		{
			string name = reader.s();
			if (name == YFP.O(-745852867))
			{
				builtInDocumentProperties.Title = reader.f(false);
			}
			else if (name == YFP.O(-745680075))
			{
				string text = reader.j();
				// This one constant value of Subject is replaced by DefaultSubject.
				if (text == YFP.O(-746379532))
				{
					text = DefaultSubject;
				}
				builtInDocumentProperties.Subject = text;
			}
			else if (name == YFP.O(-745680069))
			{
				builtInDocumentProperties.Author = reader.j();
			}
			else if (name == YFP.O(-745680087))
			{
				ReadKeywords(builtInDocumentProperties, reader);
			}
			else if (name == YFP.O(-745990511))
			{
				builtInDocumentProperties.Comments = reader.f(false);
			}
			else if (name == YFP.O(-746381025))
			{
				builtInDocumentProperties.LastSavedBy = reader.j();
			}
			else if (name == YFP.O(-746380977))
			{
				builtInDocumentProperties.RevisionNumber = reader.Q();
			}
			else if (name == YFP.O(-746381011))
			{
				builtInDocumentProperties.LastPrinted = bu.K(reader.j());
			}
			else if (name == YFP.O(-745919330))
			{
				builtInDocumentProperties.CreatedTime = bu.K(reader.j());
			}
			else if (name == YFP.O(-745919348))
			{
				builtInDocumentProperties.LastSavedTime = bu.K(reader.j());
			}
			else if (name == YFP.O(-745979237))
			{
				builtInDocumentProperties.Category = reader.j();
			}
			else if (name == YFP.O(-745680104))
			{
				builtInDocumentProperties.ContentStatus = reader.j();
			}
			else if (name == YFP.O(-745918997))
			{
				builtInDocumentProperties.ContentType = reader.j();
			}
			else if (name == YFP.O(-746380994))
			{
				// These two properties are set through the indexer by name, not through typed
				// members.
				builtInDocumentProperties[YFP.O(-746353571)].Value = reader.j();
			}
			else if (name == YFP.O(-745955253))
			{
				builtInDocumentProperties[YFP.O(-746353561)].Value = reader.j();
			}
			else
			{
				// Unmatched names still go through TUbiFb before the loop calls t again.
				reader.TUbiFb();
			}
		}
	}

	private static void ReadKeywords(BuiltInDocumentProperties properties, qUO reader)
	{
		StringBuilder stringBuilder = new StringBuilder();
		// The loop runs while B returns true for the keywords name with mode 3.
		while (reader.B(YFP.O(-745680087), (iCB)3))
		{
			if (reader.s() == YFP.O(-745830193))
			{
				reader.n().n();
				stringBuilder.Append(reader.j());
				stringBuilder.Append(YFP.O(-745831290));
			}
			else
			{
				// Any other entry overwrites Keywords with the result of r.
				properties.Keywords = ((TUb)reader).r();
			}
		}
		if (stringBuilder.Length != 0)
		{
			// If Keywords is already set, the builder text, separator included, is prepended to
			// it. Otherwise the builder's last two characters are dropped.
			properties.Keywords = ((properties.Keywords.Length > 0) ? (stringBuilder.ToString() + properties.Keywords) : stringBuilder.ToString(0, stringBuilder.Length - 2));
		}
	}
}
