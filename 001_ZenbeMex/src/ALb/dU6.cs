/*
 * Builds a TUw from up to three VU9 values: CreateList passes each non-null one, in argument
 * order, to u on a new PC3, which goes to the base constructor.
 */
namespace ALb
{
    internal sealed class dU6 : TUw
    {
        internal dU6(VU9 first, VU9 second, VU9 third)
            : base(CreateList(first, second, third)) { }

        private static PC3 CreateList(VU9 first, VU9 second, VU9 third)
        {
            PC3 result = new PC3();
            if (first != null)
                result.u(first);
            if (second != null)
                result.u(second);
            if (third != null)
                result.u(third);
            return result;
        }
    }
}
