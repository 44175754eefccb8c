// Stand-in for the daily-treasure local notification: takes the activation time it is given and schedules nothing.
using System;

public class DailyNotification
{
	public void SetLastActivationTime(DateTime time)
	{
	}
}
