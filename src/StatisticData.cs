/*
 * Identifies a statistic either by object or by an Animator hash of its GameObject name. The hash
 * is computed on the first GetHash call and cached, with -999 marking it as not yet computed.
 */
using UnityEngine;

public class StatisticData : MonoBehaviour
{
    public int hash = -999;

    public int GetHash() {
        if (hash == -999) {
            hash = Animator.StringToHash(this.transform.name);
        }
        return hash;
    }

    public bool IsStatisticData(StatisticData from) {
        return from == this;
    }
    public bool IsStatisticData(int from) {
        return from == this.GetHash();
    }
}
