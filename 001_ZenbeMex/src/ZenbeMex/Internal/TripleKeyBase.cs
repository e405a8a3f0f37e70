/*
 * Base for CompositeMatcher types keyed by three property names given at construction.
 * CreateFilter looks up each name in the property bag and adds, in first, second, third order, the
 * abbo value of each entry it finds to an argument list. Missing entries are skipped, so the list
 * holds zero to three values. GetKeyEntries returns the same three names as ColumnSpec entries;
 * they are built on the first call and reused afterwards.
 */
namespace ZenbeMex.Internal
{
    internal abstract class TripleKeyBase : CompositeMatcher
    {
        private readonly string firstKey;
        private readonly string secondKey;
        private readonly string thirdKey;
        private ColumnSpec[] keyEntries;

        /// <summary>
        /// The name and false go to CompositeMatcher; the three keys are only stored.
        /// </summary>
        protected TripleKeyBase(string name, string first, string second, string third) : base(name, false)
        {
            firstKey = first;
            secondKey = second;
            thirdKey = third;
        }

        protected override EvalResult CreateFilter(PropertyBag5 properties)
        {
            ArgumentList3 arguments = new ArgumentList3();
            PropertyItem2 first = properties[FirstKey()];
            // A missing entry is skipped, not filled in, so the later values move forward. With
            // the first key absent, the second key's value becomes the first argument.
            if (first != null)
            {
                arguments.fbjo(first.dosx().abbo());
            }
            PropertyItem2 second = properties[SecondKey()];
            if (second != null)
            {
                arguments.fbjo(second.dosx().abbo());
            }
            PropertyItem2 third = properties[ThirdKey()];
            if (third != null)
            {
                arguments.fbjo(third.dosx().abbo());
            }
            return new EvalResult(arguments);
        }

        protected override ColumnSpec[] GetKeyEntries()
        {
            // The first call stores the array, and every later call returns that same instance.
            if (keyEntries != null)
            {
                return keyEntries;
            }
            // Each of the three columns is created with false.
            keyEntries = new ColumnSpec[]
            {
                new ColumnSpec(FirstKey(), false),
                new ColumnSpec(SecondKey(), false),
                new ColumnSpec(ThirdKey(), false)
            };
            return keyEntries;
        }

        protected string FirstKey()
        {
            return firstKey;
        }

        protected string SecondKey()
        {
            return secondKey;
        }

        protected string ThirdKey()
        {
            return thirdKey;
        }
    }
}
