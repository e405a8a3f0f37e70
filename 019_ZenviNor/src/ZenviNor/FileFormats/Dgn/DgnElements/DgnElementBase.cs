/*
 * Abstract base for DGN elements exposed as drawing entities. Metadata is attached after
 * construction through AttachMetadata, which returns the element itself so the call can be
 * chained. SetLayer only forwards to that metadata, so it has no effect until metadata is
 * attached.
 */
using System.Collections.Generic;

namespace ZenviNor.FileFormats.Dgn.DgnElements
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public abstract class DgnElementBase : IDrawingEntity
    {
        DgnElementMetadata _Metadata = null;

        /// <summary>
        /// The Id comes from the hash code, which does not guarantee uniqueness between elements.
        /// </summary>
        public virtual string Id => this.GetHashCode().ToString();


        /// <summary>
        /// Each read returns a new empty array unless a subclass overrides it.
        /// </summary>
        public virtual System.Collections.Generic.IEnumerable<IDrawingEntity> Childs => new IDrawingEntity[] { };

        //
        // Üst düzey DGN öğesi meta verileri nesnesi.
        //
        public DgnElementMetadata Metadata => _Metadata;
        private void SetMetadata(DgnElementMetadata metadata)
        {
            this._Metadata = metadata;
        }

        //
        // Üst düzey DGN öğesini meta verileriyle ilişkilendirir.
        //
        internal virtual DgnElementBase AttachMetadata(DgnElementMetadata metadata)
        {
            this.SetMetadata(metadata);
            return this;
        }

        /// <summary>
        /// Empty by default, so the origin is ignored unless overridden.
        /// </summary>
        internal virtual void SetOrigin(double elementSize, DgnPoint lowerLeft)
        {
        }

        internal virtual void SetLayer(int UnitsValue)
        {
            if (this.Metadata != null)
                this.Metadata.fual(UnitsValue);
        }

        internal virtual void Accept(ElementVisitor4 visitor)
        {
            // A null visitor is ignored instead of throwing.
            if (visitor == null)
                return;

            visitor.Visit(this);
        }
    }
}
