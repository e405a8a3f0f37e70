/*
 * One recognized line of text with its position, its size and the words it contains. The text and
 * geometry go to the TextElement<string> base, and the word list is kept by reference.
 */
namespace GalnoRas.Viewer.Results 
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    [Serializable]
    [ComVisible(false)]
    public class Line : TextElement<string>
    {
        private List<Word> words;

        public Line(string line, double x, double y, double width, double height, List<Word> words) : base(line, x, y, width, height)
        {
            // The base constructor has already run with the text by the time these checks throw
            // for an empty text or a null word list.
            if (string.IsNullOrEmpty(line))
            {
                throw new ArgumentException(ErrorMessages.NullOrEmptyStringExpected(), "line");
            }
            if (words == null)
            {
                throw new ArgumentNullException(nameof(words));
            }
            this.Words = words;
        }

        public List<Word> Words
        {
            get
            {
                return this.words;
            }
            set
            {
                this.words = value;
            }
        }

        public override string ToString()
        {
            return string.Format("Line '{0}' X={1} Y={2} {3}x{4}px with {5} word(s).", new object[] { base.Value, base.X, base.Y, base.Width, base.Height, this.Words.Count });
        }
    }
}
