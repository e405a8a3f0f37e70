using System;
using System.Collections.Generic;
using System.Linq;

namespace PDFConvert.Common.BllConvert
{
    public static class FPageNum
    {
        /// <summary>
        /// The 1-based pages a range text names, in its order and each once: "1-3,5" gives 1, 2, 3, 5
        /// and "5-3" gives 5, 4, 3. Commas (also full-width) separate parts; empty parts are skipped.
        /// Anything else throws a FormatException.
        /// </summary>
        public static List<int> GetPage(string range)
        {
            List<int> pages = new List<int>();
            foreach (string part in (range ?? "").Split(',', '，').Select(x => x.Trim()).Where(x => x.Length > 0))
            {
                string[] ends = part.Split('-');
                if (ends.Length > 2)
                    throw new FormatException("页码范围有误: " + part);
                int first = int.Parse(ends[0]);
                int last = ends.Length == 2 ? int.Parse(ends[1]) : first;
                int step = first <= last ? 1 : -1;
                for (int page = first; page != last + step; page += step)
                    pages.Add(page);
            }
            return pages.Distinct().ToList();
        }
    }
}
