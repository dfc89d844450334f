/*
 * Holds an hour and minute of day, kept within 0–23 and 0–59. The constructors and the parser
 * substitute the 10:00 defaults for out-of-range input, while the property setters just ignore bad
 * values. Instances compare by value through ==, != and Equals, and the hash is the minute of the
 * day, so equal times hash alike. The string constructor relies on ConvertTime, which parses the
 * "H:M" form that ToString also produces.
 */
using System;

namespace QuadeNo
{
    public class USDataCommonTime
    {
        public const int DEFAULT_HOUR = 10;
        public const int DEFAULT_MINUTE = 0;
        /// <summary>
        /// Both fields start at 0 before any constructor body runs, which matters when ConvertTime
        /// is given no minute part.
        /// </summary>
        private int nHour, nMinute;
        public USDataCommonTime()
        {
            nHour = DEFAULT_HOUR;
            nMinute = DEFAULT_MINUTE;
        }
        public USDataCommonTime(int hour, int minute)
        {
            nHour = hour;
            nMinute = minute;
            if (nHour < 0 || nHour > 23) nHour = DEFAULT_HOUR;
            if (nMinute < 0 || nMinute > 59) nMinute = DEFAULT_MINUTE;
        }
        public USDataCommonTime(String strTime)
        {
            ConvertTime(strTime);
        }
        public static bool operator == (USDataCommonTime l, USDataCommonTime r) {
            // Casting to object forces a reference comparison; using == on the typed operands here
            // would recurse into this operator.
            if ((System.Object)l == (System.Object)r) return true;
            else if ((System.Object)l == null || (System.Object)r == null) return false;
            else return (l.Hour == r.Hour && l.Minute == r.Minute);
        }
        public static bool operator != (USDataCommonTime l, USDataCommonTime r){
            return !(l == r);
        }
        public override bool Equals(Object obj){
            if (obj == null) return false;
            else {
                USDataCommonTime t = obj as USDataCommonTime;
                if (t != null) return (Hour == t.Hour && Minute == t.Minute);
                else return false;
            }
        }
        public override int GetHashCode() {
            // Minutes since midnight, e.g. 10:05 gives 605; valid times map to 0..1439 without
            // collisions.
            return nHour * 60 + nMinute;
        }
        public int Hour
        {
            get { return nHour; }
            // Out-of-range values are dropped silently, leaving the previous hour in place.
            set { if (value >= 0 && value <= 23) nHour = value; }
        }
        public int Minute
        {
            get { return nMinute; }
            set { if (value >= 0 && value <= 59) nMinute = value; }
        }
        public override string ToString()
        {
            // No zero padding: 9:05 becomes "9:5", which ConvertTime still reads back as 9 and 5.
            return nHour.ToString() + ":" + nMinute.ToString();
        }
        public void ConvertTime(String strTime)
        {
            String[] strArray;
            strArray = strTime.Split(':');
            // Split always returns at least one element, so this branch runs for any non-null
            // string; "abc" fails conversion and falls back to hour 10, and "25:30" also gives
            // hour 10 with minute 30.
            if (strArray.Length > 0)
            {
                try {
                    nHour = Convert.ToInt32(strArray[0]);
                    if (nHour < 0 || nHour > 23) nHour = DEFAULT_HOUR;
                }
                catch (Exception) {
                    nHour = DEFAULT_HOUR;
                }
            }
            // With no colon, e.g. "7", the minute is left unchanged, which is 0 for an instance
            // built by the string constructor.
            if (strArray.Length > 1)
            {
                try {
                    nMinute = Convert.ToInt32(strArray[1]);
                    if (nMinute < 0 || nMinute > 59) nMinute = DEFAULT_MINUTE;
                }
                catch (Exception) {
                    nMinute = DEFAULT_MINUTE;
                }
            }
        }
    }
}
