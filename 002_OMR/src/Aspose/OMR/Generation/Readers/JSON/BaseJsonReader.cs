namespace Aspose.OMR.Generation.Readers.JSON
{
	/// <summary>
	/// JSON読み取りの基本クラス
	/// JSON読み取りはすべてこのクラスを継承して作成される。
	/// </summary>
	internal abstract class BaseJsonReader
	{
		/// <summary>
		/// 型名とリーダの対応を取る
		/// </summary>
		/// <param name="elementType"></param>
		/// <returns></returns>
		internal abstract bool IsReadable(string elementType);


		/// <summary>
		/// ファイルから読み込んだオブジェクトをConfigに対応付していく
		/// </summary>
		/// <param name="jObject"></param>
		/// <param name="config"></param>
		/// <returns></returns>
		internal abstract bool Read(Newtonsoft.Json.Linq.JObject jObject, out Config.BaseConfig config);
	}
}
