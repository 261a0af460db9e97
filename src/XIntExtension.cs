/*
 * Counts the decimal digits of an int, ignoring its sign, and logs ints to the Unity console.
 */
using UnityEngine;

public static class XIntExtension {
	public static int Length(this int thisInt) {
		int mutableInt = thisInt;
		int length = 0;
		if (mutableInt < 0) {
			mutableInt *= -1;
		}
		// The do-while makes 0 count as one digit; for example, -305 gives 3.
		do {
			length++;
			mutableInt /= 10;
		}
		while (mutableInt > 0);

		return length;
	}

	public static void Log(this int thisInt) {
		Debug.Log(thisInt);
	}

	public static void Log(this int thisInt, string tag) {
		Debug.Log(tag + "(" + thisInt.ToString() + ")");
	}
}
