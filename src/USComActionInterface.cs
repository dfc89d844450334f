using System.Runtime.InteropServices;

namespace QuadeNo
{
	// QuadeNo.dllのインターフェース定義
	[GuidAttribute( "b6155705-fa6e-4398-9d77-d55955eb1ec9" ),
	InterfaceTypeAttribute( ComInterfaceType.InterfaceIsIDispatch ), ComVisibleAttribute( true )]
	public interface USComActionInterface
	{
		// バックグラウンドアップデートサービスの直接終了
		[DispId( 1 ) ]
		void NotifyUpdateServiceExit();
		
		// バックグラウンドアップデートサービスのアンインストールが可能かどうかの取得
		[DispId( 2 ) ]
		bool CanUninstallUpdateService();
		
		// バックグラウンドアップデートサービスのアンインストール処理
		[DispId( 3 ) ]
		bool ClearForUninstall();
		
		// 製品ライセンスの登録
		[DispId( 4 ) ]
		int RegProductLicense(string strProductId, string strVersion, string strLicense);
	}
}
