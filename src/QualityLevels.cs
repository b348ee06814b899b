/*
 * Three ordered quality tiers, Bad = 0 through Good = 2, so they compare by rank.
 */
using UnityEngine;

public enum QualityLevels 
{
    Bad,
    Normal,
    Good
}
