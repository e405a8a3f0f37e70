/*
 * Stores CdrText items in one list, in the order they are added. GetText returns every text with a
 * given Key, or an empty array if none match. FindPartByKey scans the texts' parts for a matching
 * ShapeId.
 */
using System;
using System.Collections.Generic;
using SelneNo.FileFormats.Cdr.Objects;


namespace SelneNo.FileFormats.Cdr.Types
{
	[Configuration(FormatKind.Serializable)]
	public class CdrTextCollection
	{
		[Serialized]
		private List<CdrText> texts = new List<CdrText>();

		/// <summary>
		/// Overwrites the text's Key with key before appending it, and duplicate keys are allowed.
		/// </summary>
		[Obsolete]
		public void Add(int key, CdrText cdrText)
		{
			cdrText.Key = key;
			AddText(cdrText);
		}

		[Obsolete]
		public CdrText[] GetText(int key)
		{
			List<CdrText> list = new List<CdrText>();
			foreach (CdrText text in texts)
			{
				if (text.Key == key)
				{
					list.Add(text);
				}
			}
			return list.ToArray();
		}

		internal void AddText(CdrText text)
		{
			texts.Add(text);
		}

		/// <summary>
		/// Returns the first match in list order and skips texts whose Parts is null. If two texts
		/// both hold a part with ShapeId 7, the part from the earlier text is returned.
		/// </summary>
		internal ShapeSegmentGroup FindPartByKey(int id)
		{
			foreach (CdrText text in texts)
			{
				if (text.Parts != null)
				{
					foreach (ShapeSegmentGroup part in text.Parts)
					{
						if (part.ShapeId == id)
						{
							return part;
						}
					}
				}
			}
			return null;
		}
	}
}
