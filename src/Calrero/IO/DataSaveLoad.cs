using System;
using System.Xml.Serialization;
using System.IO;
using System.Xml;

namespace Calrero.IO{
	/// <summary>
	/// Saves and loads a ToSaveType as XML. The new() constraint is needed by XmlSerializer to
	/// create the instance on load.
	/// </summary>
	public class DataSaveLoad<ToSaveType> where ToSaveType : new(){
		/// <summary>
		/// 【コンストラクタ】
		/// </summary>
		/// <param name="savePath">設定ファイルのパス</param>
		public DataSaveLoad(string savePath){
			SavePath = savePath;
			// A null TemporarySavePath makes Save write straight to SavePath, without an atomic
			// replace.
			TemporarySavePath = null;
		}

		/// <summary>
		/// 【コンストラクタ】
		/// </summary>
		/// <param name="savePath">設定ファイルのパス</param>
		/// <param name="temporarySavePath">一時ファイルのパス</param>
		public DataSaveLoad(string savePath, string temporarySavePath) : this(savePath){
			TemporarySavePath = temporarySavePath;
		}

		/// <summary>
		/// 【プロパティ】
		/// 設定ファイルのパス
		/// </summary>
		public string SavePath{
			set; get;
		}

		/// <summary>
		/// 【プロパティ】
		/// 一時ファイルのパス
		/// </summary>
		public string TemporarySavePath{
			set; get;
		}

		/// <summary>
		/// 【データ保存メソッド】
		/// XMLシリアライズを用いて設定を保存
		///
		/// <paramref name="saveInstance"/>で指定されたインスタンスを保存する
		/// </summary>
		/// <param name="saveInstance">インスタンス</param>
		public void Save(ToSaveType saveInstance){
			// With a temporary path the data is written to it first and then moved over the
			// settings file, so a failed write leaves the old file unchanged.
			if( TemporarySavePath == null ){
				//すべて
				Save(saveInstance, SavePath);
			}else{
				//一時ファイルがある場合・・・上に同じ
				Save(saveInstance, SavePath, TemporarySavePath);
			}
		}

		/// <summary>
		/// 【データ保存メソッド】
		/// XMLシリアライズを用いて設定を保存
		///
		/// <paramref name="saveInstance"/>で指定されたインスタンスを保存する
		/// </summary>
		/// <param name="saveInstance">インスタンス</param>
		/// <param name="pathOfSettingFile">設定ファイルへのパス</param>
		public static void Save(ToSaveType saveInstance, string pathOfSettingFile){
			// FileMode.Create truncates an existing file, so an exception during serialization
			// leaves a partial file at this path.
			using( var stream = new FileStream(pathOfSettingFile, FileMode.Create, FileAccess.Write) ){
				Save(saveInstance, stream);
			}
		}

		/// <summary>
		/// 【データ保存メソッド】
		/// XMLシリアライズを用いて保存
		///
		/// <paramref name="saveInstance"/>で指定されたインスタンスをシリアライズして保存する
		///
		/// まず<paramref name="pathOfTemporaryFile"/>にXMLで書きこんで、そののち
		/// <seealso cref="DataSaveLoad.WindowsNativeWrapper.MoveFileEx"/>でファイル置き換える
		/// </summary>
		/// <param name="saveInstance">保存するインスタンス</param>
		/// <param name="pathOfSettingFile">設定ファイルへのパス</param>
		/// <param name="pathOfTemporaryFile">一時ファイルへのパス</param>
		public static void Save(ToSaveType saveInstance, string pathOfSettingFile, string pathOfTemporaryFile){
			//保存先が存在しなかったらfileを新規で作る・・・すぐに閉じるが
			using( var file = new FileStream(pathOfSettingFile, FileMode.OpenOrCreate) ){
			}

			//一時ファイルに書き込み
			Save(saveInstance, pathOfTemporaryFile);

			//ファイル置き換え・・・フォールバックでFileクラスで処理してみる
			bool replaced = false;
			// MoveFileEx with REPLACE_EXISTING swaps the temporary file in, and WRITE_THROUGH
			// returns only after the move is flushed to disk. A failure raises Win32Exception with
			// the last error code.
			try{
				// Outside Win32NT, or when the native entry point cannot be loaded, the flag stays
				// false and File.Replace is used instead.
				if(Environment.OSVersion.Platform == PlatformID.Win32NT){
					//Winならちゃんとやる
					if( DataSaveLoad.WindowsNativeWrapper.MoveFileEx(pathOfTemporaryFile, pathOfSettingFile, DataSaveLoad.WindowsNativeWrapper.MOVEFILE_REPLACE_EXISTING |
						DataSaveLoad.WindowsNativeWrapper.MOVEFILE_WRITE_THROUGH) ){
						//成功・・・
						replaced = true;
					}else{
						//Winの場合既存ファイルを置き換えなどしなのでIO系Exceptionは返さないはず。
						throw new System.ComponentModel.Win32Exception(System.Runtime.InteropServices.Marshal.GetLastWin32Error());
					}
				}
			}catch( DllNotFoundException ){
				//処理しない
			}catch( EntryPointNotFoundException ){
				//処理しない
			}

			// File.Replace needs the destination to exist, which is why the settings file is
			// created first when it is missing.
			if( replaced == false ){
				//失敗！各プラットフォーム向けフォールバッククラスへ移行！
				File.Replace(pathOfTemporaryFile, pathOfSettingFile, null);
			}
		}

		/// <summary>
		/// 【データ保存メソッド】
		/// XMLシリアライズを用いて設定を保存
		///
		/// <paramref name="saveInstance"/>で指定されたインスタンスを書き込み可能な<paramref name="writableSteram"/>に保存する
		/// </summary>
		/// <param name="saveInstance">保存するデータ</param>
		/// <param name="writableSteram">書き込み可能なストリーム</param>
		/// <exception cref="InvalidOperationException">シリアライズ中に起きた内部エラー。さらに<seealso cref="Exception.InnerException"/>を見よ</exception>
		public static void Save(ToSaveType saveInstance, Stream writableSteram){
			serializer.Serialize(writableSteram, saveInstance);
		}

		/// <summary>
		/// 【データ保存メソッド】
		/// XMLシリアライズを用いて設定を保存
		///
		/// <paramref name="saveInstance"/>で指定されたインスタンスをシリアライズして<paramref name="toWrite"/>に保存する
		/// </summary>
		/// <param name="saveInstance">保存するインスタンス</param>
		/// <param name="toWrite">書き込み可能な<seealso cref="XmlWriter"/>オブジェクト</param>
		public static void Save(ToSaveType saveInstance, XmlWriter toWrite){
			serializer.Serialize(toWrite, saveInstance);
		}

		/// <summary>
		/// 【設定読み込みメソッド】
		/// <seealso cref="DataSaveLoad{ToSaveType}.SavePath"/>から設定ファイルを読み込む
		/// </summary>
		/// <returns>読み込んだデータ</returns>
		/// <exception cref="InvalidOperationException">逆シリアライズ中に起きたエラー。さらに<seealso cref="Exception.InnerException"/>を見よ</exception>
		public ToSaveType Load(){
			return Load(SavePath);
		}

		/// <summary>
		/// 【設定読み込みメソッド】
		/// <paramref name="pathOfSettingFile"/>から読み込む
		/// </summary>
		/// <param name="pathOfSettingFile">設定ファイルのパス</param>
		/// <returns>読み込んだデータ</returns>
		/// <exception cref="InvalidOperationException">逆シリアライズ中に起きたエラー。さらに<seealso cref="Exception.InnerException"/>を見よ</exception>
		public static ToSaveType Load(string pathOfSettingFile){
			// DTD processing is prohibited, so a settings file with a DOCTYPE fails to load
			// instead of expanding entities.
			using( var stream = new XmlTextReader(pathOfSettingFile){ DtdProcessing = DtdProcessing.Prohibit } ){
				return Load(stream);
			}
		}

		/// <summary>
		/// 【設定読み込みメソッド】
		/// 読み込み可能な<paramref name="readableStream"/>から読み込む
		/// </summary>
		/// <param name="readableStream">読み込み可能なストリーム</param>
		/// <returns>読み込んだデータ</returns>
		/// <exception cref="InvalidOperationException">逆シリアライズ中に起きたエラー。さらに<seealso cref="Exception.InnerException"/>を見よ</exception>
		public static ToSaveType Load(Stream readableStream){
			// This reader is not disposed here, so the caller keeps ownership of readableStream
			// and must close it.
			return Load(new XmlTextReader(readableStream){ DtdProcessing = DtdProcessing.Prohibit });
		}

		/// <summary>
		/// 【設定読み込みメソッド】
		/// <paramref name="toRead"/>から逆シリアライズしてインスタンスを返す
		/// </summary>
		/// <param name="toRead">読み込み可能な<seealso cref="XmlReader"/>オブジェクト</param>
		/// <returns>逆シリアライズして生成したインスタンス</returns>
		/// <exception cref="InvalidOperationException">逆シリアライズ中に起きた内部エラー。さらに<seealso cref="Exception.InnerException"/>を見よ</exception>
		public static ToSaveType Load(XmlReader toRead){
			return (ToSaveType)serializer.Deserialize(toRead);
		}

		/// <summary>
		/// One serializer per closed generic type, built once in the static initializer and shared
		/// by every instance.
		/// </summary>
		private static XmlSerializer serializer = new XmlSerializer(typeof(ToSaveType));
	}
}
