/*
 * Exception type derived from zu that offers a parameterless constructor, a message constructor,
 * and a protected serialization constructor forwarding info and context to the base.
 */
namespace ZenbeMex.OpenType.Eot
{
    [System.Serializable]
    internal sealed class PatchingLimitExceededException : zu
    {
        public PatchingLimitExceededException()
        {
        }

        public PatchingLimitExceededException(string message) : base(message)
        {
        }

        protected PatchingLimitExceededException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }
}
