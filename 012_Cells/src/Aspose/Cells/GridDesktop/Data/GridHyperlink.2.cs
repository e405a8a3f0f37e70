/*
 * Wraps a CellLink and exposes its path, display text, screen tip and cell area as hyperlink
 * properties. Command, Target and DiscardInput live only in this wrapper, though setting Command
 * also rewrites the link path. ImageURL stores an IMAGE formula in the display text, and
 * ExtractImageName reads the quoted name back out.
 */
using System;
using Aspose.Cells;

namespace Aspose.Cells.GridDesktop.Data
{
	public class GridHyperlink
	{
		private CellLink link;

		private string command = string.Empty;

		private string target;

		private bool discardInput;

		internal GridHyperlink(CellLink cellLink)
		{
			link = cellLink;
		}

		public string Address
		{
			get
			{
				return link.GetPath();
			}
			set
			{
				link.SetPath(value);
			}
		}

		public string Command
		{
			get
			{
				return command;
			}
			set
			{
				command = value;
				// After this, Address returns the prefixed string, e.g. Command "open" gives
				// "GridDesktop1:open"; setting Address later does not update the command field.
				link.SetPath("GridDesktop1:" + command);
			}
		}

		public string TextToDisplay
		{
			get
			{
				return link.LoadDisplayText();
			}
			set
			{
				link.SaveDisplayText(value);
			}
		}

		public GridCellArea Area
		{
			get
			{
				// Builds a new GridCellArea on each read.
				return new GridCellArea(link.GetAddress());
			}
		}

		public string ScreenTip
		{
			get
			{
				return link.GetNote();
			}
			set
			{
				link.SetNote(value);
			}
		}

		public string Target
		{
			get
			{
				return target;
			}
			set
			{
				target = value;
			}
		}

		public virtual bool DiscardInput
		{
			get
			{
				return discardInput;
			}
			set
			{
				discardInput = value;
			}
		}

		public string ImageURL
		{
			get
			{
				return ExtractImageName();
			}
			set
			{
				CellLink cellLink = link;
				string prefix = "=IMAGE(\"";
				string url = value;
				// For example, "pic.png" is stored as =IMAGE("pic.png").
				cellLink.SaveDisplayText(prefix + url + "\")");
			}
		}

		internal string ExtractImageName()
		{
			// The uppercase copy is used only to locate markers; the substring is taken from the
			// original text so the name keeps its case.
			string text = TextToDisplay.ToUpper();
			int start = text.IndexOf("=IMAGE(");
			if (start != -1)
			{
				// For =IMAGE("pic.png"): start 0, open quote at 7, close quote at 15, so
				// Substring(8, 7) returns pic.png; any missing marker yields an empty string.
				int openQuote = text.IndexOf("\"", start + 3);
				if (openQuote != -1)
				{
					int closeQuote = text.IndexOf("\"", openQuote + 1);
					if (closeQuote != -1)
					{
						return TextToDisplay.Substring(openQuote + 1, closeQuote - openQuote - 1);
					}
				}
			}
			return string.Empty;
		}

		internal int RegisterHyperlink(Workbook3 workbook)
		{
			return link.ClassifyTarget(workbook);
		}

		internal CellEditor ToRange(Worksheet sheet)
		{
			return link.ResolveCell(sheet.GetSheetModel(), null);
		}

		/// <summary>
		/// Alias for Address.
		/// </summary>
		public string Url
		{
			get
			{
				return Address;
			}
			set
			{
				Address = value;
			}
		}
	}
}
