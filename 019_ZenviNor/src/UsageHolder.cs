    /// <summary>
    /// Holds a list of TraceStatusHolder by reference; the getter returns the stored list itself,
    /// which is null until set.
    /// </summary>
    internal sealed class UsageHolder
    {
        private System.Collections.Generic.List<TraceStatusHolder> usages;

        public System.Collections.Generic.List<TraceStatusHolder> Usages
        {
            get
            {
                return this.usages;
            }

            set
            {
                this.usages = value;
            }
        }
    }
