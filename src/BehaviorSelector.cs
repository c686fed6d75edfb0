/// <summary>
/// Runs children in order and succeeds at the first success; fails if all fail or none exist.
/// </summary>
public class BehaviorSelector : BehaviorBase
{
    #region Override
    public override bool Behave()
    {
        foreach (BehaviorBase rBehavior in Behavior)
        {
            if (rBehavior.Behave() == true)
            {
                return true;
            }
        }
        return false;
    }
    #endregion
}
