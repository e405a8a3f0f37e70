/*
 * Parses the value of a CSS 'transform' declaration from a token reader into a TransformValue2, or
 * returns null after adding a ParseError that names the offending token. ParseTransform accepts
 * either one of four keywords or a list of function blocks, which ParseFunctionList walks, handing
 * each to ParseFunction. ParseFunction sends rotate() and scale() to ParseRotate and ParseScale,
 * which run on a new reader over that function's own arguments. Every level shares one errors
 * collection, so a non-null result can come back while errors still holds entries for rejected
 * functions.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Viewer.HtmlCss.Css.Parsing;

static class TransformParser
{
	internal static TransformValue2 ParseTransform(CssTokenReader reader, ItemCollection3 errors)
	{
		reader.ConsumeWhitespace();
		// Whitespace is skipped first, so a value made only of whitespace gets the 'completely
		// empty' error when azub() is true.
		if (reader.azub()) { 
			errors.Add(new ParseError(reader.Range(), "Value of 'transform' CSS declaration is completely empty")); 
			return null;
		}
		ComponentValue first = reader.azuf();
		// The first component decides the branch: a preserved token must be a keyword, a simple
		// block is rejected, and a function block starts the function list.
		if (first.ReadContentType() == ComponentValueType.PreservedToken)
		{
			IShapeProvider token = first.GetPreservedToken();
			if (token.Shape() != CssTokenType.IdentToken) {
				errors.Add(new ParseError(token.Range(), string.Format("Value of 'transform' declaration starts with preserved token, which should be of IdentToken type, but actually is '{0}' with value '{1}'", token.Shape(), token.ToString()))); 
				return null;
			}
			string keyword = ((IdentifierToken2)token).GetName();
			
			TransformValue2 result;
			// Keywords match case-insensitively, so 'NONE' and 'None' both give
			// TransformValue2.agup; any other identifier, such as 'auto', is an error.
			if (string.Equals("none", keyword, StringComparison.OrdinalIgnoreCase))
			{
				result = TransformValue2.agup;
			}
			else if (string.Equals("inherit", keyword, StringComparison.OrdinalIgnoreCase))
			{
				result = TransformValue2.Inherit;
			}
			else if (string.Equals("initial", keyword, StringComparison.OrdinalIgnoreCase))
			{
				result = TransformValue2.agur;
			}
			else if (string.Equals("unset", keyword, StringComparison.OrdinalIgnoreCase))
			{
				result = TransformValue2.agus;
			}
			else
			{
				errors.Add(new ParseError(token.Range(), string.Format("Value of Ident token should be one of 'none', 'inherit', 'initial', 'unset', but actually is '{0}'", keyword))); 
				return null;
			}

			// After the keyword only whitespace may follow, and then azub() must be true or the
			// next token must be a single semicolon, after which azuj(1) is called; 'none foo' is
			// rejected.
			reader.ConsumeWhitespace();
			
			if (reader.azub())
			{
				return result;	
			}
			else if (reader.NextToken().ReadContentType() == ComponentValueType.PreservedToken && reader.NextToken().GetPreservedToken().Shape() == CssTokenType.SemicolonToken)
			{
				reader.azuj(1);
				return result;
			}

			errors.Add(new ParseError(reader.NextToken().Range(), string.Format("Value of 'transform' declaration starts from preserved token with valid keyword '{0}', but after it there is unexpected entity '{1}' with value '{2}', while it should be ended with semicolon of EOF", keyword, reader.NextToken().ReadContentType(), reader.NextToken().ToString()))); 
			return null;
		}
		else if  (first.ReadContentType() == ComponentValueType.SimpleBlock)
		{
			errors.Add(new ParseError(first.Range(), string.Format("Value of 'transform' CSS declaration should start from function block or preserved token, while actually it starts from simple block with value '{0}'", first.ToString()))); 
			return null;
		}
		else if  (first.ReadContentType() == ComponentValueType.FunctionBlock)
		{
			// No function is parsed here; ParseFunctionList reads the functions after azuj(1).
			reader.azuj(1);
			return ParseFunctionList(reader, errors);
		}
		else
		{
			// Any ReadContentType value besides the three above throws InvalidOperationException,
			// so it surfaces as an exception, not as a ParseError.
			throw new InvalidOperationException("Internal error - Unexpected value of ComponentValue.ContentType enum");
		}
	}
	
	private static TransformValue2 ParseFunctionList(CssTokenReader reader, ItemCollection3 errors)
	{
		// Holds each function that parses. The iteration counter tracks the functions seen so far
		// and appears in the error messages.
		List<IRotatableItem> functions = new List<IRotatableItem>();

		int iteration = 1;
		while (!reader.azub())
		{
			ComponentValue entity = reader.azuf();
			
			// A semicolon where a function is expected ends the list, as after the whitespace in
			// 'rotate(10deg) ;'.
			if (entity.ReadContentType() == ComponentValueType.PreservedToken && entity.GetPreservedToken().Shape() == CssTokenType.SemicolonToken) {
				break;
			}
			
			// Any other non-function entity fails the whole value, and the functions already
			// collected are dropped with the null result.
			if (entity.ReadContentType() != ComponentValueType.FunctionBlock) { 
				errors.Add(new ParseError(entity.Range(), string.Format("Value of 'transform' CSS declaration should contain only Function blocks, but entity '{0}' with value '{1}' has occured on iteration #{2}", entity.ReadContentType(), entity.ToString(), iteration))); 
				return null;
			}
		
			// The bool result is not checked: a rejected function leaves its errors behind and
			// parsing moves on. For example, 'rotate(10deg) foo(1)' yields a value holding only
			// the rotation.
			ParseFunction(entity.GetFunctionBlock(), functions, errors);
			
			if (reader.azub()) {
				break;
			}
			
			// Functions must be separated by a whitespace token. 'rotate(1deg)scale(2)' fails here
			// because the separator is a function block, and a comma or other token also fails; a
			// semicolon ends the list.
			ComponentValue separator = reader.azuf();
			if (separator.ReadContentType() == ComponentValueType.PreservedToken) {
				if (separator.GetPreservedToken().Shape() != CssTokenType.WhitespaceToken) 
				{
					if (separator.GetPreservedToken().Shape() == CssTokenType.SemicolonToken) {
						break;
					} else {
						errors.Add(new ParseError(separator.Range(), string.Format("Whitespace or semicolon token is expected after processing {0} function(s), while actually it is {1} token with value '{2}'", iteration, separator.GetPreservedToken().Shape(), separator.GetPreservedToken().ToString()))); 
						return null;
					}
				}
			} else {
				errors.Add(new ParseError(separator.Range(), string.Format("Whitespace or semicolon Preserved token is expected after processing {0} function(s), while actually is entity '{1}' with value '{2}'", iteration, separator.ReadContentType(), separator.ToString()))); 
				return null;
			}
			
			iteration++;
		}
		
		// If azuh() is a semicolon preserved token, azuj(1) is called, as ParseTransform does when
		// a keyword is followed by a semicolon.
		if (reader.azuh().ReadContentType() == ComponentValueType.PreservedToken && reader.azuh().GetPreservedToken().Shape() == CssTokenType.SemicolonToken) {
			reader.azuj(1);
		}
		
		// A list where every function was rejected, such as 'foo(1)', ends here with a second
		// error after the one ParseFunction added, and the result is null.
		if (functions.Count > 0)
		{
			return new TransformValue2(functions);
		}
		else
		{
			errors.Add(new ParseError(reader.azuh().Range(), string.Format("Value of 'transform' CSS declaration is processed, and there was no valid functions in the value of 'transform' declaration after processing the {0} entities", iteration))); 
			return null;
		}
	}
	
	private static bool ParseFunction(CallExpression function, List<IRotatableItem> output, ItemCollection3 errors)
	{
		// Null arguments throw instead of being recorded as parse errors.
		if (function == null) {
			throw new ArgumentNullException("function");
		}
		
		if (output == null) {
			throw new ArgumentNullException("output");
		}

		// The function name is compared case-insensitively, so 'ROTATE(...)' is handled like
		// 'rotate(...)'; names such as translate or skew get the 'not supported' error.
		string name = function.GetRoot().GetName();
		
		if (string.Equals("rotate", name, StringComparison.OrdinalIgnoreCase)) {
			Rotation2 value;
			// When CollectionExtensions.IsNullOrEmpty is true for the items, ParseRotate is not
			// called and false returns with no error added here; the scale branch below works the
			// same way.
			if (!CollectionExtensions.IsNullOrEmpty(function.GetItems()) && ParseRotate(new CssTokenReader(function.GetItems()), out value, errors)) {
				output.Add(value);	
				return true;
			} else {
				return false;
			}
		} else if (string.Equals("scale", name, StringComparison.OrdinalIgnoreCase)) {
			ScaleValue value;
			if (!CollectionExtensions.IsNullOrEmpty(function.GetItems()) && ParseScale(new CssTokenReader(function.GetItems()), out value, errors)) {
				output.Add(value);	
				return true;
			} else {
				return false;
			}
		} else {
			errors.Add(
                new ParseError(
                    function.Range(), 
                    $"Function '{name}' is not supported yet"
                )
            );
			return false;
		}
	}
	
	private static bool ParseRotate(CssTokenReader reader, out Rotation2 rotation, ItemCollection3 errors)
	{
		// The out value is set up front so it is assigned on every return path, including
		// failures.
		rotation = new Rotation2(CssAngle.Zero);
		
		reader.ConsumeWhitespace();
		
		if (reader.azub()) {
			errors.Add(new ParseError(reader.Range(), "Value of rotate() function is completely empty")); 
			return false;
		} 
		
		ComponentValue entity = reader.azuf();

		if (entity.ReadContentType() != ComponentValueType.PreservedToken) {
			errors.Add(new ParseError(entity.Range(), string.Format("Value of rotate() function should be a Preserved token, but actually is '{0}' with value '{1}'", entity.ReadContentType(), entity.ToString()))); 
			return false;
		}
		
		NamedToken dimension;
		NumericTokenNode number;
		CssAngle.Unit unit;
		CssAngle angle;
		// A plain number is accepted only when number.Value().aldf() is true; otherwise the error
		// states that a unitless angle must be zero.
		if (entity.GetPreservedToken().Shape() == CssTokenType.NumberToken)
		{
			number = (NumericTokenNode)entity.GetPreservedToken();
			
			if (number.Value().aldf())
			{
				rotation = new Rotation2(CssAngle.Zero);
			}
			else
			{
				errors.Add(new ParseError(number.Range(), string.Format("When angle value is unitless, it should be zero, but not '{0}'", number.ToString()))); 
				return false;	
			}
		}
		else if (entity.GetPreservedToken().Shape() == CssTokenType.DimensionToken)
		{
			dimension = (NamedToken)entity.GetPreservedToken();
			// CssAngle.bdzq turns the dimension's label into a CssAngle.Unit. A result equal to
			// default(CssAngle.Unit) is treated as unrecognized, so that enum member is never
			// accepted as a unit.
			unit = CssAngle.bdzq(dimension.GetLabel());
			
			if (unit == default(CssAngle.Unit)) {
				errors.Add(new ParseError(dimension.Range(), string.Format("Cannot recognize unit name '{0}' from Dimension token '{1}'", dimension.GetLabel(), dimension.ToString()))); 
				return false;
			}
			
			angle = CssAngle.bdzq(dimension.Value(), unit);
	
			rotation = new Rotation2(angle);
		}
		else
		{
			errors.Add(new ParseError(entity.GetPreservedToken().Range(), string.Format("Preserved token, that represents a value of rotate() function, should be Number token or Dimension token, but actually is '{0} with value '{1}''", entity.GetPreservedToken().Shape(), entity.GetPreservedToken().ToString()))); 
			return false;
		}
		
		// Only whitespace may follow the angle; 'rotate(10deg 5deg)' fails here.
		reader.ConsumeWhitespace();
		if (!reader.azub()) 
		{
			errors.Add(new ParseError(reader.Range(), string.Format("Value of rotate() function contains a valid angle '{0}' and there should be nothing more, but actually is '{1}'", rotation.GetValue().ToString(), reader.NextToken().ToString()))); 
			return false;
		}
					
		return true;
	}
	
	private static bool ParseScale(CssTokenReader reader, out ScaleValue scale, ItemCollection3 errors)
	{
		// As in ParseRotate, the out value starts at a default so failing paths still assign it.
		scale = ScaleValue.Default;
		
		reader.ConsumeWhitespace();
		
		if (reader.azub()) { 
			errors.Add(new ParseError(reader.Range(), "Value of scale() function is completely empty"));
			return false;
		}
		
		ComponentValue entity = reader.azuf();

		if (entity.ReadContentType() != ComponentValueType.PreservedToken) {
			errors.Add(new ParseError(entity.Range(), string.Format("Value of scale() function should be a Preserved token, but actually is '{0}' with value '{1}'", entity.ReadContentType(), entity.ToString())));
			return false;
		}
		
		NumericValue2 abscissa;
		// Only Number tokens are accepted for either factor, so values such as '50%' or '2px' are
		// rejected.
		if (entity.GetPreservedToken().Shape() == CssTokenType.NumberToken)
		{
			abscissa = ((NumericTokenNode)entity.GetPreservedToken()).Value();
		} else {
			errors.Add(new ParseError(entity.GetPreservedToken().Range(), string.Format("Preserved token, that represents a value of scale() function, should be Number token, but actually is '{0} with value '{1}''", entity.GetPreservedToken().Shape(), entity.GetPreservedToken().ToString())));
			return false;
		}
		
		reader.ConsumeWhitespace();
		// One number alone gives ScaleValue.Read(abscissa), so 'scale(2)' calls Read with 2.
		if (reader.azub()) { 
			scale = ScaleValue.Read(abscissa);
			return true; 
		}
		
		// A second factor needs a comma first: 'scale(2 3)' fails here because the token after the
		// whitespace is the number 3, not a comma.
		ComponentValue separator = reader.azuf();
		if (separator.ReadContentType() != ComponentValueType.PreservedToken) { 
			errors.Add(new ParseError(separator.Range(), string.Format("There should be comma, represented as Preserved token, after abscissa '{0}', but actually is entity '{1}' with value '{2}'", abscissa.ToString(), separator.ReadContentType().ToString(), separator.ToString())));
			return false;
		} else if (separator.GetPreservedToken().Shape() != CssTokenType.CommaToken) {
			errors.Add(new ParseError(separator.Range(), string.Format("There should be comma token after abscissa '{0}', but actually is token '{1}' with value '{2}'", abscissa.ToString(), separator.GetPreservedToken().Shape(), separator.GetPreservedToken().ToString())));
			return false;
		}
		
		reader.ConsumeWhitespace();
		// 'scale(2,)' fails here: once a comma is present, the ordinate is mandatory.
		if (reader.azub()) { 
			errors.Add(new ParseError(reader.Range(), string.Format("Value of scale() function contains valid abscissa '{0}' and is followed by a comma token, but then is truncated, while, if comma is present, there should be mandatory ordinate", abscissa.ToString())));
			return false;
		}		

		ComponentValue ordinateEntity = reader.azuf();
		if (ordinateEntity.ReadContentType() != ComponentValueType.PreservedToken) { 
			errors.Add(new ParseError(ordinateEntity.Range(), string.Format("Value of scale() function contains valid abscissa '{0}' with trailing comma, that should be followed by preserved token with valid ordinate, but actually is entity '{1}' with value '{2}'", abscissa.ToString(), ordinateEntity.ReadContentType().ToString(), ordinateEntity.ToString())));
			return false;
		} else if (ordinateEntity.GetPreservedToken().Shape() != CssTokenType.NumberToken) { 
			errors.Add(new ParseError(ordinateEntity.Range(), string.Format("Value of scale() function contains valid abscissa '{0}' with trailing comma, that should be followed by number token, but actually is token of type '{1}' and value '{2}'", abscissa.ToString(), ordinateEntity.GetPreservedToken().Shape(), ordinateEntity.GetPreservedToken().ToString())));
			return false;
		}
		
		NumericValue2 ordinate = ((NumericTokenNode)ordinateEntity.GetPreservedToken()).Value();

		reader.ConsumeWhitespace();
		// Anything after the ordinate fails, so 'scale(2, 3, 4)' is rejected, while 'scale(2, 3)'
		// reaches Read(2, 3).
		if (!reader.azub()) {
			errors.Add(new ParseError(reader.Range(), string.Format("Value of scale() function contains valid abscissa '{0}' and ordinate '{1}' and after this should be ended, but actually is followed by unexpected entity '{2}' of type '{3}'", abscissa.ToString(), ordinate.ToString(), reader.NextToken().ReadContentType(), reader.NextToken().ToString())));
			return false;
		}
			
		scale = ScaleValue.Read(abscissa, ordinate);
		return true;
	}
}
