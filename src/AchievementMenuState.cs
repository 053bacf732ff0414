/*
 * Sixteen serializable values, ACH0 through ACH15, numbered 0 to 15.
 */
using UnityEngine;

[System.Serializable]
public  enum AchievementMenuState {
	ACH0 = 0,
	ACH1 = 1,
	ACH2 = 2,
	ACH3 = 3,
	ACH4 = 4,
	ACH5 = 5,
	ACH6 = 6,
	ACH7 = 7,
	ACH8 = 8,
	ACH9 = 9,
	ACH10 = 10,
	ACH11 = 11,
	ACH12 = 12,
	ACH13 = 13,
	ACH14 = 14,
	ACH15 = 15
}
