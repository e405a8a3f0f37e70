/// <summary>
/// Stateless type whose only member is an empty public parameterless constructor.
/// </summary>
internal sealed class EmptyState2
    {
        public EmptyState2()
        {
        }
    }
