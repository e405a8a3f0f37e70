namespace SelneNo.FileFormats.Emf.Emf.Objects
{
    /// <summary>
    /// The design vector of a multiple master font: its signature, axis count and axis values.
    /// </summary>
    public class EmfDesignVector : MetaObject
    {
        private int signature;
        private int numAxes;
        private int[] values;

        public int Signature
        {
            get { return this.signature; }
            set { this.signature = value; }
        }

        public int NumAxes
        {
            get { return this.numAxes; }
            set { this.numAxes = value; }
        }

        public int[] Values
        {
            get { return this.values; }
            set { this.values = value; }
        }

        /// <summary>
        /// Copies the vector with its own array of values.
        /// </summary>
        public EmfDesignVector DeepClone()
        {
            EmfDesignVector copy = (EmfDesignVector)this.ShallowCopy();
            copy.values = this.values == null ? null : (int[])this.values.Clone();
            return copy;
        }
    }
}
