/*
 * Holds a warp description as a list of keyed blocks: style, rotation, a version value, a bounds
 * group with four edges, two perspective values, two orders and, when custom, a mesh of horizontal
 * and vertical points. It keeps typed fields that point at those same block objects, so the typed
 * getters and setters read and change the list entries in place. The typed fields get filled in
 * one of two ways. BuildWarpItems creates fresh blocks and returns the list for the caller to
 * store. SetChannels takes an existing list and has LoadProperties match each block to a field by
 * its key name. SetIsEnabled then adds or removes the custom mesh block to keep the list in step
 * with the flag.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using Newtonsoft.Json;

/// <summary>
/// Opt-in serialization means Newtonsoft.Json writes only the fields marked with JsonProperty.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal abstract class WarpDescriptorBase : ResourceBase, IRenderOptions
{
	/// <summary>
	/// The collection of warp properties.
	/// </summary>
	[JsonProperty]
	private KeyedStreamBlock[] warpItems;

	/// <summary>
	/// Non-null exactly while a custom envelope block built or tracked by this class exists;
	/// HasModified treats it as the flag that the list already contains that block.
	/// </summary>
	[JsonProperty]
	private ClassDefinition customItem;

	/// <summary>
	/// The current warp version.
	/// </summary>
	[JsonProperty]
	private int version;

	[JsonProperty]
	private int warpDescriptorVersion;

	[JsonProperty]
	private int warpVersion;

	[JsonProperty]
	private String warpClassName;

	[JsonProperty]
	private ClassIdentifier warpClassID;

	/// <summary>
	/// Maps key names to blocks and is filled by LoadProperties. Both the top-level list and the
	/// nested bounds pass write to it, so it holds top-level keys such as "warpStyle" together with
	/// the edge keys "top ", "left", "bott" and "rght".
	/// </summary>
	[JsonProperty]
	private Dictionary<String, KeyedStreamBlock> properties;

	[JsonProperty]
	private KeyedStreamBlock topItem;

	[JsonProperty]
	private KeyedStreamBlock leftItem;

	[JsonProperty]
	private KeyedStreamBlock bottomItem;

	[JsonProperty]
	private KeyedStreamBlock rightItem;

	/// <summary>
	/// Created as eight zeros by the JSON constructor and replaced wholesale by SetWeights; the
	/// class never checks its length.
	/// </summary>
	[JsonProperty]
	private double[] transformMatrix;

	/// <summary>
	/// The unique identifier.
	/// </summary>
	[JsonProperty]
	private Guid uniqueId;

	/// <summary>
	/// The page number of the document.
	/// </summary>
	[JsonProperty]
	private int pageNumber;

	/// <summary>
	/// The total pages in the document.
	/// </summary>
	[JsonProperty]
	private int totalPages;

	/// <summary>
	/// The type of anti-aliasing to be used for vector data.
	/// </summary>
	[JsonProperty]
	private int antiAliasPolicy;

	[JsonProperty]
	private ItemType placedLayerType;

	[JsonProperty]
	private bool isCustom;

	[JsonProperty]
	private MeasureUnit defaultUnitType;

	[JsonProperty]
	private EnumTypeRecord warpStyleItem;

	[JsonProperty]
	private EnumTypeRecord warpRotateItem;

	[JsonProperty]
	private NumericAttribute valueItem;

	[JsonProperty]
	private NumericAttribute perspectiveItem;

	[JsonProperty]
	private NumericAttribute perspectiveOtherItem;

	[JsonProperty]
	private IntegerBlock uOrderItem;

	[JsonProperty]
	private IntegerBlock vOrderItem;

	[JsonProperty]
	private UnitValuesRecord horizontalMeshPointsItem;

	[JsonProperty]
	private UnitValuesRecord verticalMeshPointsItem;

	internal abstract void InitializeDerived();

	internal WarpDescriptorBase(Guid uniqueId, bool isCustom)
		: this()
	{
		// The chained parameterless constructor has already set the version defaults and an empty
		// property map; only the identity, the custom flag and the page and anti-alias defaults
		// are added here.
		this.uniqueId = uniqueId;
		this.isCustom = isCustom;
		totalPages = 1;
		pageNumber = 1;
		antiAliasPolicy = 16;
	}

	[JsonConstructor]
	internal WarpDescriptorBase()
	{
		// Newtonsoft.Json also uses this constructor, so these defaults apply before stored field
		// values are written over them. The item list stays null until it is assigned, so
		// HasModified and the loaders need it set first.
		defaultUnitType = MeasureUnit.Pixels;
		warpDescriptorVersion = 16;
		version = 3;
		warpClassName = "";
		warpClassID = new ClassIdentifier("warp");
		this.transformMatrix = new double[8];

		InitializeProperties();
	}

	/// <summary>
	/// Gets the current version.
	/// </summary>
	/// <returns>The current version.</returns>
	public int GetFormatVersion()
	{
		return version;
	}

	/// <summary>
	/// Sets the current version.
	/// </summary>
	/// <param name="version">The current version.</param>
	internal void SetVersion(int version)
	{
		this.version = version;
	}

	/// <summary>
	/// Gets the unique identifier.
	/// </summary>
	/// <returns>The unique identifier.</returns>
	public virtual Guid GetDocumentId()
	{
		return uniqueId;
	}

	/// <summary>
	/// Sets the unique identifier.
	/// </summary>
	/// <param name="uniqueId">The unique identifier.</param>
	public virtual void SetDocumentId(Guid uniqueId)
	{
		this.uniqueId = uniqueId;
	}

	public bool GetIsEnabled()
	{
		return isCustom;
	}

	public void SetIsEnabled(bool value)
	{
		this.isCustom = value;
		// Keeps the item list in step with the new flag. It needs warpStyleItem and the item list
		// to be set already, because HasModified reads both.
		HasModified();
	}

	/// <summary>
	/// Gets the page number of document.
	/// </summary>
	/// <returns>The page number.</returns>
	public virtual int GetPageIndex()
	{
		return pageNumber;
	}

	/// <summary>
	/// Sets the page number of document.
	/// </summary>
	/// <param name="pageNumber">The page number.</param>
	public virtual void SetPageIndex(int pageNumber)
	{
		this.pageNumber = pageNumber;
	}

	/// <summary>
	/// Gets the total pages in the document.
	/// </summary>
	/// <returns>The total pages.</returns>
	public virtual int GetPageCount()
	{
		return totalPages;
	}

	/// <summary>
	/// Sets the total pages in the document.
	/// </summary>
	/// <param name="totalPages">The total pages.</param>
	public virtual void SetPageCount(int totalPages)
	{
		this.totalPages = totalPages;
	}

	/// <summary>
	/// Gets the type of anti-aliasing to be used for vector data.
	/// </summary>
	/// <returns>The type of anti-aliasing.</returns>
	public virtual int GetRowCount()
	{
		return antiAliasPolicy;
	}

	/// <summary>
	/// Sets the type of anti-aliasing to be used for vector data.
	/// </summary>
	/// <param name="antiAliasPolicy">The type of anti-aliasing.</param>
	public virtual void SetRowCount(int antiAliasPolicy)
	{
		this.antiAliasPolicy = antiAliasPolicy;
	}

	public virtual ItemType GetLayout()
	{
		return placedLayerType;
	}

	public virtual void SetLayout(ItemType type)
	{
		this.placedLayerType = type;
	}

	#region properties

	public double GetScaleX()
	{
		// The left edge is read here even though the method is named for scale; the field name
		// passed in is used only in the unit-mismatch message.
		return GetValue(leftItem, "left");
	}

	public void SetScaleX(double value)
	{
		SetValue(leftItem, value);
	}

	public double GetScaleY()
	{
		return GetValue(topItem, "top");
	}

	public void SetScaleY(double value)
	{
		SetValue(topItem, value);
	}

	public double GetOffsetX()
	{
		return GetValue(rightItem, "right");
	}

	public void SetOffsetX(double value)
	{
		SetValue(rightItem, value);
	}

	public double GetOffsetY()
	{
		return GetValue(bottomItem, "bottom");
	}

	public void SetOffsetY(double value)
	{
		SetValue(bottomItem, value);
	}

	public Rectangle GetBounds()
	{
		// Each edge is rounded with Math.Round's default to-even rule before the cast, so 2.5
		// becomes 2 and 3.5 becomes 4. The arguments go in left, top, right, bottom order.
		return Rectangle.FromLeftTopRightBottom(
			(int)System.Math.Round(GetScaleX()),
			(int)System.Math.Round(GetScaleY()),
			(int)System.Math.Round(GetOffsetX()),
			(int)System.Math.Round(GetOffsetY()));
	}

	public void SetBounds(Rectangle value)
	{
		// Each edge setter also resets that edge's unit to defaultUnitType, so a rectangle stored
		// here always reads back without a unit mismatch.
		SetScaleX(value.Left);
		SetScaleY(value.Top);
		SetOffsetX(value.Right);
		SetOffsetY(value.Bottom);
	}

	/// <summary>
	/// Gets the transform matrix.
	/// </summary>
	/// <returns>The transform matrix.</returns>
	public virtual double[] GetWeights()
	{
		return transformMatrix;
	}

	/// <summary>
	/// Sets the transform matrix.
	/// </summary>
	/// <param name="transformMatrix">The transform matrix.</param>
	public virtual void SetWeights(double[] transformMatrix)
	{
		this.transformMatrix = transformMatrix;
	}

	/// <summary>
	/// Gets the horizontal mesh points.
	/// </summary>
	/// <returns>The horizontal mesh points.</returns>
	public double[] GetOffsets()
	{
		// The mesh records exist only after BuildCustomItem or ParseCustomItem has run, which
		// happens only on the custom path. The flag is checked first so the non-custom case throws
		// a format exception instead.
		if (GetIsEnabled())
			return horizontalMeshPointsItem.GetValues();

		throw new PsdImageException(StringDecoder.DecodeString(312887734));
	}

	/// <summary>
	/// Sets the horizontal mesh points.
	/// </summary>
	/// <param name="value">The horizontal mesh points.</param>
	public void SetOffsets(double[] value)
	{
		// The null check comes before the custom check, so a null argument on a non-custom warp
		// reports the null. The values go to the existing record, which stays part of the item
		// list.
		if (value == null)
			throw new System.ArgumentNullException("value", StringDecoder.DecodeString(312887580));

		if (!GetIsEnabled())
			throw new PsdImageException(StringDecoder.DecodeString(312887498));

		horizontalMeshPointsItem.SetValues(value);
	}

	/// <summary>
	/// Gets the vertical mesh points.
	/// </summary>
	/// <returns>The vertical mesh points.</returns>
	public double[] GetScales()
	{
		if (GetIsEnabled())
			return verticalMeshPointsItem.GetValues();

		throw new PsdImageException(StringDecoder.DecodeString(312887453));
	}

	/// <summary>
	/// Sets the vertical mesh points.
	/// </summary>
	/// <param name="value">The vertical mesh points.</param>
	public void SetScales(double[] value)
	{
		if (value == null)
			throw new System.ArgumentNullException("value", StringDecoder.DecodeString(312887397));

		if (!GetIsEnabled())
			throw new PsdImageException(StringDecoder.DecodeString(312887313));

		verticalMeshPointsItem.SetValues(value);
	}

	public MeasureUnit GetFilter()
	{
		// Unlike the point accessors, this one does not check the custom flag and reads the
		// horizontal mesh record directly.
		return horizontalMeshPointsItem.GetUnitType();
	}

	public void SetFilter(MeasureUnit value)
	{
		horizontalMeshPointsItem.SetUnitType(value);
	}

	public MeasureUnit GetResampler()
	{
		return verticalMeshPointsItem.GetUnitType();
	}

	public void SetResampler(MeasureUnit value)
	{
		verticalMeshPointsItem.SetUnitType(value);
	}

	public override int GetFirstCode()
	{
		return 0x3842494D; // '8BIM'
	}

	public double GetGamma()
	{
		// The version value block is keyed "Vrsn" and starts at 0.0 when built fresh.
		return valueItem.GetValue();
	}

	public void SetGamma(double value)
	{
		valueItem.SetValue(value);
	}

	public double GetTolerance()
	{
		return perspectiveItem.GetValue();
	}

	public void SetTolerance(double value)
	{
		perspectiveItem.SetValue(value);
	}

	public double GetThreshold()
	{
		return perspectiveOtherItem.GetValue();
	}

	public void SetThreshold(double value)
	{
		perspectiveOtherItem.SetValue(value);
	}

	public int GetQuality()
	{
		// The integer order block is keyed "uOrder"; BuildWarpItems sets it to 4.
		return uOrderItem.GetValue();
	}

	public void SetQuality(int value)
	{
		uOrderItem.SetValue(value);
	}

	public int GetDepth()
	{
		return vOrderItem.GetValue();
	}

	public void SetDepth(int value)
	{
		vOrderItem.SetValue(value);
	}

	public virtual KeyedStreamBlock[] GetChannels()
	{
		return this.warpItems;
	}

	public virtual void SetChannels(KeyedStreamBlock[] value)
	{
		// The property map is cleared before the new list is parsed, so no entry from the previous
		// list survives. The loaders then point every typed field at a block in the new list.
		this.warpItems = value;

		InitializeProperties();
		RegisterPropertyLoaders();
	}

	#endregion

	#region internal properties

	internal bool IsWarpRotationSet()
	{
		// Reads true only when the rotation enum names "Mesh"; SetWarpRotation writes either
		// "Mesh" or "MshV".
		return warpRotateItem.GetEnumName().GetClassName() == "Mesh";
	}

	internal void SetWarpRotation(bool value)
	{
		warpRotateItem.SetEnumName(value ? new ClassIdentifier("Mesh") : new ClassIdentifier("MshV"));
	}

	internal string GetWarpClassName()
	{
		return warpClassName;
	}

	internal void SetWarpClassName(string value)
	{
		warpClassName = value;
	}

	internal ClassIdentifier GetWarpClassId()
	{
		return warpClassID;
	}

	internal void SetWarpClassId(ClassIdentifier value)
	{
		// Null is rejected here, while GetWarpClassId's caller always gets the identifier built in
		// the constructor or a non-null one set here.
		if (value == null)
			throw new System.ArgumentNullException("value");
		warpClassID = value;
	}

	internal int GetWarpVersion()
	{
		return warpVersion;
	}

	internal void SetWarpVersion(int value)
	{
		warpVersion = value;
	}

	internal int GetWarpDescriptorVersion()
	{
		return warpDescriptorVersion;
	}

	internal void SetWarpDescriptorVersion(int value)
	{
		warpDescriptorVersion = value;
	}

	internal MeasureUnit GetDefaultUnitType()
	{
		return defaultUnitType;
	}

	internal void SetDefaultUnitType(MeasureUnit value)
	{
		defaultUnitType = value;
	}

	#endregion

	internal virtual KeyedStreamBlock[] GetWarpItemList()
	{
		return warpItems;
	}

	internal virtual void SetWarpItemList(KeyedStreamBlock[] value)
	{
		warpItems = value;
	}

	internal bool IsTopUnitItem()
	{
		// True for both freshly built edges and loaded ones whose top block is a unit value;
		// ParseTopItem uses the same test to choose the default unit.
		return topItem is UnitValue2;
	}

	internal KeyedStreamBlock this[string key]
	{
		get
		{
			// A missing key returns null rather than throwing, unlike a direct lookup on the
			// dictionary.
			if (!properties.ContainsKey(key))
				return null;

			return properties[key];
		}
	}

	internal static void ThrowIfNotEqual(object a, object b, string message)
	{
		// The static object.Equals treats two nulls as equal and compares boxed values by value,
		// so 4 and 4 as boxed ints pass.
		if (!Equals(a, b))
			throw new PsdImageException(message);
	}

	internal void InitializeProperties()
	{
		properties = new Dictionary<String, KeyedStreamBlock>();
	}

	internal KeyedStreamBlock[] BuildWarpItems()
	{
		// Capacity nine covers the eight fixed blocks plus the optional custom block.
		List<KeyedStreamBlock> items = new List<KeyedStreamBlock>(9);

		// topItem
		UnitValue2 top = new UnitValue2(new ClassIdentifier("top "));
		top.SetValue(0.0);
		top.SetUnitType(defaultUnitType);
		// The four edges start at 0.0 in the current default unit. They are not added to the list
		// on their own; they go into the nested bounds block below in top, left, bottom, right
		// order.
		topItem = top;

		// leftItem
		UnitValue2 left = new UnitValue2(new ClassIdentifier("left"));
		left.SetValue(0.0);
		left.SetUnitType(defaultUnitType);
		leftItem = left;

		// bottomItem
		UnitValue2 bottom = new UnitValue2(new ClassIdentifier("bott"));
		bottom.SetValue(0.0);
		bottom.SetUnitType(defaultUnitType);
		bottomItem = bottom;

		// rightItem
		UnitValue2 right = new UnitValue2(new ClassIdentifier("rght"));
		right.SetValue(0.0);
		right.SetUnitType(defaultUnitType);
		rightItem = right;

		// warpStyleItem
		warpStyleItem = new EnumTypeRecord(new ClassIdentifier("warpStyle"), new ClassIdentifier("warpStyle"), new ClassIdentifier(GetIsEnabled() ? StringDecoder.DecodeString(312888216) : StringDecoder.DecodeString(312888201)));

		items.Add(warpStyleItem);

		// warpRotationItem
		warpRotateItem = new EnumTypeRecord(new ClassIdentifier("warpRotate"), new ClassIdentifier("OrnC"), new ClassIdentifier("Mesh"));

		items.Add(warpRotateItem);

		// valueItem
		valueItem = new NumericAttribute(new ClassIdentifier("Vrsn"));
		valueItem.SetValue(0.0);

		items.Add(valueItem);

		// warpBoundsItems
		items.Add(new ClassDefinition(new ClassIdentifier("bounds"), new ClassIdentifier("bounds"), "", new KeyedStreamBlock[] { topItem, leftItem, bottomItem, rightItem }));

		// perspectiveItem
		perspectiveItem = new NumericAttribute(new ClassIdentifier("Prsp"));
		perspectiveItem.SetValue(0.0);

		items.Add(perspectiveItem);

		// perspectiveOtherItem
		perspectiveOtherItem = new NumericAttribute(new ClassIdentifier("bendV"));
		perspectiveOtherItem.SetValue(0.0);

		items.Add(perspectiveOtherItem);

		// uOrderItem
		uOrderItem = new IntegerBlock(new ClassIdentifier("uOrder"));
		// Both orders default to 4. The custom block is added last when the flag is set, so a list
		// built here has 8 blocks, or 9 when custom.
		uOrderItem.SetValue(4);

		items.Add(uOrderItem);

		// vOrderItem
		vOrderItem = new IntegerBlock(new ClassIdentifier("vOrder"));
		vOrderItem.SetValue(4);

		items.Add(vOrderItem);

		if (isCustom)
		{
			items.Add(BuildCustomItem());
		}

		return items.ToArray();
	}

	internal void LoadProperties(string type, KeyedStreamBlock[] items, Dictionary<string, Action<KeyedStreamBlock>> actionPropertySet)
	{
		LoadProperties(type, items, actionPropertySet, null);
	}

	internal void LoadProperties(string type, KeyedStreamBlock[] items, Dictionary<string, Action<KeyedStreamBlock>> actionPropertySet, string[] optionalMesh)
	{
		// Starts as every expected key; each key found is crossed off, and whatever is left at the
		// end is reported as missing.
		List<string> keys = new List<string>(actionPropertySet.Keys);

		foreach (var item in items)
		{
			String key = item.GetKeyName().GetClassName();

			// Every block is recorded by key even when no handler exists. If a key appears twice,
			// the later block replaces the earlier one and its handler runs again.
			properties[key] = item;

			keys.Remove(key);

			try
			{
				// Blocks are handled in list order. A key with no handler makes the dictionary
				// indexer throw KeyNotFoundException, which is skipped. A block of the wrong type
				// makes the handler's cast throw InvalidCastException, which is rethrown as a
				// format error naming the key and group.
				actionPropertySet[key](item);
			}
			catch (KeyNotFoundException)
			{
				// Skip for unknown keys
			}
			catch (InvalidCastException ex)
			{
				throw new PsdImageException(String.Format(StringDecoder.DecodeString(312888080), key, type), ex);
			}
		}

		// Optional keys are crossed off whether or not they were present, so they can never appear
		// among the missing.
		if (optionalMesh != null)
		{
			foreach (var item in optionalMesh)
			{
				keys.Remove(item);
			}
		}

		// For example, a bounds group holding only "top ", "left" and "bott" leaves ["rght"] and
		// throws. Trailing NUL characters are trimmed from the group name in the message.
		if (keys.Count > 0)
			throw new PsdImageException(String.Format(StringDecoder.DecodeString(312887936), type.TrimEnd('\0'), String.Join(", ", keys.ToArray())));
	}

	internal void RegisterPropertyLoaders()
	{
		// Every key but "customEnvelopeWarp" is required. The custom handler reads warpStyleItem,
		// so it gets the style from this list only if "warpStyle" comes before it in the list
		// order.
		this.LoadProperties("warp", this.GetWarpItemList(), new Dictionary<string, Action<KeyedStreamBlock>>(){
					{ "bounds", SetDefaultUnitTypeByTopItem },
					{ "warpStyle", item=> warpStyleItem = (EnumTypeRecord)item  },
					{ "warpRotate", item=> warpRotateItem = (EnumTypeRecord)item},
					{ "Vrsn", item => valueItem=(NumericAttribute)item },
					{ "Prsp", item=> perspectiveItem = (NumericAttribute)item},
					{ "bendV", item=> perspectiveOtherItem = (NumericAttribute)item},
					{ "uOrder", item=>uOrderItem=(IntegerBlock)item},
					{ "vOrder",item=>vOrderItem=(IntegerBlock)item},
					{ "customEnvelopeWarp", item=>ParseCustomItem((ClassDefinition)item) }
				}, new string[] { "customEnvelopeWarp" });
	}

	private double GetValue(KeyedStreamBlock item, string fieldName)
	{
		// Plain numeric blocks return their value unchanged. Any other block is cast to a unit
		// value, which throws if it is neither kind.
		NumericAttribute value = item as NumericAttribute;

		if (value != null)
			return value.GetValue();

		UnitValue2 unitFloat = (UnitValue2)item;

		// A unit value must be in defaultUnitType. For example, with a Pixels default, a left edge
		// stored in any other unit throws NotSupportedException and is not converted.
		if (unitFloat.GetUnitType() == defaultUnitType)
			return unitFloat.GetValue();
		else
			throw new NotSupportedException(String.Format(StringDecoder.DecodeString(312887890), fieldName, unitFloat.GetUnitType(), defaultUnitType));
	}

	private void SetValue(KeyedStreamBlock item, double value)
	{
		NumericAttribute valueItem = item as NumericAttribute;

		if (valueItem != null)
		{
			valueItem.SetValue(value);
			return;
		}

		// The unit is written over with the default, so a value set here always passes GetValue's
		// unit check.
		UnitValue2 unitFloat = (UnitValue2)item;

		unitFloat.SetValue(value);
		unitFloat.SetUnitType(defaultUnitType);
	}

	private ClassDefinition BuildCustomItem()
	{
		// Each mesh record starts as 16 zeros in the current default unit. Both records are kept
		// in fields so the point accessors change the same objects that sit inside the returned
		// block.
		horizontalMeshPointsItem = new UnitValuesRecord(new ClassIdentifier("Mesh"), defaultUnitType, new double[16]);
		verticalMeshPointsItem = new UnitValuesRecord(new ClassIdentifier("MshV"), defaultUnitType, new double[16]);

		ClassStructure structure = new ClassStructure(StringDecoder.DecodeString(312887864), StringDecoder.DecodeString(312888777), new KeyedStreamBlock[] { horizontalMeshPointsItem, verticalMeshPointsItem });

		customItem = new ClassDefinition(new ClassIdentifier("customEnvelopeWarp"), new ClassIdentifier("customEnvelopeWarp"), "", new KeyedStreamBlock[] { structure });

		return customItem;
	}

	private void HasModified()
	{
		bool hasCustomData = customItem != null;

		// When the custom block is being added, the new array is one longer. Existing blocks are
		// copied in order and the custom block fills the last slot: with 8 blocks, i from 0 to 7
		// copies array[0..7] and i = 8 (>= oldLength) takes customItem.
		int oldLength = GetWarpItemList().Length;
		int length = oldLength;

		bool shouldAdjustLength = false;

		// The style enum is switched together with the block, so reloading the list sees a
		// matching style and custom block.
		if (isCustom && !hasCustomData)
		{
			warpStyleItem.SetEnumName(new ClassIdentifier(StringDecoder.DecodeString(312888216)));
			properties.Add("customEnvelopeWarp", BuildCustomItem());
			length++;
		}
		else if (!isCustom && hasCustomData)
		{
			warpStyleItem.SetEnumName(new ClassIdentifier(StringDecoder.DecodeString(312888201)));
			properties.Remove("customEnvelopeWarp");
			customItem = null;
			length--;
			shouldAdjustLength = true;
		}
		else
		{
			// The flag already matches the list, so nothing is changed.
			return;
		}

		KeyedStreamBlock[] newArray = new KeyedStreamBlock[length];

		KeyedStreamBlock[] array = GetWarpItemList();
		int j = 0;
		for (int i = 0; i < length; i++)
		{
			if (shouldAdjustLength && array[j].GetKeyName().GetClassName() == "customEnvelopeWarp")
			{
				continue;
			}
			else
			{
				newArray[i] = i >= oldLength ? customItem : array[j++];
			}
		}

		SetWarpItemList(newArray);
	}

	private void ParseCustomItem(ClassDefinition item)
	{
		// The custom flag is taken from the style enum rather than from the block's presence. The
		// mesh fields are taken only when the style names custom; otherwise they keep their
		// previous values.
		isCustom = warpStyleItem.GetEnumName().GetClassName() == StringDecoder.DecodeString(312888216);

		if (isCustom)
		{
			// Only the first nested structure is searched, and any entry keyed other than "Mesh"
			// or "MshV" is ignored.
			foreach (var propItem in ((ClassStructure)item.GetStructures()[0]).GetStructures())
			{
				if (propItem.GetKeyName().GetClassName() == "Mesh")
					horizontalMeshPointsItem = (UnitValuesRecord)propItem;
				else if (propItem.GetKeyName().GetClassName() == "MshV")
					verticalMeshPointsItem = (UnitValuesRecord)propItem;
			}
		}
	}

	private void SetDefaultUnitTypeByTopItem(KeyedStreamBlock item)
	{
		ParseTopItem((ClassDefinition)item);
	}

	private void SetUpUnitType()
	{
		// Only right, bottom and left are checked here; top set the default just before, so it
		// always matches. Numeric edge blocks are not unit values and pass unchecked.
		UnitValue2 right = rightItem as UnitValue2;

		if (right != null)
		{
			if (right.GetUnitType() != defaultUnitType)
			{
				throw new NotSupportedException(String.Format(StringDecoder.DecodeString(312887890), "right", right.GetUnitType(), defaultUnitType));
			}
		}

		UnitValue2 bottom = bottomItem as UnitValue2;
		if (bottom != null)
		{
			if (bottom.GetUnitType() != defaultUnitType)
			{
				throw new NotSupportedException(String.Format(StringDecoder.DecodeString(312887890), "bottom", bottom.GetUnitType(), defaultUnitType));
			}
		}

		UnitValue2 left = leftItem as UnitValue2;
		if (left != null)
		{
			if (left.GetUnitType() != defaultUnitType)
			{
				throw new NotSupportedException(String.Format(StringDecoder.DecodeString(312887890), "left", left.GetUnitType(), defaultUnitType));
			}
		}
	}

	private void ParseTopItem(ClassDefinition item)
	{
		KeyedStreamBlock[] items = item.GetStructures();

		Dictionary<string, Action<KeyedStreamBlock>> actionSet = new Dictionary<string, Action<KeyedStreamBlock>>();
		actionSet.Add("top ", o => topItem = o);
		actionSet.Add("left", o => leftItem = o);
		actionSet.Add("bott", o => bottomItem = o);
		actionSet.Add("rght", o => rightItem = o);

		// All four edge keys are required, and a wrong key type is reported against the "bounds"
		// group.
		LoadProperties("bounds", items, actionSet);

		UnitValue2 unit = topItem as UnitValue2;

		// The top edge's unit becomes the default that GetValue and SetValue then enforce for
		// every edge; a non-unit top falls back to Pixels.
		defaultUnitType = unit != null ? unit.GetUnitType() : MeasureUnit.Pixels;

		SetUpUnitType();
	}
}
