/*
 * Nests the labelTypes enum, which has None and seven named label combinations.
 */
using UnityEngine;

public static class WMG_Enums
{
	public enum labelTypes
	{
		None,
		Labels_Only,
		Labels_Percents,
		Labels_Values,
		Labels_Values_Percents,
		Values_Only,
		Percents_Only,
		Values_Percents
	};
}
