namespace PictConvUp
{

	/// <summary>
	/// 画像記録リソース・パス
	/// </summary>
	public enum PathList
	{
		/// <summary>
		/// Zero is the default value, so an unset setting means the save path is chosen manually.
		/// </summary>
		SelectManually = 0,		//手動で記録パスを指定する。
		MyPictures = 1,		//マイピクチャを記録パスにする。
	}

	/// <summary>
	/// 変換した画像の大きさを決める処理方法
	/// </summary>
	public enum WayOfDecideImageSize
	{
		/// <summary>
		/// 変換しない
		/// </summary>
		DontConvert = 0,
		/// <summary>
		/// 縦横比を無視して最大の大きさにする
		/// </summary>
		IgnoreAspectRatio,
		/// <summary>
		/// 配置可能最大の大きさに
		/// </summary>
		FillAllRangeOfFrame,
		/// <summary>
		/// 画像の全範囲が配置可能内に入る大きさにする
		/// </summary>
		PutAllRangeOfImageInFrame,
		/// <summary>
		/// 画像の横幅を指定された大きさにする
		/// </summary>
		MetricByWidth,
		/// <summary>
		/// 画像の縦幅を指定された大きさにする
		/// </summary>
		MetricByHeight,
		/// <summary>
		/// アスペクト比で画像を切り取るが(リサイズしない)
		/// </summary>
		TrimByAspectRatioNotResize,
		/// <summary>
		/// アスペクト比で画像を切り取ってリサイズする
		/// </summary>
		TrimByAspectRatioAndResize,
	}

	/// <summary>
	/// Window系のアクションを起こす時期
	/// </summary>
	public enum ActionOfWorkedWindow
	{
		/// <summary>
		/// 閉じる
		/// </summary>
		Close = 0,
		/// <summary>
		/// 閉じる(ただし失敗したときだけ閉じない)
		/// </summary>
		DontCloseOnlyWhenFailed,
		/// <summary>
		/// 閉じない
		/// </summary>
		DontClose,
	}

	/// <summary>
	/// 上下の位置指定
	/// </summary>
	public enum VerticalPosition
	{
		/// <summary>
		/// Center is zero in both position enums, so a default alignment trims from the middle.
		/// </summary>
		Center = 0,
		Top,
		Bottom,
	}

	/// <summary>
	/// 左右の位置指定
	/// </summary>
	public enum HorizontalPosition
	{
		Center = 0,
		Left,
		Right,
	}

	/// <summary>
	/// クリップボードにセットするデータの形式
	/// </summary>
	public enum KindOfDataToSetToClipboard
	{
		/// <summary>
		/// Zero is the default value, so an unset setting puts nothing on the clipboard.
		/// </summary>
		None = 0,			//指定しない
		SetFilePathString = 1,		//テキスト形式でファイルパスをセットする
		SetFileDropInfo = 2,		//ファイルドロップ形式でファイルパスをセットする
	}

}//namespace
