/*
 * Builds four separate path figures, each holding one CurveEvent, attached to the paths from bavj,
 * bavk, bavl and bavm. UpdatePairs then routes a source's first two dmlr() entries into two of
 * those edges, chosen by kind.
 */
using System.Linq.Expressions;
using ZenbeMex;

namespace ZenbeMex
{
    internal sealed class EdgePathBuilder : erq
    {
        private CurveEvent firstEdge;
        private CurveEvent secondEdge;
        private CurveEvent thirdEdge;
        private CurveEvent fourthEdge;
        internal EdgePathBuilder()
        {
            // The figures are created here because UpdatePairs dereferences all four edge fields.
            this.InitializeFigures();
        }
        internal sealed override void UpdatePairs(int kind, CurveEvent source, int index)
        {
            // Each kind from 2 to 5 feeds two edges. Kind 2 gives third and fourth entries 0 then
            // 1. Kind 3 gives third 1 then 0 and second 0 then 1. Kind 4 gives second 1 then 0 and
            // first 0 then 1. Kind 5 gives first and fourth 1 then 0. Any other kind changes
            // nothing.
            switch (kind)
            {
            default:
                return;

            case 2:
                this.thirdEdge.dmlr().dkol(source.dmlr()[0]);
                this.thirdEdge.dmlr().dkol(source.dmlr()[1]);
                this.fourthEdge.dmlr().dkol(source.dmlr()[0]);
                this.fourthEdge.dmlr().dkol(source.dmlr()[1]);
                return;

            case 3:
                this.thirdEdge.dmlr().dkol(source.dmlr()[1]);
                this.thirdEdge.dmlr().dkol(source.dmlr()[0]);
                this.secondEdge.dmlr().dkol(source.dmlr()[0]);
                this.secondEdge.dmlr().dkol(source.dmlr()[1]);
                return;

            case 4:
                this.secondEdge.dmlr().dkol(source.dmlr()[1]);
                this.secondEdge.dmlr().dkol(source.dmlr()[0]);
                this.firstEdge.dmlr().dkol(source.dmlr()[0]);
                this.firstEdge.dmlr().dkol(source.dmlr()[1]);
                return;

            case 5:
                this.firstEdge.dmlr().dkol(source.dmlr()[1]);
                this.firstEdge.dmlr().dkol(source.dmlr()[0]);
                this.fourthEdge.dmlr().dkol(source.dmlr()[1]);
                this.fourthEdge.dmlr().dkol(source.dmlr()[0]);
                return;
            }
        }
        private void InitializeFigures()
        {
            // Each edge gets its own PathFigure, so the four edges are never joined into one
            // figure.
            this.firstEdge = new CurveEvent();
            PathFigure figure = new PathFigure();
            figure.eqjv().Add(this.firstEdge);
            this.bavj().GetPath().cmct().Add(figure);
            this.secondEdge = new CurveEvent();
            figure = new PathFigure();
            figure.eqjv().Add(this.secondEdge);
            this.bavk().GetPath().cmct().Add(figure);
            this.thirdEdge = new CurveEvent();
            figure = new PathFigure();
            figure.eqjv().Add(this.thirdEdge);
            this.bavl().GetPath().cmct().Add(figure);
            this.fourthEdge = new CurveEvent();
            figure = new PathFigure();
            figure.eqjv().Add(this.fourthEdge);
            this.bavm().GetPath().cmct().Add(figure);
        }
    }
}
