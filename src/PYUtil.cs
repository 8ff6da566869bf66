using UnityEngine;

public static class PYUtil {

	// every value of an enum
	public static T[] GetEnumArray<T>() where T : struct {
		return (T[])System.Enum.GetValues(typeof(T));
	}

}
