/*
 * Carries the password, salt and iteration count for a PKCS5S2 key derivation; subclasses produce
 * the key through CreateKey.
 */
using System;

	internal abstract class Pbkdf2KeyDerivation2 : ICipherParameters
	{
		internal readonly char[] password;

		internal readonly byte[] salt;

		internal readonly int iterationCount;

		internal abstract KeyParameter CreateKey(string algorithm);

		/// <summary>
		/// Copies password and salt so later changes to the caller's arrays do not affect this
		/// instance.
		/// </summary>
		public Pbkdf2KeyDerivation2(char[] password, byte[] salt, int iterationCount)
		{
			this.password = (char[])password.Clone();
			this.salt = ArrayUtilities.CloneBytes(salt);
			this.iterationCount = iterationCount;
		}

		/// <summary>
		/// Accepts only parameters headed by ObjectIdentifiers5.PbeWithSha1And128BitRc4, otherwise
		/// throws ArgumentException; salt and iteration count are read from the tail's sequence.
		/// </summary>
		public Pbkdf2KeyDerivation2(char[] password, CssValueTerm parameters)
		{
			if (!parameters.GetHead().Equals(ObjectIdentifiers5.PbeWithSha1And128BitRc4))
			{
				throw new ArgumentException("Unsupported key derivation algorithm: " + parameters.GetHead());
			}
			SequenceBinding obj = SequenceBinding.FromObject(parameters.GetTail().GetContent());
			this.password = (char[])password.Clone();
			this.salt = obj.GetFirstBytes();
			this.iterationCount = obj.GetSecondValue().ahaq();
		}

		public string Password()
		{
			return new string(this.password);
		}

		/// <summary>
		/// Returns a fresh copy on each call, so callers cannot alter the stored salt.
		/// </summary>
		public byte[] Salt()
		{
			return ArrayUtilities.CloneBytes(this.salt);
		}

		public byte[] SaltBytes()
		{
			return this.Salt();
		}

		public int IterationCount()
		{
			return this.iterationCount;
		}

		public string AlgorithmName()
		{
			return "PKCS5S2";
		}

		public string PasswordEncoding()
		{
			return "RAW";
		}

		public byte[] ExtraData()
		{
			return null;
		}
	}
