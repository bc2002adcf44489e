/*
 * Builds setting-folder paths of the form AppData\vendor\name, under either the roaming or the
 * local application data root. Both names are checked once, at construction, and the path
 * properties recombine them on every read. The Create methods make the folders on disk.
 */
using System;
using System.IO;

namespace Calrero.IO{
	/// <summary>
	/// 大体「% AppData %\Roaming\<VendorName>\<ApplicationName>」に保存するよう提案する
	/// </summary>
	public class SuggestSettingDirectory{
		/// <summary>
		/// 【コンストラクタ】
		/// </summary>
		/// <param name="vendorName">ベンダー名</param>
		/// <param name="toSaveDirectoryName">アプリケーション名など</param>
		public SuggestSettingDirectory(string vendorName, string toSaveDirectoryName){
			// Assigning through the private setters runs their checks, so a bad name makes the
			// constructor throw ArgumentException.
			VendorName = vendorName;
			ToSaveDirectoryName = toSaveDirectoryName;
		}

		/// <summary>
		/// 【プロパティ】
		/// ベンダー名
		/// </summary>
		public string VendorName{
			get{
				return vendorName;
			}
			private set{
				if( String.IsNullOrEmpty(value) ) throw (new ArgumentException("VendorNameが空かnull"));
				// This rejects path separators among other characters, so each name stays a single
				// folder level. For example, "V\App" is rejected because '\' is not valid in a
				// file name.
				if( value.IndexOfAny(invaridCharForName) >= 0 ) throw (new ArgumentException("VendorNameに無効な文字がある"));
				vendorName = value;
			}
		}

		/// <summary>
		/// 【プロパティ】
		/// アプリケーション名など
		/// </summary>
		public string ToSaveDirectoryName{
			get{
				return toSaveDirectoryName;
			}
			private set{
				if( String.IsNullOrEmpty(value) ) throw (new ArgumentException("ToSaveDirectoryNameが空かnull"));
				if( value.IndexOfAny(invaridCharForName) >= 0 ) throw (new ArgumentException("ToSaveDirectoryNameに無効な文字がある"));
				toSaveDirectoryName = value;
			}
		}

		/// <summary>
		/// 【プロパティ】
		/// 保存先ディレクトリ名の絶対パス・・・「AppData[\Local]」下に保存するので
		/// Local・Roamingというようにバリエーションがある
		/// </summary>
		public string RoamingSettingDirectoryFullPath{
			// Recomputed on every get and never touches the disk. For vendor "V" and name "App" it
			// gives ApplicationData\V\App.
			get{
				//デフォルトはRoaming・・・AppData\RoamingにSetting
				return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Path.Combine(VendorName, ToSaveDirectoryName));
			}
		}

		/// <summary>
		/// 【プロパティ】
		/// 保存先ディレクトリ名の絶対パス・・・「AppData[\Local]」下に保存するので
		/// Local・Roamingというようにバリエーションがある
		/// </summary>
		public string LocalSettingDirectoryFullPath{
			get{
				//Local・・・AppData\LocalにSetting
				return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Path.Combine(VendorName, ToSaveDirectoryName));
			}
		}

		/// <summary>
		/// 【ディレクトリ作成メソッド】
		/// <seealso cref="SuggestSettingDirectory.RoamingSettingDirectoryFullPath"/>から始まるディレクトリ名を作成する。
		/// </summary>
		public void CreateRoamingDirectory(){
			// CreateDirectory also makes any missing parent folders and does nothing if the folder
			// already exists.
			Directory.CreateDirectory(RoamingSettingDirectoryFullPath);
		}

		/// <summary>
		/// 【ディレクトリ作成メソッド】
		/// <seealso cref="SuggestSettingDirectory.LocalSettingDirectoryFullPath"/>から始まるディレクトリ名を作成する。
		/// </summary>
		public void CreateLocalDirectory(){
			Directory.CreateDirectory(LocalSettingDirectoryFullPath);
		}

		private string vendorName;
		private string toSaveDirectoryName;

		/// <summary>
		/// Shared by every instance and read only by the two setters.
		/// </summary>
		private static char[] invaridCharForName = Path.GetInvalidFileNameChars();
	}
}
