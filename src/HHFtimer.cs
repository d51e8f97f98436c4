using UnityEngine;

/// <summary>
/// The test clock: counts pubvar.timeRemaining down each frame and shows it as m:ss.
/// </summary>
public class HHFtimer {

// Takes this frame's time off the time left, never below zero; true once none is left.
public bool TestXOver () {
	pubvar.timeRemaining = System.Math.Max (0f, pubvar.timeRemaining - Time.deltaTime);
	return pubvar.timeRemaining <= 0;
}

public string timeStr (float seconds) {
	int s = (int)seconds;
	return (s / 60) + ":" + (s % 60).ToString ("00");
}
}
