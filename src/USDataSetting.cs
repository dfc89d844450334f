/*
 * Holds the message-display and update-check settings, each with value equality, hashing and
 * cloning. Property setters coerce out-of-range codes to a default instead of throwing: display
 * mode falls back to "display", action mode to "check", and check day to "every day". Times are
 * USDataCommonTime objects, and Clone/CopyFrom copy their hour and minute fields individually.
 */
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
			dtDispTime.Hour = USDataCommonTime.DEFAULT_HOUR;
			dtDispTime.Minute = USDataCommonTime.DEFAULT_MINUTE;	// 固定値とする
		}

		// DispMode
		public const int DISP_MODE_DISP		= 1;
		public const int DISP_MODE_NOT_DISP	= 2;
		private const int DISP_MODE_MIN		= DISP_MODE_DISP;
		private const int DISP_MODE_MAX		= DISP_MODE_NOT_DISP;

		/// <summary>
		/// Enum names for the same two numeric display-mode codes.
		/// </summary>
		public enum USMessageModeIdCheck
		{
			USMESSAGE_MODE_ONCE		= DISP_MODE_DISP,
			USMESSAGE_MODE_NO_DISP	= DISP_MODE_NOT_DISP,
		}

		// DispTime
		// 設計書上記載オプションはありません

		public static bool operator == (USDataSettingMessage l, USDataSettingMessage r)
		{
			// Identical references, including two nulls, are equal; null against non-null is
			// unequal; otherwise mode and time decide.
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
			// Multiplies the time's hash by the mode, so equal settings always hash the same.
			return DispTime.GetHashCode() * DispMode;
		}

		public USDataSettingMessage Clone()
		{
			// Builds a new time object and copies hour and minute, so the clone does not share the
			// source's time instance, unlike the DispTime setter, which stores the given
			// reference.
			USDataSettingMessage clone = new USDataSettingMessage();
			clone.DispMode = this.DispMode;                 // int
			clone.DispTime.Hour = this.DispTime.Hour;
			clone.DispTime.Minute = this.DispTime.Minute;
			return clone;
		}

		/// <summary>
		/// Overwrites this object's mode and time fields in place; the time object itself stays the
		/// same instance.
		/// </summary>
		public void CopyFrom(USDataSettingMessage obj)
		{
			DispMode = obj.DispMode;
			DispTime.Hour = obj.DispTime.Hour;
			DispTime.Minute = obj.DispTime.Minute;
		}

		public int DispMode
		{
			// Any value outside 1..2, e.g. 0 or 5, is stored as DISP_MODE_DISP.
			set { nDispMode = value; if( nDispMode<DISP_MODE_MIN || nDispMode>DISP_MODE_MAX) { nDispMode=USDataSettingMessage.DISP_MODE_DISP;} }
			get {  return nDispMode; }
		}
		public string DispModeString
		{
			get { return (nDispMode).ToString(); }
		}
		/// <summary>
		/// Only exact "1" or "2" are recognised; anything else, including " 2", maps to display.
		/// </summary>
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

	/// <summary>
	/// アップデート確認設定データ
	///  </summary>
	public class USDataSettingUpdate
	{
		public USDataSettingUpdate()
		{
			// A new update setting is check-only, runs every day, and uses the default time.
			nActionMode = (int)USActionModeIdCheck.USACTION_MODE_IND_CHECK;
			nCheckDay = (int)USDayIdCheck.USDAY_EVERYDAY;
			dtCheckTime.Hour = USDataCommonTime.DEFAULT_HOUR;
			dtCheckTime.Minute = USDataCommonTime.DEFAULT_MINUTE;	// 固定値とする
		}

		// ActionMode
		public enum USActionModeIdCheck
		{
			USACTION_MODE_IND_CHECK		= 3,
			USACTION_MODE_IND_INSTALL	= 4,
		}

		// CheckDay
		public enum USDayIdCheck
		{
			USDAY_EVERYDAY	= 0,
			USDAY_MONDAY	= 1,
			USDAY_TUESDAY	= 2,
			USDAY_WEDNESDAY	= 3,
			USDAY_THURSDAY	= 4,
			USDAY_FRIDAY	= 5,
			USDAY_SATURDAY	= 6,
			USDAY_SUNDAY	= 7,
		}

		public static bool operator == (USDataSettingUpdate l, USDataSettingUpdate r)
		{
			if (System.Object.ReferenceEquals(l, r)) return true;
			if ((object)l == null || (object)r == null) return false;
			// Delegates to Equals, which compares action mode, check day and time.
			return l.Equals(r);
		}

		public static bool operator != (USDataSettingUpdate l, USDataSettingUpdate r)
		{
			return !(l == r);
		}

		public override bool Equals(object obj)
		{
			USDataSettingUpdate other = obj as USDataSettingUpdate;
			if ((object)other == null) return false;
			return ActionMode == other.ActionMode && CheckDay == other.CheckDay && CheckTime == other.CheckTime;
		}

		public override int GetHashCode()
		{
			// Example: ActionMode 3, CheckDay 2 and time hash h give h*10 + 2 + 300000.
			return CheckTime.GetHashCode() * 10 + CheckDay + ActionMode * 100000;
		}

		public USDataSettingUpdate Clone()
		{
			USDataSettingUpdate clone = new USDataSettingUpdate();
			clone.ActionMode = this.ActionMode;
			clone.CheckDay = this.CheckDay;
			clone.CheckTime.Hour = this.CheckTime.Hour;
			clone.CheckTime.Minute = this.CheckTime.Minute;
			return clone;
		}

		public int ActionMode
		{
			// Only 4 (install) is kept as given; every other value, including 0 or 5, becomes 3
			// (check).
			set { nActionMode = value; if (nActionMode != (int)USActionModeIdCheck.USACTION_MODE_IND_INSTALL) { nActionMode = (int)USActionModeIdCheck.USACTION_MODE_IND_CHECK; } }
			get { return nActionMode; }
		}
		public int CheckDay
		{
			// Values outside 0..7 become 0 (every day); 1 is Monday and 7 is Sunday.
			set { nCheckDay = value; if (nCheckDay < (int)USDayIdCheck.USDAY_EVERYDAY || nCheckDay > (int)USDayIdCheck.USDAY_SUNDAY) { nCheckDay = (int)USDayIdCheck.USDAY_EVERYDAY; } }
			get { return nCheckDay; }
		}
		public USDataCommonTime CheckTime
		{
			set { dtCheckTime = value; }
			get { return dtCheckTime; }
		}

		//----------------
		//  変数
		//----------------
		private int nActionMode;						// ActionMode
		private int nCheckDay;							// CheckDay
		private USDataCommonTime dtCheckTime = new USDataCommonTime();	// CheckTime
	}
}
