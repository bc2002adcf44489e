using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using System.Xml.Serialization;

namespace PictConvUp
{
	/// <summary>
	/// 設定
	/// </summary>
	public class Config
	{
		/// <summary>
		/// The value is written to the file as an attribute. The setter discards what is read back,
		/// so the getter always returns the same name.
		/// </summary>
		[XmlAttribute("Application")]
		public string ApplicationName
		{
			get
			{
				return "PictConvUp";
			}
			set
			{
				return;
			}
		}

		// ----- XML Safety Area ----

		[XmlAnyElement]
		public XmlElement[] UnknownElements;
		/// <summary>
		/// Elements and attributes that no property matches are kept here, so a save writes them
		/// back instead of dropping them.
		/// </summary>
		[XmlAnyAttribute]
		public XmlAttribute[] UnknownAttributes;
		// ----- XML Safety Area ----

		/// <summary>
		/// デフォルトのコンストラクタ
		/// </summary>
		public Config()
		{
			// These defaults stand for any property that a loaded file does not contain.
			this.ActionWhenConvertImage = KindOfDataToSetToClipboard.None;
			this.SizeOfFrameOfConvertedImage = new Size(1024, 768);
			this.AllowMagnifyingSizeOfImage = false;
			this.WayOfDecideImageSize = WayOfDecideImageSize.FillAllRangeOfFrame;
			this.ToConvertExtension = "";
			this.ManualySetPathOfSavingConvertedImage = "";
			this.LocationToSaveConvertedImage = PathList.MyPictures;
			this.PresetOfSizeOfConvertedImage = new List<Size>();
			// While this is false, MainControl.Load adds the default presets and then sets it to
			// true.
			this.InitializedPresetSize = false;
			this.ActionOfConvertWindowWhenConverted = ActionOfWorkedWindow.DontCloseOnlyWhenFailed;
			// The property is a byte, so it can hold 0 to 255.
			this.JpegConvertQuality = 75;
		}

		/// <summary>
		/// 変換時の画像を クリップボードに入れる際の動作。
		/// </summary>
		public KindOfDataToSetToClipboard ActionWhenConvertImage { get; set; }

		/// <summary>
		/// 本アプリケーション画面のサイズ
		/// </summary>
		public Size SizeOfMainWindow { get; set; }

		/// <summary>
		/// 画面の位置
		/// </summary>
		public Point LocationOfMainWindow { get; set; }

		/// <summary>
		/// The default is 1024x768.
		/// </summary>
		public Size SizeOfFrameOfConvertedImage { get; set; }


		/// <summary>
		/// サイズのプリセット
		/// </summary>
		public List<Size> PresetOfSizeOfConvertedImage { get; set; }

		/// <summary>
		/// 設定ファイルの中に、デフォルトのプリセットサイズを含んでいるかどうかを 管理するためのフラグ。
		/// True  : 設定ファイルの中に、デフォルトのプリセットサイズを含んでいる
		/// False : 設定ファイルの中に、デフォルトのプリセットサイズを含んでいない
		/// 用途には、起動時の初期化と、プリセットを人為的に消したか否かのチェックに用いる。
		/// </summary>
		public bool InitializedPresetSize { get; set; }

		/// <summary>
		/// 拡大を許可するかどうか
		/// </summary>
		public bool AllowMagnifyingSizeOfImage { get; set; }

		/// <summary>
		/// 画像を拡大するかどうかに基づいて、どのように画像サイズを計算をするか
		/// </summary>
		public WayOfDecideImageSize WayOfDecideImageSize { get; set; }


		/// <summary>
		/// 縦方向の位置　どこを基準に合わせるか。
		/// </summary>
		public VerticalPosition TrimAlignVertical { get; set; }


		/// <summary>
		/// 横方向の位置　どこを基準に合わせるか。
		/// </summary>
		public HorizontalPosition TrimAlignHorizonal { get; set; }


		/// <summary>
		/// アプリケーションが閉じるときに、作成された画像とディレクトリを削除するかどうか
		/// </summary>
		public bool DeleteConvertedImageWhenApplicationClosed { get; set; }

		/// <summary>
		/// 変換した画像へのパスをクリップボードに入れるかどうか
		/// </summary>
		public bool SetPathOfConvertedImageToClipBoard { get; set; }

		/// <summary>
		/// 変換する画像の拡張子
		/// </summary>
		public string ToConvertExtension { get; set; }

		/// <summary>
		/// 変換済みの画像を保存する場所
		/// </summary>
		public PathList LocationToSaveConvertedImage { get; set; }

		/// <summary>
		/// 変換済みの画像を保存する場所で、ユーザが選んだ場所
		/// </summary>
		public string ManualySetPathOfSavingConvertedImage { get; set; }

		/// <summary>
		/// 変換中ウィンドウの、完了・エラー発生した際の動作を規定する
		/// </summary>
		public ActionOfWorkedWindow ActionOfConvertWindowWhenConverted { get; set; }


		/// <summary>
		/// jpegの変換の場合の、jpeg品質
		/// </summary>
		public byte JpegConvertQuality { get; set; }

	}
}
