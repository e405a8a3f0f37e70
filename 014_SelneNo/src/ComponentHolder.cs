/// <summary>
/// A mutable holder for one Style and one ChunkReader; each getter returns the value last set, or
/// null before any set.
/// </summary>
internal sealed class ComponentHolder
    {
        private Style primary;
        private ChunkReader secondary;

        public Style GetPrimary()
        {
            return primary;
        }

        public void SetPrimary(Style value)
        {
            primary = value;
        }

        public ChunkReader GetSecondary()
        {
            return secondary;
        }

        public void SetSecondary(ChunkReader value)
        {
            secondary = value;
        }
    }
