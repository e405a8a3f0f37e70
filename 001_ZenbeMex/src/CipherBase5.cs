internal abstract partial class CipherBase5
{
    internal abstract void Transform(byte[] input, byte[] output, int offset);
    internal abstract void Transform(byte[] input, byte[] output);
    internal abstract void Transform(byte[] input, byte[] output, int offset, int length);

    /// <summary>
    /// The constructor is protected, so only derived classes such as the nested DefaultCipher and
    /// KeyedCipher create instances.
    /// </summary>
    protected CipherBase5()
    {
    }

    internal sealed partial class DefaultCipher : CipherBase5
    {
        private readonly CipherVariantThree cipher;
        private readonly Accumulator accumulator;
        private readonly CounterModeTransform counterTransform;

        /// <summary>
        /// Each DefaultCipher builds its own CipherVariantThree, Accumulator and
        /// CounterModeTransform. The transform is configured from
        /// DefaultSettingsFactory.CreateDefaultSettings(), so nothing is passed in.
        /// </summary>
        protected internal DefaultCipher()
        {
            cipher = new CipherVariantThree();
            accumulator = new Accumulator();
            counterTransform = new CounterModeTransform(DefaultSettingsFactory.CreateDefaultSettings());
        }
    }

    protected internal sealed partial class KeyedCipher : CipherBase5
    {
        private readonly ByteBuffer firstBuffer;
        private readonly ByteBuffer secondBuffer;
        private readonly ExtendableDigest digest;

        /// <summary>
        /// The constructor takes no arguments and gives each instance new objects: a
        /// BitStreamDigest created with 128, and ByteBuffers created with 256 and 512. These
        /// readonly fields are never reassigned afterwards.
        /// </summary>
        internal KeyedCipher()
        {
            digest = new BitStreamDigest(128);
            firstBuffer = new ByteBuffer(256);
            secondBuffer = new ByteBuffer(512);
        }
    }
}
