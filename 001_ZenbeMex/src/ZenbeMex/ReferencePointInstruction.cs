/*
 * Handles MUL.ReferenceTransformation by taking its first two operands as x and y and prepending a
 * value built from them to the graphics state's current ae.
 */
using System;

namespace ZenbeMex
{
    internal sealed class ReferencePointInstruction : cUD
    {
        public ReferencePointInstruction(TUL instrStack) : base(MUL.ReferenceTransformation, instrStack, 2)
        {
        }
        
        internal void ApplyReferencePoint(float x, float y)
        {
            NUL graphicsState = this.m().F();
            ae expectedCTM = graphicsState.b().H();
            var referencePointTransformMatrix = new ae(1, 0, 0, 1, x, y);

            expectedCTM.T(referencePointTransformMatrix, IFs.Prepend);
            // The combined value is stored back through graphicsState.N, together with
            // this.m().I().Y().
            graphicsState.N(expectedCTM, this.m().I().Y());
        }
        
        protected override void cUDiFd(ReadOnlySpan<float> operands)
        {
            ApplyReferencePoint(operands[0], operands[1]);
        }
    }
}
