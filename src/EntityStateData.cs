/*
 * Subclass of StatisticData that declares no members of its own.
 */
using UnityEngine;

public class EntityStateData : StatisticData
{
}
