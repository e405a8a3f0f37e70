/*
 * Holds four unrelated internal types. RangeValueControl reads a start and end integer from its
 * layout context and a scaled current value, then passes its value map and that value to a new
 * metric source. UserAccount is a plain property holder. OdsoSettingsReader is driven by reader
 * callbacks: its constructor puts a fresh Odso object on the document settings, BeginElement
 * starts a field-map or recipient record, ReadAttribute and ReadText fill that record or the Odso
 * itself, and EndElement appends the record to the Odso lists. CipherStream3 stores key material
 * through Bind and rebinds its inner reader with it on every read.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;

/// <summary>
/// Holds a value range read from the layout context and a scaled current value.
/// </summary>
internal sealed class RangeValueControl : LayoutBase5
{
	#region Fields

	/// <summary>
	/// Set only when LoadRange finds both bounds, and true only if start &lt;= end; it stays false
	/// until then.
	/// </summary>
	private bool isRangeValid;
	private long rangeStart;
	private long rangeEnd;
	/// <summary>
	/// Created empty here and passed by reference to every source from CreateValueSource; nothing
	/// in this class adds entries.
	/// </summary>
	private Dictionary<long, float> values;
	private float currentValue;

	#endregion

	#region Constructors

	internal RangeValueControl(Collection2 items, DocumentContext5 context, LayoutMetrics metrics) : base(items, context, metrics)
	{
		values = new Dictionary<long, float>();
	}

	#endregion
	
	#region Methods

	protected float GetCurrentValue()
	{ 
		return this.currentValue; 
	}
	
	
	protected void SetCurrentValue(float value)
	{ 
		this.currentValue = value; 
	}
	
	
	/// <summary>
	/// Returns this so calls can be chained. For example, start 5 and end 10 give a valid range,
	/// while start 10 and end 5 store both bounds but leave the range invalid. If either bound is
	/// missing, no field changes.
	/// </summary>
	internal RangeValueControl LoadRange()
	{
		IntegerObject start;
		var hasStart = base.GetContext().aaie<IntegerObject>(StringTable.cgza(1246956851), out start);
		IntegerObject end;
		var hasEnd = base.GetContext().aaie<IntegerObject>(StringTable.cgza(1246956835), out end);
		if ((hasStart && hasEnd))
		{
			this.rangeStart = (int) start.boyt();
			this.rangeEnd = (int) end.boyt();
			this.isRangeValid = (this.rangeStart <= this.rangeEnd);
		}
		return this;
	}


	/// <summary>
	/// When options are null, currentValue keeps its earlier value, which is 0 on a new instance.
	/// Returns this for chaining.
	/// </summary>
	internal RangeValueControl LoadCurrentValue()
	{
		if (base.GetOptions() != null)
			SetCurrentValue(base.ScaleHeight(GetOptions().GetLeftMargin()));
		
		return this;
	}


	/// <summary>
	/// The float is copied when the source is built, so a later SetCurrentValue does not reach
	/// sources that already exist; the dictionary is shared.
	/// </summary>
	internal IScaleMetric CreateValueSource()
	{
		return new bkw(values, GetCurrentValue());
	}
	#endregion
}

/// <summary>
/// Describes a user account with its payment state.
/// </summary>
internal sealed class UserAccount
{
	#region Fields

	private long id;
	/// <summary>
	/// The nullable ids stay null until assigned, and no setter in this class validates its value.
	/// </summary>
	private long? identityUserId;
	private Guid? identityUserFriendlyId;
	private bool isPaid;
	private long? customerId;

	private LicenseInfo paymentPlan;
	private fwx customer;
	
	#endregion

	#region Constructors
	public UserAccount()
	{
	}
	#endregion

	#region Properties
	public long Id
	{
		get 
		{ 
			return this.id; 
		}			
		set 
		{ 
			this.id = value; 
		}
	}


	public long? IdentityUserId
	{
		get 
		{ 
			return this.identityUserId; 
		}			
		set 
		{ 
			this.identityUserId = value; 
		}
	}


	public Guid? IdentityUserFriendlyId
	{
		get 
		{ 
			return this.identityUserFriendlyId; 
		}			
		set 
		{ 
			this.identityUserFriendlyId = value; 
		}
	}


	public bool IsPaid
	{
		get 
		{ 
			return this.isPaid; 
		}			
		set 
		{ 
			this.isPaid = value; 
		}
	}


	public long? CustomerId
	{
		get 
		{ 
			return this.customerId; 
		}			
		set 
		{ 
			this.customerId = value; 
		}
	}


	public LicenseInfo PaymentPlan
	{
		get 
		{ 
			return this.paymentPlan; 
		}			
		set 
		{ 
			this.paymentPlan = value; 
		}
	}


	public fwx Customer
	{
		get 
		{ 
			return this.customer; 
		}			
		set 
		{ 
			this.customer = value; 
		}
	}
	#endregion
}

/// <summary>
/// Reads the mail merge data source settings of a document.
/// </summary>
internal sealed class OdsoSettingsReader : FieldHandlerBase
{
	#region Fields

	/// <summary>
	/// Each record is created in BeginElement, filled by ReadAttribute and ReadText, and appended
	/// to the Odso lists in EndElement.
	/// </summary>
	private ZenbeMex.Settings.OdsoFieldMapData fieldMapData;
	private ZenbeMex.Settings.OdsoRecipientData recipientData;
	#endregion

	#region Constructors

	internal OdsoSettingsReader(RtfReaderState reader) : base(reader)
	{
		// Replaces any Odso already on the document settings, so this reader starts from empty
		// settings; GetOdso reads this same object back.
		bjod.GetDocument().fdfb().cwis.Odso = new ZenbeMex.Settings.Odso();
	}
	#endregion

	#region Methods

	internal override void BeginElement(ValueBuffer nested)
	{
		switch (GetCurrentKeyword())
		{
			case CompatMode.OdsoFieldMapData:
				this.fieldMapData = new ZenbeMex.Settings.OdsoFieldMapData();
				break;
			case CompatMode.OdsoRecipientData:
				this.recipientData = new ZenbeMex.Settings.OdsoRecipientData();
				break;
			default:
				base.BeginElement(nested);
				break;
		}
	}


	internal override void EndElement()
	{
		switch (GetCurrentKeyword())
		{
			case CompatMode.OdsoFieldMapData:
				// Appends the same object that BeginElement created for this element.
				GetOdso().FieldMapDatas.Add(this.fieldMapData);
				break;
			case CompatMode.OdsoRecipientData:
				GetOdso().RecipientDatas.Add(this.recipientData);
				break;
			default:
				base.EndElement();
				break;
		}
	}


	internal override void ReadAttribute(ValueBuffer record)
	{
		switch (GetCurrentKeyword())
		{
			case CompatMode.OdsoFieldMapData:
				ReadFieldMapAttribute(record);
				break;
			case CompatMode.OdsoRecipientData:
				ReadRecipientAttribute(record);
				break;
			case CompatMode.Odso:
				ReadOdsoAttribute(record);
				break;
			default:
				base.ReadAttribute(record);
				break;
		}
	}


	internal override void ReadText(ValueBuffer record)
	{
		switch (GetCurrentKeyword())
		{
			case CompatMode.OdsoUdl:
				// Text from OdsoUdl is used only while the string is still empty, but OdsoUdlData,
				// decoded as UTF-16, always overwrites. If Udl comes first, UdlData replaces it;
				// if UdlData comes first with non-empty text, Udl is ignored.
				if (GetOdso().UdlConnectString == String.Empty)
					GetOdso().UdlConnectString = record.GetText();
				break;
			case CompatMode.OdsoUdlData:
				GetOdso().UdlConnectString = Encoding.Unicode.GetString(record.GetTextBytes());
				break;
			case CompatMode.OdsoTable:
				GetOdso().TableName = record.GetText();
				break;
			case CompatMode.OdsoSource:
				GetOdso().DataSource = record.GetText();
				break;
			// ReadFieldMapText has no case for OdsoFieldMapData, so text on that keyword is
			// consumed and kept nowhere.
			case CompatMode.OdsoFieldMapData:
			case CompatMode.OdsoName:
			case CompatMode.OdsoMappedName:
				ReadFieldMapText(record);
				break;
			case CompatMode.OdsoUniqueTag:
				// The tag is kept as the UTF-16 bytes of the text.
				this.recipientData.UniqueTag = Encoding.Unicode.GetBytes(record.GetText());
				break;
			// Filter and sort text is consumed here so the base handler never receives it.
			case CompatMode.OdsoFilter:
			case CompatMode.OdsoSort:
				break;
			default:
				base.ReadText(record);
				break;
		}
	}


	/// <summary>
	/// Returning this keeps every Odso sub-keyword in this handler; any other keyword is passed to
	/// the base handler.
	/// </summary>
	internal override ChildHandler EnterElement(ChildContext closure)
	{
		CompatMode opcode = closure.ebmc();
		switch (opcode)
		{
			case CompatMode.OdsoUdl:
			case CompatMode.OdsoUdlData:
			case CompatMode.OdsoTable:
			case CompatMode.OdsoSource:
			case CompatMode.OdsoFilter:
			case CompatMode.OdsoSort:
			case CompatMode.OdsoFieldMapData:
			case CompatMode.OdsoName:
			case CompatMode.OdsoMappedName:
			case CompatMode.OdsoRecipientData:
			case CompatMode.OdsoUniqueTag:
				return this;
		}
		return base.EnterElement(closure);
	}


	private void ReadOdsoAttribute(ValueBuffer record)
	{
		// The attribute name is compared with table strings, and names that match none are
		// ignored; flags are read with HasNonZeroTail.
		string param = record.GetAsString();
		if (param == StringTable.cgza(1247294175))
			GetOdso().ColumnDelimiter = (char)record.ParseInt();
		else if (param == StringTable.cgza(1247294145))
			GetOdso().DataSourceType = (ZenbeMex.Settings.OdsoDataSourceType)record.ParseInt();
		else if (param == StringTable.cgza(1247294135))
			GetOdso().FirstRowContainsColumnNames = record.HasNonZeroTail();
	}


	private void ReadRecipientAttribute(ValueBuffer record)
	{
		string param = record.GetAsString();
		if (param == StringTable.cgza(1247294117))
			this.recipientData.Column = record.ParseInt();
		else if (param == StringTable.cgza(1247294089))
			this.recipientData.Active = record.HasNonZeroTail();
		else if (param == StringTable.cgza(1247294077))
			this.recipientData.Hash = record.ParseInt();
	}


	private void ReadFieldMapText(ValueBuffer record)
	{
		switch (GetCurrentKeyword())
		{
			case CompatMode.OdsoName:
				this.fieldMapData.Name = record.GetText();
				break;
			case CompatMode.OdsoMappedName:
				this.fieldMapData.MappedName = record.GetText();
				break;
		}
	}


	private void ReadFieldMapAttribute(ValueBuffer record)
	{
		string param = record.GetAsString();
		// A null name returns early, before any record field changes.
		if (param == null)
			return;

		// Any of these six names sets Type through ParseFieldMappingType. The three later names
		// call fipt overloads, chosen by argument type: int, bool or ColorValue3.
		if (param == StringTable.cgza(1247294051)
			|| param == StringTable.cgza(1247294039)
			|| param == StringTable.cgza(1247293961)
			|| param == StringTable.cgza(1247294015)
			|| param == StringTable.cgza(1247293984)
			|| param == StringTable.cgza(1247293943))
			this.fieldMapData.Type = DocumentFormatConverter.ParseFieldMappingType(record.GetAsString());
		else if (param == StringTable.cgza(1247293913))
			this.fieldMapData.fipt(record.ParseInt());
		else if (param == StringTable.cgza(1247293891))
			this.fieldMapData.fipt(record.HasNonZeroTail());
		else if (param == StringTable.cgza(1247293878))
			this.fieldMapData.fipt((ColorValue3)record.ParseInt());
	}


	/// <summary>
	/// The keyword is read fresh from the control word table on each call, so every handler method
	/// acts on whichever control word is current.
	/// </summary>
	private CompatMode GetCurrentKeyword()
	{
		return bjod.GetControlWordTable().emta().dtlw().ebmc();
	}


	private ZenbeMex.Settings.Odso GetOdso()
	{
		return bjod.GetDocument().fdfb().cwis.Odso;
	}

	#endregion
}

internal sealed class CipherStream3 : IBufferReader
{
	#region Fields

	private readonly IBufferReader inner;
	private ItemKey2 keyReference;
	private int keyIndex;
	private byte[] keyData;
	
	#endregion

	#region Constructors


	public CipherStream3(ByteWriter3 writer)
	{
		this.inner = new luy(writer);
	}
	#endregion

	#region Methods
	/// <summary>
	/// The cast through object throws InvalidCastException if parameters is not a KeyInfoReader.
	/// Bind must run before ReadBuffer, or the key fields stay null and 0.
	/// </summary>
	public void Bind(CipherParameters4 parameters)
	{
		KeyInfoReader data = (KeyInfoReader)(object)parameters;
		this.keyReference = data.bmtc();
		this.keyIndex = data.bmtd();
		this.keyData = data.bmte();
	}


	[SpecialName]
	public ByteWriter3 GetBufferRef()
	{
		return this.inner.GetBufferRef();
	}
	#endregion

	#region Methods
	public int ReadBuffer(byte[] data, int offset, int length)
	{
		// Arguments are checked before any key parameters are built or bound.
		ArgumentChecker.efmf(data, offset, length, StringTable.cgza(1247080644));

		// Each read builds a new tagged structure from keyReference and keyIndex (taken as uint),
		// turns it into bytes, and rebinds the inner reader with keyData and those bytes, so every
		// ReadBuffer call sets the inner reader up again.
		var encrypter = new ItemList2(new Binding(keyReference, DefaultOptions2.euhi), new ExplicitTag(true, 2, new BinaryValue(ByteWordConverter.bxnh((uint)keyIndex))));
		this.inner.Bind(new KeyParameters2(keyData, encrypter.TryToByteArray()));
		return this.inner.ReadBuffer(data, offset, length);
	}
	#endregion

}
