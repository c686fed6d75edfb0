/*
 * Leaf node that sends its Message with Param to the current target actor, then returns the
 * blackboard's Condition flag as it reads right after that send.
 */
using System.Collections.Generic;
using System.Xml.Serialization;


public class BehaviorCondition : BehaviorBase
{
    #region Field
    [XmlElement]
    public string Message;
    [XmlElement]
    public List<string> Param = new List<string>();
    #endregion

    #region Override
    public override bool Behave()
    {
        Singleton<MessageSystem>.Ref.SendMessage(Message,
            Singleton<ActorData>.Ref.Target.Id,
            Singleton<ActorData>.Ref.Target.Id, Param.ToArray());
        return Singleton<Blackboard>.Ref.GetVar("Condition").BVal;
    }
    #endregion
}
