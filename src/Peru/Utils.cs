using System;

namespace Peru
{
	public static class Utils
	{
		/// <summary>
		/// A Peru time counts whole seconds since 1970-01-01 00:00 UTC.
		/// </summary>
		public static DateTime getDateTimeFromPeruTime (long time)
		{
			return new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds (time);
		}
	}
}
