public class TimeUtil
{
	private static readonly string ZERO = "0";
	private static readonly string DOUBLE_ZERO = "00";

	private TimeUtil()
	{
	}

	/// <summary>
	/// 毫秒转时间
	/// </summary>
	/// <param name="time">毫秒时间戳 (注意不是 Unix 时间戳,Unix 时间戳应该 *1000)</param>
	/// <param name="milliSecondsDigitNum">Description:显示的毫秒数的位数（取值：1~3） </param>
	/// <param name="isShowHour">是否显示小时</param>
	/// <returns>01:10:20.20</returns>
	public static string FormatMilliSecondsToString(int time, int milliSecondsDigitNum = 2, bool isShowHour = false)
	{
		// For example, 70645 ms gives 70 s and 645 ms, shown with two digits as "01 : 10:64".
		int seconds = time/1000;
		int milliSeconds = time % 1000;
		if (milliSecondsDigitNum == 1)
		{
			milliSeconds /= 100; // 显示百毫秒 645 -> 6
			return string.Format("{0}:{1}", FormatSecondToString(seconds, isShowHour), milliSeconds);
		}
		else if (milliSecondsDigitNum == 2)
		{
			milliSeconds /= 10; // 显示十毫秒  645 -> 64
			return string.Format("{0}:{1}", FormatSecondToString(seconds, isShowHour), milliSeconds < 10 ? "0" + milliSeconds : milliSeconds.ToString());
		}
		// Any digit count other than 1 or 2 pads to three digits, so 5 ms becomes "005".
		return string.Format("{0}:{1}", FormatSecondToString(seconds, isShowHour), milliSeconds < 10 ? DOUBLE_ZERO + milliSeconds : (milliSeconds < 100 ? "0" + milliSeconds : milliSeconds.ToString()));
	}

	/// <summary>
	/// 秒转时间
	/// </summary>
	/// <param name="seconds"></param>
	/// <param name="isShowHour">是否显示小时</param>
	/// <returns></returns>
	public static string FormatSecondToString(int seconds, bool isShowHour = true)
	{
		int minute = seconds / 60;
		int second = seconds - (minute * 60);

		string introduceInfo = string.Empty;

		// At 60 minutes or more with isShowHour false, the minutes go on counting, e.g. "75 : 20".
		if (minute < 60 || !isShowHour)
		{
			introduceInfo = string.Format("{0} : {1}", minute < 10 ? "0" + minute : minute.ToString(), second < 10 ? "0" + second : second.ToString());
		}
		// 1小时以上不转换成分钟，直接展示小时
		else if (isShowHour)
		{
			// For example, 3725 s gives "1 : 02 : 05"; hours are not zero-padded.
			int hour = seconds / 3600;
			minute -= (hour * 60);

			introduceInfo = string.Format("{0} : {1} : {2}", hour, minute < 10 ? "0" + minute : minute.ToString(), second < 10 ? "0" + second : second.ToString());
		}
		return introduceInfo;
	}
}
