/*
 * Carries one validation request to event handlers: the constructor captures the cell and the
 * proposed input value, both read-only afterwards, while Handled is the only writable member,
 * starting false, for a handler to set.
 */
using System;


namespace Aspose.Cells.GridDesktop
{
    public class CellValidationEventArgs : EventArgs
    {
        #region cell
        internal CellValidationEventArgs(object inputValue, Aspose.Cells.GridDesktop.Data.GridCell cell)
        {
            _inputValue = inputValue;
            _cell = cell;
        }

        private Aspose.Cells.GridDesktop.Data.GridCell _cell;

        /// <summary>
        /// The cell being validated.
        /// </summary>
        public Aspose.Cells.GridDesktop.Data.GridCell Cell
        {
            get { return _cell; }
        }

        private object _inputValue;

        /// <summary>
        /// The new value to validate.
        /// </summary>
        public object NewValue
        {
            get { return _inputValue; }
        }

        /// <summary>
        /// Starts false, so an event whose handlers never assign Handled reports it as unhandled.
        /// </summary>
        private bool _handled = false;

        /// <summary>
        /// Is the event handled
        /// </summary>
        public bool Handled
        {
            get { return _handled; }
            set { _handled = value; }
        }
        #endregion

    }

}
