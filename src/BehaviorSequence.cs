/// <summary>
/// Runs children in order and fails at the first failure; succeeds if all succeed or none exist.
/// </summary>
public class BehaviorSequence : BehaviorBase
{
    #region Override
    public override bool Behave()
    {
        foreach (BehaviorBase rBehavior in Behavior)
        {
            if (rBehavior.Behave() == false)
            {
                return false;
            }
        }
        return true;
    }
    #endregion
}
