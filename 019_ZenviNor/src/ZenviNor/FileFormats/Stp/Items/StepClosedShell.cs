/*
 * Models a closed shell as a named face set holding a list of faces. When written, it emits the
 * base class's mapped items first, then one writer-resolved reference per face, in list order.
 */
using System.Collections.Generic;
using System.Linq;

namespace ZenviNor.FileFormats.Stp.Items
{   
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class StepClosedShell : StepConnectedFaceSet
    {
        /// <summary>
        /// Backing list for Faces. The setter stores the given list itself, so later changes by the
        /// caller show up here.
        /// </summary>
        private System.Collections.Generic.List<StepRepresentationItem> item;

        public List<StepRepresentationItem> Faces
        {
            get
            {
                return this.item;
            }
            set
            {
                this.item = value;
            }
        }

        public StepClosedShell(string name, System.Collections.Generic.List<StepRepresentationItem> faces)
            : base(name)
        {
            Faces = faces;
        }

        public override StepItemType ItemType
        {
            get { return StepItemType.ClosedShell; }
        }

        /// <summary>
        /// Yields the faces lazily in list order, one per entry, duplicates included.
        /// </summary>
        internal override IEnumerable<StepRepresentationItem> CompositePieces()
        {
            foreach (var face in Faces)
            {
                yield return face;
            }
        }

        internal override IEnumerable<EqualityHelper> MapItems(StepWriter writer)
        {
            foreach (var mapped in base.MapItems(writer))
            {
                yield return mapped;
            }

            // Face references follow the base items, each resolved through the writer.
            foreach (var mapped in Faces.Select(x => writer.ResolveReference(x)))
            {
                yield return mapped;
            }
        }
	}

}
