/*
 * Runs one child picked uniformly at random and returns its result.
 */
using UnityEngine;


public class BehaviorRandomSelector : BehaviorBase
{
    #region Override
    public override bool Behave()
    {
        return Behavior[Random.Range(0, Behavior.Count)].Behave();
    }
    #endregion
}
