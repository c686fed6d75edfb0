/*
 * Forwards key presses to the player actor during the fight round and remembers the last combo
 * direction.
 */
using UnityEngine;

public class CrossInput : MonoBehaviour
{
    public KeyType KeyA { get { return KeyType.eA; } }
    public KeyType KeyB { get { return KeyType.eB; } }
    public KeyType KeyS { get { return KeyType.eS; } }
    public KeyType LastKey;

    protected void Update() { }

    public void OnKeyDown(KeyType eKey)
    {
        if (Singleton<RoundData>.Ref.Round != RoundType.eFight)
        {
            return;
        }

        if (CombatHelper.ArrowKey(eKey))
        {
            // Combo directions are kept; other arrow keys, eNone included, reset LastKey to eNone,
            // and non-arrow keys leave it unchanged.
            LastKey = (CombatHelper.ComboArrowKey(eKey)) ? eKey : KeyType.eNone;
        }

        // Delivered at once, with the player as both sender and receiver.
        Singleton<MessageSystem>.Ref.SendMessage("CompController.KeyDown", Singleton<ActorData>.Ref.Player.Id, Singleton<ActorData>.Ref.Player.Id, eKey);
    }
}
