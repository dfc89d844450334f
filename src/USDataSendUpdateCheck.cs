/*
 * Holds the data sent with an update check request: the request kind and mode, machine, unique-id
 * and OS blocks, and the list of installed products. FindProduct looks up a product in that list
 * by id.
 */
using System;

namespace QuadeNo
{
	/// <summary>
	///  Update checkのリクエスト/結果データ
	///  </summary>
	internal class USDataSendUpdateCheck
	{
		public USDataSendUpdateCheck()
		{
		}

		//----------------
		//  USRequest
		//----------------
		public USRequest request = new USRequest();
		public class USRequest
		{
			public USRequest()
			{
				// A new request defaults to the update-data-check kind in normal mode (empty
				// string).
				serviceKind			= USRequest.SERVICE_KIND_UPDATE_DATA_CHECK;
				mode			= "";
			}

			public const int SERVICE_KIND_UPDATE_DATA_CHECK = 1;
			public const int SERVICE_KIND_MSG_SEND_CHECK = 2;
			public const string MODE_NORMAL = "";
			public const string MODE_TEST = "test";

			public int Service
			{
				set { serviceKind = value; }
				get { return serviceKind; }
			}


			public string ServiceStr
			{
				get { return serviceKind.ToString(); }
			}

			public string Mode
			{
				set { mode = value; }
				get {  return mode; }
			}

			//----------------
			//  変数
			//----------------
			private int	serviceKind;		// サービスの種類
			private string	mode;			// 送信モード normal / test
		}

		//----------------
		//  USMachine
		//----------------
		public USMachine machine = new USMachine();

		//----------------
		//  USUnique
		//----------------
		public USUnique unique = new USUnique();

		//----------------
		//  USOsinfo
		//----------------
		public USOsinfo osinfo = new USOsinfo();

		//----------------
		//  USProduct
		//----------------
		public System.Collections.Generic.List<USProduct> products = new System.Collections.Generic.List<USProduct>();
		public class USProduct
		{
			private string	strId;
			private string	strVersion;
			private string	strLicense;
			/// <summary>
			/// Unlike the other fields, the install path is not initialised in the constructor, so
			/// it stays null until set.
			/// </summary>
			private string	strInstallPath;

			public USProduct()
			{
				strId		= "";
				strVersion	= "";
				strLicense	= "";
			}

			public bool IsEmpty()
			{
				return string.IsNullOrEmpty(strId);
			}

			public string Id
			{
				set { strId = value; }
				get { return strId; }
			}

			public string Version
			{
				set { strVersion = value; }
				get { return strVersion; }
			}

			public string License
			{
				set { strLicense = value; }
				get { return strLicense; }
			}

			public string InstallPath
			{
				set { strInstallPath = value; }
				get { return strInstallPath; }
			}
		}

		/// <summary>
		/// Linear search with exact, case-sensitive matching; with duplicate ids the first entry
		/// wins, and null is returned when nothing matches.
		/// </summary>
		public USProduct FindProduct( string strProductId )
		{
		   for( int i=0; i<products.Count ; i++) {
				USProduct product = products[i];
				if( string.Equals(strProductId, product.Id) ) {
					return product;
				}
			}
			return null;
		}
	}
}
