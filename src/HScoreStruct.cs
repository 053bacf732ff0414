/*
 * Stores one serializable high-score entry, pairing a score with a name; comparisons use only the
 * score.
 */
using UnityEngine;

/// <summary>高分記錄。</summary>
[System.Serializable]
public struct HScoreStruct
{
    public int Score;
    public string Name;

    public HScoreStruct(int NewScore, string NewName)
    {
        Score = NewScore;
        Name  = NewName;
    }

    // ≥（較大或相等分數視為「勝出」）
    public bool BestThan(HScoreStruct other) => Score >= other.Score;
}
