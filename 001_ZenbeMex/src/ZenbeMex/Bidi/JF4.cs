/*
 * Holds an integer code through its GC1 base. ToString joins a fixed prefix to a name for that
 * code, taken from an eleven-entry table that the static constructor fills.
 */
namespace ZenbeMex.Bidi
{
    internal sealed class JF4 : GC1
    {
        /// <summary>
        /// This has eleven entries, indexed by codes 0 to 10.
        /// </summary>
        private static readonly string[] Names;
        public JF4(int code)
            : base(code)
        {
        }

        public JF4(GC1 source)
            : base(source.g())
        {
        }

        public override string ToString()
        {
            int num = this.g();
            // A code such as -1 or 11 falls outside the table and gets a fallback string instead
            // of an index error.
            string arg = ((num < 0 || num > 10) ? YFP.O(-744771536) : JF4.Names[num]);
            return YFP.O(-744771546) + arg;
        }

		static JF4()
        {
            JF4.Names = new string[]
            {
                YFP.O(-744770812),
                YFP.O(-744771338),
                YFP.O(-744771358),
                YFP.O(-744771363),
                YFP.O(-744771402),
                YFP.O(-744771417),
                YFP.O(-744771430),
                YFP.O(-745917025),
                YFP.O(-744771472),
                YFP.O(-744771476),
                YFP.O(-744771515)
            };
        }
    }
}
