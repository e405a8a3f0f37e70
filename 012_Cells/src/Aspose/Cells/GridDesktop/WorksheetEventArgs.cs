/*
 * Carries the event kind and either a single sheet index or an array of indexes, exposed through
 * read-only properties.
 */
using System;

namespace Aspose.Cells.GridDesktop
{
    public class WorksheetEventArgs: EventArgs
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private WorksheetEvents sheetEvents;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int index;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int[] indexArray;

        internal WorksheetEventArgs(WorksheetEvents events,int sheetIndex){
            this.sheetEvents = events;
            this.index = sheetIndex;
        }

        /// <summary>
        /// Index is copied from element 0, so a null or empty array makes this constructor throw.
        /// </summary>
        internal WorksheetEventArgs(WorksheetEvents events,int[] sheetIndexes){
            this.sheetEvents = events;
            this.index = sheetIndexes[0];
            this.indexArray = sheetIndexes;
        }

        public int Index {
            get{
                return this.index;
            }
        }

        /// <summary>
        /// Stays null when the single-index constructor is used.
        /// </summary>
        public int[] IndexArray{
            get{
                return this.indexArray;
            }
        }

        public WorksheetEvents SheetEvents{
            get{
                return this.sheetEvents;
            }
        }
    }
}
