/*
 * Declares four difficulty levels, ordered Easy (0) through Hardest (3).
 */
using UnityEngine;

public enum Difficulty
{
    Easy,
    Normal,
    Hard,
    Hardest
}
