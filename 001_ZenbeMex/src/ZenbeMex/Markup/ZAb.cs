using ZenbeMex.Internal;
using System.Collections;
using System.Text;

namespace ZenbeMex.Markup
{
    /// <summary>
    /// Group content control.
    /// </summary>
    internal sealed class ZAb : YAb
    {
        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        public ZAb(lCb controls, vtb properties)
            : base(controls)
        {
            YAb1RIX(properties);
        }
 
        /// <summary>
        /// Creates a copy of the specified content control.
        /// </summary>
        public static ZAb c(YAb source)
        {
            // Unlike YAb1RIfa, which passes YAb1RIW() as is, this wraps it in a new wtb before
            // copying.
            ZAb group = new ZAb(source.YAb1RIQ(), new wtb(source.YAb1RIW()));
            group.YAb1RIga(source);
            return group;
        }

        /// <summary>
        /// Gets or set the group Id.
        /// </summary>
        public int ZAb1RId()
        {
            return this.id;
        }

        public void ZAb1RIe(int value)
        {
            // -1 is the lowest accepted value; the default is 5.
            if (value < -1)
                throw new GBb(iEb.i(-612690576));
            this.id = value;
        }

        /// <summary>
        /// Returns a collection of sub content controls.
        /// </summary>
        public lCb ZAb1RIf()
        {
            // A new mCb is built on every call.
            return new mCb((IEnumerable)this.subControls);
        }

        public void ZAb1RIg(lCb value)
        {
            // Null becomes an empty mCb, so subControls is never null.
            if (value == null)
            {
                this.subControls = new mCb();
                return;
            }
            this.subControls = new mCb((IEnumerable)value);
        }

        /// <summary>
        /// Copies values from another instance of this class.
        /// </summary>
        protected override void YAb1RIga(YAb source)
        {
            base.YAb1RIga(source);
            // Base values are taken from any YAb. Id and sub controls are taken only from another
            // ZAb; otherwise they keep their current values.
            if (!(source is ZAb))
                return;
            ZAb group = (ZAb)source;
            this.id = group.id;
            this.subControls = new mCb((IEnumerable)group.subControls);
        }

        public override object YAb1RIfa()
        {
            ZAb group = new ZAb(this.YAb1RIQ(), this.YAb1RIW());
            group.YAb1RIga(this);
            return (object)group;
        }

        public override string ToString()
        {
            string Line = TCb.a;
            StringBuilder sb = new StringBuilder();
            sb.Append(iEb.i(-612690765) + Line);

            sb.Append(base.ToString());

            sb.Append(iEb.i(-612690799));
            sb.Append(this.ZAb1RId());

            sb.Append(Line + iEb.i(-612931672) + Line);

            return sb.ToString();
        }
        private int id = 5;
        private lCb subControls = new mCb();
    }
}
