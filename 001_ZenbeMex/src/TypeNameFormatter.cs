/// <summary>
/// Maps document binding keys to names. GetTypeName recurses through wrapper bindings, appending
/// "()" or "@()" for each level. It ends with the name from ezy.bdih, or with the key's own czgd()
/// text. GetContentType maps a fixed set of known keys to MIME content types and uses the same
/// czgd() fallback.
/// </summary>
internal sealed class TypeNameFormatter
{
	private static string GetContentType(ItemKey2 key)
	{
		// The checks run in order and the first matching key decides; a key that matches none
		// returns czgd().
		if (StyleKeys.StyleKey037.bqoy(key))
		{
			return "application/vnd.openxmlformats-officedocument.spreadsheetml.chart+xml";
		}
		if (AliasTags.dfns.bqoy(key))
		{
			return "application/vnd.openxmlformats-officedocument.drawingml.chartshapes+xml";
		}
		if (ColorModes.zyn.bqoy(key))
		{
			return "application/vnd.openxmlformats-officedocument.drawingml.diagramData+xml";
		}
		if (ColorModes.zyk.bqoy(key))
		{
			return "application/vnd.ms-office.drawingml.diagramDataModel+xml";
		}
		if (ColorModes.zyl.bqoy(key))
		{
			return "application/vnd.openxmlformats-officedocument.drawingml.diagramLayout+xml";
		}
		if (ColorModes.zym.bqoy(key))
		{
			return "application/vnd.openxmlformats-officedocument.drawingml.diagramStyle+xml";
		}
		if (ColorModes.zyo.bqoy(key))
		{
			return "application/vnd.openxmlformats-officedocument.drawingml.diagramColors+xml";
		}
		if (ColorModes.zyp.bqoy(key))
		{
			return "application/vnd.openxmlformats-officedocument.drawingml.diagramDrawing+xml";
		}
		if (ObjectIdentifiers.SubBChildB.bqoy(key))
		{
			return "application/vnd.openxmlformats-officedocument.presentationml.slide+xml";
		}
		if (ObjectIdentifiers.SubBChildA.bqoy(key))
		{
			return "application/vnd.openxmlformats-officedocument.presentationml.presentation+xml";
		}
		if (ObjectIdentifiers.SubBChildC.bqoy(key))
		{
			return "application/vnd.openxmlformats-officedocument.presentationml.slideLayout+xml";
		}
		if (PropertyIdentifiers.SettingKey01.bqoy(key))
		{
			return "application/vnd.openxmlformats-officedocument.oleObject";
		}
		if (ObjectIdentifiers3.BaseLeafOne.bqoy(key))
		{
			return "application/vnd.openxmlformats-officedocument.vmlDrawing";
		}
		if (ObjectIdentifiers3.BaseLeafTwo.bqoy(key))
		{
			return "image/vnd.wmf";
		}
		return key.czgd();
	}

	internal static string GetTypeName(Binding binding)
	{
		ItemKey2 key = binding.eelh();
		DocumentHandleBase handle = binding.eeli();
		// Wrapper suffixes apply only when the binding has a non-default handle; otherwise the key
		// is named directly.
		if (!LookupHelpers.IsNullOrDefault(handle))
		{
			if (StyleKeys.StyleKey011.bqoy(key))
			{
				// Recurses on the binding reached through the handle, so two nested StyleKey011
				// wrappers around a key named X give "X()()".
				return GetTypeName(aob.aeee(handle).aeee().eelh()) + "()";
			}
			if (CoreTags.coij.bqoy(key))
			{
				return GetTypeName(Binding.eelf(handle).eelh()) + "@()";
			}
		}
		// When ezy.bdih returns null, czgd() supplies the text.
		return ezy.bdih(key) ?? key.czgd();
	}
}
