/*
 * Page source whose GetPage hands out a new BlockParameterObject on every call.
 */
using Aspose.Css;
using Aspose.Css.Model.Type;

[Label]
internal sealed class DefaultFactory6 : IPageSource {
	public DefaultFactory6() {
	}

	public CadEntity8 GetPage() {
		return new BlockParameterObject();
	}
}
