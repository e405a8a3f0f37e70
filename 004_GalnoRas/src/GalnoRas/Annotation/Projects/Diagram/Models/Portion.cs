/*
 * Holds a run's index, an Aspose.Diagram Char, a list of text entries and a string; only Cp is
 * fixed after construction.
 */
using Aspose.Diagram;
using System.Collections.Generic;

namespace GalnoRas.Annotation.Projects.Diagram.Models
{
    public class Portion
    {
        public Portion(int ix, Char cp, List<FormatTxt> markers, string text)
        {
            Ix = ix;
            Cp = cp;
            Markers = markers;
            Text = text;
        }

        public int Ix { get; set; }
        public Char Cp { get; private set; }
        public List<FormatTxt> Markers { get; set; }
        public string Text { get; set; }
    }
}
