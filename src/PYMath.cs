using UnityEngine;

public static class PYMath {

	// format gets {0} hours, {1} minutes (of the hour), {2} seconds (of the minute), e.g. "{1:D2}m {2:D2}s"
	public static string TimeString( int seconds, string format ) {
		int hours = seconds / 3600;
		int minutes = (seconds % 3600) / 60;
		int secs = seconds % 60;
		return string.Format(format, hours, minutes, secs);
	}

}
