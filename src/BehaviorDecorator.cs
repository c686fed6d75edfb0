/// <summary>
/// Negates its first child's result; any further children are never run.
/// </summary>
public class BehaviorDecorator : BehaviorBase
{
    #region Override
    public override bool Behave()
    {
        return !Behavior[0].Behave();
    }
    #endregion
}
