namespace Aspose.OMR.Generation.Readers.TXT
{
	/// <summary>
	/// 行テキスト読み取りの基本クラス
	/// 行テキスト読み取りはすべてこのクラスを継承して作成される。
	/// </summary>
	internal abstract class BaseTxtReader
	{
		/// <summary>
		/// 行から要素名を抽出して、あってるかどうか確認する
		/// </summary>
		/// <param name="lowerElement"></param>
		/// <returns></returns>
		internal abstract bool IsReadable(string lowerElement);


		/// <summary>
		/// 行テキストからコンフィグ作成
		/// </summary>
		/// <param name="line"></param>
		/// <param name="markupLines"></param>
		/// <param name="currentElements"></param>
		/// <param name="index"></param>
		/// <param name="pluginConfig"></param>
		/// <returns></returns>
		internal abstract bool Read(string line, string[] markupLines, ref int currentElements, ref int index, out Aspose.OMR.Generation.Config.BaseConfig pluginConfig);
	}
}
