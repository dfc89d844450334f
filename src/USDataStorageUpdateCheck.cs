using System;
using System.Management;

namespace QuadeNo
{
	/// <summary>
	/// メッセージ表示設定データ
	///  </summary>
	public class USDataSettingMessage
	{
		public USDataSettingMessage()
		{
			nDispMode = USDataSettingMessage.DISP_MODE_DISP;
			dtDispTime.Hour = 10;
			dtDispTime.Minute = 0;	// 固定値とする
		}

		// DispMode
		public const int DISP_MODE_DISP		= 1;
		public const int DISP_MODE_NOT_DISP	= 2;
		private const int DISP_MODE_MIN		= DISP_MODE_DISP;
		private const int DISP_MODE_MAX		= DISP_MODE_NOT_DISP;

		// DispTime
		// 設計書上記載オプションはありません

		public static bool operator == (USDataSettingMessage l, USDataSettingMessage r)
		{
			if (System.Object.ReferenceEquals(l, r)) return true;
			if ((object)l == null || (object)r == null) return false;
			return (l.DispMode == r.DispMode) && (l.DispTime == r.DispTime);
		}

		public static bool operator != (USDataSettingMessage l, USDataSettingMessage r)
		{
			return !(l == r);
		}

		public override bool Equals(object obj)
		{
			if (obj == null) return false;
			USDataSettingMessage other = obj as USDataSettingMessage;
			if (other != null) return DispMode == other.DispMode && DispTime == other.DispTime;
			return false;
		}

		public override int GetHashCode()
		{
			return DispTime.GetHashCode() * DispMode;
		}

		public USDataSettingMessage Clone()
		{
			USDataSettingMessage clone = new USDataSettingMessage();
			clone.DispMode = this.DispMode;                 // int
			clone.DispTime.Hour = this.DispTime.Hour;
			clone.DispTime.Minute = this.DispTime.Minute;
			return clone;
		}

		public void CopyFrom(USDataSettingMessage obj)
		{
			DispMode = obj.DispMode;
			DispTime.Hour = obj.DispTime.Hour;
			DispTime.Minute = obj.DispTime.Minute;
		}

		public int DispMode
		{
			set { nDispMode = value; if( nDispMode<DISP_MODE_MIN || nDispMode>DISP_MODE_MAX) { nDispMode=USDataSettingMessage.DISP_MODE_DISP;} }
			get {  return nDispMode; }
		}
		public string DispModeString
		{
			get { return (nDispMode).ToString(); }
		}
		public int ConvertDispMode(string strDispMode)
		{
			if( strDispMode.CompareTo(DISP_MODE_DISP.ToString() )==0 ) {		return DISP_MODE_DISP;	}
			else if( strDispMode.CompareTo(DISP_MODE_NOT_DISP.ToString() )==0 )	{ return DISP_MODE_NOT_DISP; }
			return USDataSettingMessage.DISP_MODE_DISP;		// Default: DISP (データ整合性のため)
		}
		public USDataCommonTime DispTime
		{
			set { dtDispTime = value; }
			get { return dtDispTime; }
		}

		//----------------
		//  変数
		//----------------
		private int nDispMode;						// DispMode
		private USDataCommonTime dtDispTime = new USDataCommonTime();	// DispTime
	}
}
