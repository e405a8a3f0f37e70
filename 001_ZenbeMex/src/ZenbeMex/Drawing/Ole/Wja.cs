/*
 * Models a Forms 2.0 textbox OLE control: it reports the Textbox control type and the TextBox
 * kind, supplies its class identifier from iEb.i, reads through the inherited Value in c and
 * writes through p in b.
 */
namespace ZenbeMex.Drawing.Ole
{
    using ZenbeMex;
    using ZenbeMex.Rendering.Liquid;
    using ZenbeMex.Shared;
    using System;
    using System.Diagnostics;

    internal sealed class Wja : Oia
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Bja defaultSize = Bja.g(72.0, 18.0);

        internal Wja(string name) : base(name)
        {
            // Hands the 72 by 18 value held in the field to Q as soon as the base constructor has
            // run.
            this.Q(this.defaultSize);
        }

        public override ZenbeMex.Drawing.Ole.Forms2OleControlType Type
        {
            get
            {
                return ZenbeMex.Drawing.Ole.Forms2OleControlType.Textbox;
            }
        }

        protected override string ClsidVirtual
        {
            get
            {
                return iEb.i(-613064707);
            }
        }

        internal override Ria nypflhg7vgpvujfr2ufkjue4rldrbrw31RIy()
        {
            return Ria.TextBox;
        }

        internal string c()
        {
            return this.Value;
        }

        internal void b(string value)
        {
            this.p(value);
        }
    }
}
