/*
 * Finds a document in a container by name, by index or by both. It returns the first match in the
 * container's enumeration order, or null when nothing matches.
 */
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace Aspose.Drawing
{
    internal sealed class ItemFinder : XW
    {
        private string name;
        private bool hasName;
        private int index;
        /// <summary>
        /// The has flags record which criteria were set, so index 0 or a null name only match when
        /// set explicitly.
        /// </summary>
        private bool hasIndex;

        public ItemFinder()
        {
        }

        public ItemFinder(string name)
        {
            this.SetName(name);
        }

        public ItemFinder(int index)
        {
            this.SetIndex(index);
        }

        public string GetName()
        {
            return name;
        }

        public void SetName(string name)
        {
            this.name = name;
            this.hasName = true;
        }

        public int GetIndex()
        {
            return index;
        }

        public void SetIndex(int index)
        {
            this.index = index;
            this.hasIndex = true;
        }

        public IDocument FindItem(Lf container)
        {
            int position = 0;
            foreach (IDocument document in container.LfiFd())
            {
                // Either criterion returns on its first match. With index 1 set and a name
                // matching the item at position 3, the item at position 1 is returned.
                if (hasName && document.VWiFd() == name)
                {
                    return document;
                }

                if (hasIndex && position == index)
                {
                    return document;
                }

                position++;
            }

            return null;
        }
    }
}
