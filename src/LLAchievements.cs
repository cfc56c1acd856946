/*
 * Achievement kinds, standard or incremental, and visibility states, each with explicit numeric
 * values.
 */
using UnityEngine;

public enum LLAchievementType {
	Standart    = 0x00,
	Incremental = 0x01
}

public enum LLAchievementState {
	Unlocked    = 0x00,
	Revealed    = 0x01,
	Hidden      = 0x02
}
