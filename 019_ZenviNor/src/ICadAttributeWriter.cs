/*
 * Sets typed attribute values on a CAD entity, each keyed by a CadEntityAttribute, plus binary
 * data and sub-entity markers. Overloads choose the value type: bool, short, int, long, double,
 * string or CadParameter. The double and CadParameter forms also take a simpleValueOnly flag. One
 * form takes a raw integer code with a string in place of a named attribute.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadParameters;

internal interface ICadAttributeWriter {

	void SetAttribute(CadEntityAttribute attribute, bool value);

	void SetAttribute(CadEntityAttribute attribute, double value, bool simpleValueOnly);

	void SetAttribute(CadEntityAttribute attribute, short value);

	void SetAttribute(CadEntityAttribute attribute, string value);

	void SetAttribute(CadEntityAttribute attribute, int value);

	void SetAttribute(CadEntityAttribute attribute, long value);

	void SetAttribute(CadEntityAttribute attribute, CadParameter value, bool simpleValueOnly);

	void SetAttribute(int code, string value);

	void SetBinaryAttribute(CadEntityAttribute attribute, byte[] value);

	void SetSubEntityMarker(CadEntityAttribute subEntityMarker, string value);
}
