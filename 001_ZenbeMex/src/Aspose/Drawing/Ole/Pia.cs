/*
 * A check-box form control built on Oia. The name-only constructor passes Xia.CheckBox to b and
 * the default size to Q, and the three-argument constructor then adds a caption and a three-state
 * Gs value. That value has no field of its own: J3a.F converts it into the base Value on set, and
 * J3a.E converts it back on get.
 */
using ZenbeMex.Drawing.Ole;

namespace Aspose.Drawing.Ole
{
    using System;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Represents a check-box control.
    /// </summary>
    internal sealed class Pia : Oia
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Bja dftSize = Bja.g(108, 18);

        internal Pia(string uniqueName) : base(uniqueName)
        {
            b(Xia.CheckBox);
            Q(dftSize);
        }

        internal Pia(string name, string caption, Gs value) : this(name)
        {
            o(caption);
            SetTernaryValue(value);
        }

        /// <summary>
        /// Gets the specific OLE control type.
        /// </summary>
        public override Forms2OleControlType Type { get { return Forms2OleControlType.CheckBox; } }

        [SpecialName]
        internal override Ria nypflhg7vgpvujfr2ufkjue4rldrbrw31RIy() { return Ria.CheckBox; }

        internal Gs GetTernaryValue()
        {
            return J3a.E(Value);
        }

        internal void SetTernaryValue(Gs value)
        {
            p(J3a.F(value));
        }

        protected override string ClsidVirtual => "{8BD21D40-EC42-11CE-9E0D-00AA006002F3}";
    }
}
