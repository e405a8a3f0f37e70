/*
 * Defines a 3 by 3 kernel whose weights are all one, so all nine samples it covers count equally.
 */
namespace Aspose.Drawing.Imaging
{
    using System.Runtime.CompilerServices;

    internal sealed class OnesKernel : KernelBase2
    {
        public OnesKernel()
            : base(3, 3, 57, 9)
        {
        }

        [SpecialName]
        public override int[,] GetWeights()
        {
            // A new array is built on each call.
            return new int[3, 3]
                      {
                              { 1, 1, 1 }, 
                              { 1, 1, 1 }, 
                              { 1, 1, 1 }
                      };
        }
    }
}
