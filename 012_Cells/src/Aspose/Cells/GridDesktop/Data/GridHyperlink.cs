/*
 * Wraps a HyperlinkData record. Address, TextToDisplay, ScreenTip and Area go through to the
 * record, while Target, DiscardInput and the Command string live only in this wrapper. Command and
 * ImageURL store a value wrapped in fixed text into the address or the display text. ImageURL
 * reads its value back by parsing the display text, and Url is another name for Address.
 */
using System;
using Aspose.Cells;
using System.Collections;

namespace Aspose.Cells.GridDesktop.Data
{
    public class GridHyperlink
    {
        private HyperlinkData data;
        private string command = string.Empty;
        private string target;
        private bool discardInput = false;

        internal GridHyperlink(HyperlinkData source)
        {
            this.data = source;
        }

        public string Address
        {
            get { return this.data.bgjy(); }
            set { this.data.bgjw(value); }
        }

        public string Command
        {
            get { return this.command; }
            set
            {
                this.command = value;
                // The wrapper keeps the bare command for its getter, while the record's address
                // gets a fixed prefix plus the command, so Address then differs from Command.
                this.data.bgjw(StringTable.buhs(-1669545625) + this.command);
            }
        }

        public string TextToDisplay
        {
            get { return this.data.bgjz(); }
            set { this.data.bgjy(value); }
        }

        public GridCellArea Area
        {
            get { return new GridCellArea(this.data.bgka()); }
        }

        public string ScreenTip
        {
            get { return this.data.bgkb(); }
            set { this.data.bgkb(value); }
        }

        public string Target
        {
            get { return this.target; }
            set { this.target = value; }
        }

        public virtual bool DiscardInput
        {
            get { return this.discardInput; }
            set { this.discardInput = value; }
        }

        public string ImageURL
        {
            get { return this.ExtractImageName(); }
            set { this.data.bgjy(StringTable.buhs(-1669545612) + value + StringTable.buhs(-1669474526)); }
        }

        /// <summary>
        /// Searches an upper-cased copy of the display text but cuts the result from the original,
        /// so the name keeps its case. After finding the first marker, it looks for a delimiter
        /// starting three characters past the marker's start, then for the next delimiter, and
        /// returns the text between them. For example, delimiters at 20 and 31 give Substring(21,
        /// 10). If any search fails, it returns an empty string.
        /// </summary>
        internal string ExtractImageName()
        {
            string str = this.TextToDisplay.ToUpper();
            int index = str.IndexOf(StringTable.buhs(-1669544313));
            if (index != -1)
            {
                index = str.IndexOf(StringTable.buhs(-1669522746), index + 3);
                if (index != -1)
                {
                    int num = str.IndexOf(StringTable.buhs(-1669522746), index + 1);
                    if (num != -1)
                        return this.TextToDisplay.Substring(index + 1, num - index - 1);
                }
            }
            return string.Empty;
        }

        internal int GetLinkIndex(CacheKey row)
        {
            return this.data.bgjw(row);
        }
		
        internal Cell GetWorksheetLink(Worksheet worksheet)
        {
			return data.bgjw(worksheet.GetSheetData(), (Hashtable)null);
        }

        public string Url
        {
            get { return this.Address; }
            set { this.Address = value; }
        }
    }
}
