/*
 * Split copies its arguments into shared fields, then runs a fixed sequence: unless forced, a
 * subclass may skip; the container's f() node and optional g() node are fitted; its children are
 * fitted into the space a subclass reports; then a remainder hook runs. Any step that returns true
 * ends Split early; otherwise the container gets Vka1RIc(true). Subclasses supply ShouldSkip,
 * TryGetAvailableSpace and Prepare, and read the stored fields.
 */
namespace ZenbeMex
{
    using System.Collections.Generic;

    internal abstract class ContainerSplitter
    {
        internal void Split(Wla container, int limit, bool allowPartial, bool force)
        {
            // These fields must be set first, because the hooks and helpers below read them
            // instead of parameters.
            this.container = container;
            this.limit = limit;
            this.force = force;
            this.allowPartial = allowPartial;

            // When force is true, ShouldSkip is never called.
            if (!this.force && ShouldSkip())
                return;

            LayoutHeaderAndFooter();
            if (LayoutChildren())
                return;

            if (HandleRemainder())
                return;

            this.container.Vka1RIc(true);
        }

        internal bool IsFull()
        {
            return fitter != null && fitter.w();
        }

        internal Wla GetContainer()
        {
            return container;
        }

        protected bool LayoutChildren()
        {
            Prepare();
            int space;
            // A true result ends layout without fitting children, and space is left unused.
            if (TryGetAvailableSpace(out space))
                return true;

            FitChildren(space);
            if (container.l())
            {
                container.gla1RIg();
                return true;
            }

            return false;
        }

        private void FitChildren(int space)
        {
            // For example, with space 100 and child extents 60 and 50, the first child fits
            // against 100 and the second against 40. That leaves -10, so a third child whose C()
            // is false goes to q with the gla1RIl container, and the loop stops.
            for (Una child = container.h(); child != null; child = (Una)child.gla1RIu())
            {
                if (space <= 0 && !child.C())
                {
                    Wla overflow = (Wla)container.gla1RIl();
                    child.q(overflow);
                    break;
                }

                child.a();
                fitter.u(child, space, allowPartial, force);
                child.Vka1RIc(true);
                // The loop also stops once the fitter reports w(), the same state IsFull exposes.
                if (fitter.w())
                    break;

                space -= child.gla1RIK();
            }
        }

        private void LayoutHeaderAndFooter()
        {
            // These nodes use a fixed limit with partial fitting and no force, whatever the stored
            // settings.
            fitter.u(container.f(), 1073741823, true, false);
            container.f().Vka1RIc(true);
            if (container.g() != null)
            {
                fitter.u(container.g(), 1073741823, true, false);
                container.g().Vka1RIc(true);
            }

            // This is recorded after f() and g() are fitted, so their effect is included.
            baseExtent = container.c();
        }

        protected System.Collections.Generic.List<fpa> GetChildItems()
        {
            // When l() is true this returns null, not an empty list.
            if (container.l())
                return null;

            System.Collections.Generic.List<fpa> items = new System.Collections.Generic.List<fpa>();
            System.Collections.Generic.IList<gla> children = container.K(null, null);
            foreach (gla node in children)
            {
                Una child = (Una)node;
                items.Add((fpa)((ama)child.Vka1RIi()).d());
            }

            return items;
        }

        protected virtual bool HandleRemainder()
        {
            return false;
        }

        protected abstract bool ShouldSkip();

        protected abstract bool TryGetAvailableSpace(out int space);

        protected abstract void Prepare();

        protected Wla container;
        protected int baseExtent;
        protected int limit;
        protected bool allowPartial;
        protected bool force;
        private readonly Moa fitter = new Moa();
    }
}
