/*
 * Walks a flat operand list four values at a time and passes six coordinates per segment to
 * context.ajhl().crps, switching after every segment which axis the first and last values are
 * placed on. Forward starts with the horizontal placement and Reverse with the vertical one.
 * Nothing is drawn when ajhl() returns null.
 */
using System;
using System.Windows;
namespace ZenbeMex
{
    internal sealed class CurveSegmentWriter : OperationBase
    {
        private readonly bool startsHorizontal;
        public static readonly CurveSegmentWriter Forward = new CurveSegmentWriter(true);
        public static readonly CurveSegmentWriter Reverse = new CurveSegmentWriter(false);

        private CurveSegmentWriter(bool horizontal)
        {
            this.startsHorizontal = horizontal;
        }

        public override void ApplySegments(GraphicsTarget context, System.Collections.Generic.IList<Operand2> parameters)
        {
            if (context.ajhl() == null)
            {
                return;
            }

            int i = 0;
            bool horizontal = startsHorizontal;
            // A segment needs four operands, and a fifth is taken only when it is the very last
            // one. Horizontal with operands 10, 20, 30, 40, 50 gives crps(10, 0, 20, 30, 50, 40).
            while (i + 3 < parameters.Count)
            {
                double x = parameters[i++].dazz();
                double x1 = horizontal ? x : 0;
                double y1 = horizontal ? 0 : x;

                double y = parameters[i++].dazz();
                double x2 = parameters[i++].dazz();
                double y2 = parameters[i++].dazz();

                double x3 = i == parameters.Count - 1 ? parameters[i++].dazz() : 0;
                double x4 = horizontal ? x3 : y2;
                double y4 = horizontal ? y2 : x3;

                context.ajhl().crps(x1, y1, y, x2, x4, y4);

                horizontal = !horizontal;
            }
        }

        protected override int Stride
        {
            get { return 4; }
        }
    }
}
