/*
 * Collects the settings for building tdy streams: a RandomSource, a sampler factory, an initial
 * vector, and buffer and chunk sizes that both default to 256. The With methods change the builder
 * and return it, so they must run before a Create call to affect that stream. Each Create method
 * asks the factory for a sampler sized by chunkSize. It then wraps the given writer or decoder,
 * the key, the initial vector and the buffer size in a private source object, which goes to tdy
 * with leaveOpen.
 */
using System;
using ZenbeMex;
using ZenbeMex.LowCode;
using ZenbeMex.XAttr;
using ZenbeMex.Tables;
internal sealed class CipherStreamBuilder
{
	private readonly RandomSource random;
	
	private readonly IRandomSourceFactory samplerFactory;
	
	private byte[] initialVector;
	
	private int bufferSize = 256;
	
	private int chunkSize = 256;
	
	/// <summary>
	/// Uses ObjectFactory.CreateDefault() as the random source, with flag false.
	/// </summary>
	public CipherStreamBuilder()
	: 
	this(ObjectFactory.CreateDefault(), false)
	{
	}

	/// <summary>
	/// A null source throws; otherwise the sampler factory is a DefaultTransform built from the
	/// same source and flag.
	/// </summary>
	public CipherStreamBuilder(RandomSource source, bool flag)
	{
		if (source == null)
		{
			throw new System.ArgumentNullException("credentialsProvider"); 
		}

		random = source; 
		samplerFactory = new DefaultTransform(source, flag); 
	}

	/// <summary>
	/// With this constructor the random field is null, so every tdy it creates gets null as its
	/// random source.
	/// </summary>
	public CipherStreamBuilder(IRandomSourceFactory factory)
	{
		random = null; 
		samplerFactory = factory; 
	}

	/// <summary>
	/// The array reference is stored as given, not copied.
	/// </summary>
	public CipherStreamBuilder WithInitialVector(byte[] vector)
	{
		initialVector = vector; 
		return this; 
	}

	public CipherStreamBuilder WithBufferSize(int size)
	{
		bufferSize = size; 
		return this; 
	}

	public CipherStreamBuilder WithChunkSize(int size)
	{
		chunkSize = size; 
		return this; 
	}

	public tdy CreateLclStream(ByteWriter3 writer, byte[] key, bool leaveOpen)
	{
		return new tdy(random, samplerFactory.CreateSampler(chunkSize), new CipherStreamBuilder.LclStreamSource(writer, key, 
		initialVector, bufferSize), leaveOpen); 
	}

	public tdy CreateSohStream(IStreamDecoder decoder, int mode, byte[] key, bool leaveOpen)
	{
		return new tdy(random, samplerFactory.CreateSampler(chunkSize), new CipherStreamBuilder.SohStreamSource(decoder, mode, key, 
		initialVector, bufferSize), leaveOpen); 
	}

	public tdy CreateBbxStream(IStreamWriter writer, byte[] key, bool leaveOpen)
	{
		return new tdy(random, samplerFactory.CreateSampler(chunkSize), new CipherStreamBuilder.BbxStreamSource(writer, key, 
		initialVector, bufferSize), leaveOpen); 
	}

	/// <summary>
	/// Keeps the decoder, mode, key, initial vector and buffer size in readonly fields at creation,
	/// so later builder changes do not alter them.
	/// </summary>
	private sealed class SohStreamSource : IResolver2
	{
		private readonly IStreamDecoder decoder;
		
		private readonly int mode;
		
		private readonly byte[] key;
		
		private readonly byte[] initialVector;
		
		private readonly int bufferSize;
		
		public SohStreamSource(IStreamDecoder decoder, int mode, byte[] key, byte[] initialVector, int bufferSize)
		{
			this.decoder = decoder; 
			this.mode = mode; 
			this.key = key; 
			this.initialVector = initialVector; 
			this.bufferSize = bufferSize; 
		}
	}

	private sealed class LclStreamSource : IResolver2
	{
		private readonly ByteWriter3 writer;
		
		private readonly byte[] key;
		
		private readonly byte[] initialVector;
		
		private readonly int bufferSize;
		
		public LclStreamSource(ByteWriter3 writer, byte[] key, byte[] initialVector, int bufferSize)
		{
			this.writer = writer; 
			this.key = key; 
			this.initialVector = initialVector; 
			this.bufferSize = bufferSize; 
		}
	}

	private sealed class BbxStreamSource : IResolver2
	{
		private readonly IStreamWriter writer;
		
		private readonly byte[] key;
		
		private readonly byte[] initialVector;
		
		private readonly int bufferSize;
		
		public BbxStreamSource(IStreamWriter writer, byte[] key, byte[] initialVector, int bufferSize)
		{
			this.writer = writer; 
			this.key = key; 
			this.initialVector = initialVector; 
			this.bufferSize = bufferSize; 
		}
	}
}
