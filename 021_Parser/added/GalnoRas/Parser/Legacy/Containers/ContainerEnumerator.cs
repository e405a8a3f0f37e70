using System.Collections.Generic;

namespace GalnoRas.Parser.Legacy.Containers
{
    public sealed partial class ContainerEnumerator
    {
        private sealed partial class NestedEnumerator
        {
            public IEnumerator<Container.Entity> Enumerator
            {
                get { return _enumerator; }
                private set { _enumerator = value; }
            }
        }
    }
}
