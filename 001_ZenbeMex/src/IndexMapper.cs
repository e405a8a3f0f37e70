/*
 * Abstract mapper over an IDocumentWriter that forwards row, column and cell lookups to it and
 * keeps an index array that depends on the current mode. UpdateMode and ResetMode forward their
 * call to the writer first, then recompute eqjm from bzad and pick currentIndices: either
 * baseIndices itself or what ArrayHelper.emmh returns for argument 1 or 2. MapIndex reads
 * currentIndices, which this class sets only in those two methods. Subclasses supply Apply,
 * Transform and ResolveIndex.
 */
using System;
using ZenbeMex;

internal abstract class IndexMapper : BaseMapper, IMappable, IIndexable, IMapperSource
	{
	    #region Fields

	    private static readonly string[][] nameTable;

	    #endregion

	    #region Writer fields

	    protected internal IDocumentWriter writer;
	    protected internal int[] currentIndices;
	    protected internal int[] baseIndices;

	    #endregion

	    private MapConfig mapConfig;
	    private FlagSource flagSource;

	    public abstract SampleFormatDescriptor Apply(int first, int second, int third, PartitionNode node, SampleFormatDescriptor format);

	    public abstract int ResolveIndex(int index);

	    public abstract SampleFormatDescriptor Transform(int first, int second, int third, PartitionNode node, SampleFormatDescriptor format);

	    /// <summary>
	    /// base(writer) runs before the length check; indices must have exactly as many entries as
	    /// the writer reports through bzac, and a writer that does not implement IMapperSource
	    /// fails the cast with InvalidCastException.
	    /// </summary>
	    public IndexMapper(IDocumentWriter writer, int[] indices, ConfigSource config) : base(writer)
	    {
	        if (indices.Length != ((IMapperSource)writer).bzac()) throw new System.ArgumentException();

	        this.writer = writer;
	        this.baseIndices = indices;
	        this.mapConfig = config.cbol;
	        this.flagSource = config.cbog;
	    }

	    [System.Runtime.CompilerServices.SpecialName]
	    public virtual int GetRowCount()
	    {
	        return this.writer.ajjs();
	    }

	    [System.Runtime.CompilerServices.SpecialName]
	    public virtual int GetColumnCount()
	    {
	        return this.writer.ajjt();
	    }

	    #region Methods

	    public static string[][] GetNameTable()
	    {
	        return IndexMapper.nameTable;
	    }

	    /// <summary>
	    /// Throws NullReferenceException before currentIndices has been set, and
	    /// IndexOutOfRangeException for an index outside it.
	    /// </summary>
	    public virtual int MapIndex(int index)
	    {
	        return this.currentIndices[index];
	    }

	    public override PartitionNode GetValue(int row, int column)
	    {
	        return ((IIndexable)this.writer).ajju(row, column);
	    }
	    
	    public override void UpdateMode(int first, int second)
	    {
	        ((IMapperSource)this.writer).bcuq(first, second);
	        
	        this.eqjm = this.bzad();

	        int flags = 0;
	        // Only whether belf returns zero matters here; a nonzero value leads to counting
	        // channel flags.
	        bool compressionHelper = this.mapConfig.belf(this.eqjm) == 0;
	        if (compressionHelper)
	            flags = 0;
	        else
	        {
	            // At most three channels are checked and case 3 needs all of them: with 4 channels
	            // and flags true, true, true the result is 1, with none set it is 2, and a count
	            // of 1 or 2 throws, so a writer with fewer than three channels can only give 2 or
	            // throw.
	            int channels = (((IMapperSource)this.writer).bzac() > 3) ? 3 : ((IMapperSource)this.writer).bzac();
	            int transparencyCount = 0;
                for (int i = 0; i < channels; i++)
	            {
	                transparencyCount += (this.flagSource.bbpi(this.eqjm, i)) ? 1 : 0;
	            }

	            switch (transparencyCount)
	            {
	                case 3:
	                    flags = 1;
	                    break;
	                case 0:
	                    flags = 2;
	                    break;
	                default:
	                    throw new System.ArgumentException(StringTable.cgza(1247527759) + this.eqjm);
	            }
	        }

	        switch (flags)
	        {
	            case 0:
	                this.currentIndices = this.baseIndices;
	                break;
	            case 1:
	                this.currentIndices = ArrayHelper.emmh(this.baseIndices, 1, null);
	                break;
	            case 2:
	                this.currentIndices = ArrayHelper.emmh(this.baseIndices, 2, null);
	                break;
	            default:
	                throw new System.ArgumentException(StringTable.cgza(1247528573) + this.eqjm);
	        }
	    }
	    
	    public override void ResetMode()
	    {
	        ((IMapperSource)this.writer).bcur();
	        
	        this.eqjm = this.bzad();
	        
	        // Unlike UpdateMode, the value of belf chooses the array directly: 0 keeps
	        // baseIndices, 1 and 2 go through emmh, and anything else throws.
	        switch ((int)this.mapConfig.belf(this.eqjm))
	        {
	            case 0:
	                this.currentIndices = this.baseIndices;
	                break;
	            case 1:
	                this.currentIndices = ArrayHelper.emmh(this.baseIndices, 1, null);
	                break;
	            case 2:
	                this.currentIndices = ArrayHelper.emmh(this.baseIndices, 2, null);
	                break;
	            default:
	                throw new System.ArgumentException(StringTable.cgza(1247528573) + this.eqjm);
	        }
	    }
	    #endregion
	}
