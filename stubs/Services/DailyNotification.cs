// Stand-in for the daily-treasure local notification: keeps the activation time it is given and schedules nothing.
using System;

public class DailyNotification
{
	/// <summary>
	/// The last time given to SetLastActivationTime (default until then).
	/// </summary>
	public DateTime LastActivationTime { get; private set; }

	public void SetLastActivationTime(DateTime time)
	{
		LastActivationTime = time;
	}
}
