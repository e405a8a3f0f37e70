/*
 * Holds a read-only name and value pair, set once by the internal constructor, and renders it as
 * one line of text.
 */
namespace ZenviNor.Exif
{
    public class MakerNote
    {
        private string name = string.Empty;
        private string value = string.Empty;

        internal MakerNote(string name, string value)
        {
            this.Name = name;
            this.Value = value;
        }

        public string Name
        {
            get => this.name;

            private set => this.name = value;
        }

        public string Value
        {
            get => this.value;

            private set => this.value = value;
        }

        /// <summary>
        /// Joins name and value with a colon and space, so name "A" and value "B" give "A: B"; a
        /// null part prints as empty text.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}: {1}", this.Name, this.Value);
        }
    }
}
