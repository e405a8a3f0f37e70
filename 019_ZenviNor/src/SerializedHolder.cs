    /// <summary>
    /// Serializable ContentBase wrapper that returns its GraphicGroup as content, tagged
    /// ValueKind8.GraphicGroup; the group is stored as given, including null.
    /// </summary>
    [System.Serializable()]
    internal sealed class SerializedHolder : ContentBase
    {
        private GraphicGroup group;

        public SerializedHolder(GraphicGroup group)
        {
            this.group = group;
        }

        public override object GetContent()
        {
            return group;
        }

        public override ValueKind8 GetMetadata()
        {
            return ValueKind8.GraphicGroup;
        }
    }
