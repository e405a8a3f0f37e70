/*
 * Abstract base for an item with three named arguments. The constructor passes its first string to
 * the base and keeps the other three as argument names. HGa1RIe declares those names as argument
 * definitions, and HGa1RId looks each name up in the supplied arguments to build a cIa.
 */
namespace twa
{
    internal abstract class VGa : IGa
    {
        private readonly string firstArgumentName;
        private readonly string secondArgumentName;
        private readonly string thirdArgumentName;

        private OOa[] argumentDefinitions;

        protected VGa(string str1, string str2, string str3, string str4) : base(str1, false)
        {
            this.firstArgumentName = str2;
            this.secondArgumentName = str3;
            this.thirdArgumentName = str4;
        }

        /// <summary>
        /// An absent argument becomes null in the cIa, and a present one contributes its f().q().
        /// </summary>
        protected override RGa HGa1RId(gJa arguments)
        {
            var pIa1 = arguments[this.e()];
            var pIa2 = arguments[this.f()];
            var pIa3 = arguments[this.g()];

            return new cIa((pIa1 != null ? pIa1.f().q() : null), (pIa2 != null ? pIa2.f().q() : null),
                (pIa3 != null ? pIa3.f().q() : null));
        }

        /// <summary>
        /// Built once and cached, so later calls return the same array.
        /// </summary>
        protected override OOa[] HGa1RIe()
        {
            if (this.argumentDefinitions != null)
            {
                return this.argumentDefinitions;
            }

            this.argumentDefinitions = new OOa[3]
            {
                new OOa(this.e(), false),
                new OOa(this.f(), false),
                new OOa(this.g(), false)
            };
            
            return this.argumentDefinitions;
        }
        
        protected string e()
        {
            return this.firstArgumentName;
        }

        protected string f()
        {
            return this.secondArgumentName;
        }

        protected string g()
        {
            return this.thirdArgumentName;
        }
    }
}
