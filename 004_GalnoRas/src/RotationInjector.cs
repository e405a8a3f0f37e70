/*
 * Rotates one HTML page's content for pages listed in the rotations map. It wraps the body in a
 * div and adds a CSS rule that rotates that div. The class name carries a {prefix} placeholder,
 * which is replaced last with p plus the page number, so each page's rule applies only to its own
 * div.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using GalnoRas.Viewer.Options;

internal sealed class RotationInjector : IStringFormatter
{
	private readonly Dictionary<int, Rotation> rotations;

	public RotationInjector(Dictionary<int, Rotation> rotations)
	{
		this.rotations = rotations;
	}

	public string FormatIndexed(int pageNumber, string html)
	{
		if (!rotations.ContainsKey(pageNumber))
		{
			return html;
		}
		bool withStyleTags = true;
		int angle = GetAngle(pageNumber);
		string text = html;
		int i = 0;
		// The rule goes before the first closing style tag inside the head, without style tags of
		// its own; otherwise it goes before </head> with them, and when no </head> is found it is
		// inserted at the very start.
		int headEnd = text.IndexOf("</head>", StringComparison.InvariantCultureIgnoreCase);
		if (headEnd > 0)
		{
			int styleEnd = text.Substring(0, headEnd).IndexOf("</style>", StringComparison.InvariantCultureIgnoreCase);
			if (styleEnd > 0)
			{
				i = styleEnd;
				withStyleTags = false;
			}
			else
			{
				i = headEnd;
			}
		}
		text = text.Insert(i, BuildStyle(angle, withStyleTags));
		string bodyTag = FindBodyTag(text);
		int bodyStart = text.IndexOf(bodyTag, StringComparison.InvariantCultureIgnoreCase);
		// The opening div follows the full body tag including its attributes, or goes at the end
		// of the text when there is no body tag.
		bodyStart = ((bodyStart >= 0) ? (bodyStart + bodyTag.Length) : text.Length);
		text = text.Insert(bodyStart, "<div class=\"{prefix}-rotate\">");
		int bodyEnd = text.IndexOf("</body>", StringComparison.InvariantCultureIgnoreCase);
		if (bodyEnd < 0)
		{
			bodyEnd = text.Length;
		}
		text = text.Insert(bodyEnd, "</div>");
		// Page 3 gives the class p3-rotate in both the CSS rule and the div.
		return text.Replace("{prefix}", string.Format("p{0}", pageNumber));
	}

	private int GetAngle(int pageNumber)
	{
		// Any value other than the 90 and 180 members maps to 270.
		switch (rotations[pageNumber])
		{
		case Rotation.On90Degree:
			return 90;
		case Rotation.On180Degree:
			return 180;
		default:
			return 270;
		}
	}

	private string FindBodyTag(string html)
	{
		Regex regex = new Regex("<body[^>]*>", RegexOptions.IgnoreCase);
		Match match = regex.Match(html);
		if (!match.Success)
		{
			return "<body>";
		}
		return match.Value;
	}

	private string BuildStyle(int angle, bool withStyleTags)
	{
		string template = "\r\n            <style>\r\n                .{prefix}-rotate {\r\n                    position: absolute;\r\n                    overflow: visible;\r\n                    -webkit-transform: {translate} rotate({angle}deg);\r\n                    -moz-transform:{translate} rotate({angle}deg);\r\n                    -ms-transform: {translate} rotate({angle}deg);\r\n                    -o-transform: {translate} rotate({angle}deg);\r\n                    transform: {translate} rotate({angle}deg);{start-origin}\r\n                    -webkit-transform-origin: {origin};\r\n                    -moz-transform-origin: {origin};\r\n                    -ms-transform-origin: {origin};\r\n                    -o-transform-origin: {origin};\r\n                    transform-origin: {origin};{end-origin}\r\n                }\r\n            </style>";
		string style = template;
		if (!withStyleTags)
		{
			style = style.Replace("<style>", string.Empty);
			style = style.Replace("</style>", string.Empty);
		}
		if (angle == 90)
		{
			// Rotates about the bottom-left corner, shifted up by its own height with
			// translateY(-100%).
			style = style.Replace("{origin}", "left bottom").Replace("{angle}", "90").Replace("{translate}", "translateY(-100%) ")
				.Replace("{start-origin}", string.Empty)
				.Replace("{end-origin}", string.Empty);
		}
		else if (angle == 180)
		{
			style = style.Replace("{angle}", "180").Replace("{translate}", string.Empty);
			int start = style.IndexOf("{start-origin}", StringComparison.InvariantCultureIgnoreCase);
			// 12 is the length of "{end-origin}", so the removal covers both markers and every
			// transform-origin line between them, leaving the default origin for a half turn.
			int length = style.IndexOf("{end-origin}", StringComparison.InvariantCultureIgnoreCase) - start + 12;
			style = style.Remove(start, length);
		}
		else if (angle == 270)
		{
			// Rotates -90 degrees about the top-right corner, shifted left by its own width with
			// translateX(-100%).
			style = style.Replace("{origin}", "top right").Replace("{angle}", "-90").Replace("{translate}", "translateX(-100%) ")
				.Replace("{start-origin}", string.Empty)
				.Replace("{end-origin}", string.Empty);
		}
		return style;
	}
}
