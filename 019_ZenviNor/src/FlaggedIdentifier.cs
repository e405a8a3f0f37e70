    /// <summary>
    /// A text plot object that adds an integer index and an enabled flag. The constructor sets both
    /// once through private setters, and internal getters read them back.
    /// </summary>
    internal sealed class FlaggedIdentifier : PltTextPlotObject
    {
        private int _index;
        private bool _enabled;

        internal FlaggedIdentifier(int index, string text, bool enabled) : base(text)
        {
            SetIndex(index);
            SetEnabled(enabled);
        }

        internal int GetIndex()
        {
            return _index;
        }

        private void SetIndex(int value)
        {
            _index = value;
        }

        internal bool GetEnabled()
        {
            return _enabled;
        }

        private void SetEnabled(bool value)
        {
            _enabled = value;
        }
    }
