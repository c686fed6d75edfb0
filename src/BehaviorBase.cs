/*
 * Root of an XML-loaded behavior tree: the XmlInclude attributes let nested Behavior elements
 * deserialize as the listed subclasses, and the base Behave simply succeeds.
 */
using System.Collections.Generic;
using System.Xml.Serialization;


[XmlInclude(typeof(BehaviorDecorator))]
[XmlInclude(typeof(BehaviorAction))]
[XmlInclude(typeof(BehaviorCondition))]
[XmlInclude(typeof(BehaviorRandomSelector))]
[XmlInclude(typeof(BehaviorSelector))]
[XmlInclude(typeof(BehaviorSequence))]
public class BehaviorBase
{
    #region Field
    [XmlElement]
    public List<BehaviorBase> Behavior = new List<BehaviorBase>();
    #endregion

    #region Method
    public virtual bool Behave()
    {
        return true;
    }
    #endregion
}
