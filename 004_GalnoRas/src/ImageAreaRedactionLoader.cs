/*
 * Reads an image area redaction from an XML element: four mandatory integer attributes give its
 * position and size, and an optional color defaults to Black.
 */
using System;
using System.Runtime.CompilerServices;
using System.Xml;
using GalnoRas.Redaction.Redactions;

	internal sealed class ImageAreaRedactionLoader : RedactionOptionsSerializer
	{
		[SpecialName]
		public override string GetName()
		{
			return "imageAreaRedaction";
		}

		[SpecialName]
		public override Type GetRedactionType()
		{
			return typeof(ImageAreaRedaction);
		}

		public override GalnoRas.Redaction.Redaction ReadRedaction(XmlElement element)
		{
			string text;
			var point = new global::System.Drawing.Point(ReadIntAttribute("pointX", element), ReadIntAttribute("pointY", element));
			var size = new global::System.Drawing.Size(ReadIntAttribute("width", element), ReadIntAttribute("height", element));
			string attribute = element.GetAttribute("color");
			text = attribute;
			return new ImageAreaRedaction(point, new RegionReplacementOptions(ParseColor((!string.IsNullOrEmpty(text)) ? text : "Black"), size));
		}

		/// <summary>
		/// Throws ArgumentException when the attribute is absent, empty or not a whole number, e.g.
		/// width="12.5"; GetAttribute returns an empty string for a missing attribute.
		/// </summary>
		protected int ReadIntAttribute(string name, XmlElement element)
		{
			string attribute = element.GetAttribute(name);
			if (!string.IsNullOrEmpty(attribute) && int.TryParse(attribute, out var result))
			{
				return result;
			}
			throw new ArgumentException($"Unexpected value for mandatory integer attribute \"{name}\"");
		}
	}
