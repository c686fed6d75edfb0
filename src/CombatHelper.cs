/*
 * Static checks used by combat code that sort input keys and classify animation names as sitting,
 * blocking or lift reactions. Reaction picks the reaction animation to play from the hit or block
 * table. It alternates between two variants so that a repeated hit does not replay the animation
 * already running.
 */
using UnityEngine;
using System.Collections.Generic;

public static class CombatHelper
{
    /// <summary>
    /// eNone counts as an arrow key here, so callers treat it like a direction.
    /// </summary>
    public static bool ArrowKey(KeyType eKey)
    {
        switch (eKey)
        {
            case KeyType.eNone:
            case KeyType.eRight:
            case KeyType.eRightUp:
            case KeyType.eUp:
            case KeyType.eLeftUp:
            case KeyType.eLeft:
            case KeyType.eLeftDown:
            case KeyType.eDown:
            case KeyType.eRightDown:
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Only the five horizontal and downward directions count; the three upward ones and eNone do
    /// not.
    /// </summary>
    public static bool ComboArrowKey(KeyType eKey)
    {
        switch (eKey)
        {
            case KeyType.eRight:
            case KeyType.eLeft:
            case KeyType.eLeftDown:
            case KeyType.eDown:
            case KeyType.eRightDown:
            {
                return true;
            }
        }

        return false;
    }

    public static bool Sit(string strAnimName)
    {
        if (strAnimName == "Idle_Sit" || strAnimName == "Move_Forward_Sit" || strAnimName == "Block_Sit") return true;

        return false;
    }

    public static bool Block(string strAnimName)
    {
        return BlockStand(strAnimName) || BlockSit(strAnimName);
    }

    /// <summary>
    /// With AutoBlock on, plain "Idle" also counts as a standing block.
    /// </summary>
    public static bool BlockStand(string strAnimName)
    {
        // Auto Block
        if ((Singleton<RoundData>.Ref.AutoBlock && strAnimName == "Idle") ||
            strAnimName == "Block" ||
            strAnimName == "Reaction_Block_00" ||
            strAnimName == "Reaction_Block_00_00" ||
            strAnimName == "Reaction_Block_01" ||
            strAnimName == "Reaction_Block_02")
        {
            return true;
        }

        return false;
    }

    public static bool BlockSit(string strAnimName)
    {
        if (strAnimName == "Block_Sit" ||
            strAnimName == "Reaction_Block_Sit_00" ||
            strAnimName == "Reaction_Block_Sit_00_00" ||
            strAnimName == "Reaction_Block_Sit_01" ||
            strAnimName == "Reaction_Block_Sit_02")
        {
            return true;
        }

        return false;
    }

    public static bool Lift(string strAnimName)
    {
        if (strAnimName == "Reaction_Lift_00" ||
            strAnimName == "Reaction_Lift_00_00" ||
            strAnimName == "Reaction_Lift_01" ||
            strAnimName == "Reaction_Lift_02")
        {
            return true;
        }

        return false;
    }

    public static string Reaction(ActionType eAction, ReactionType eReaction, string strAnimName, bool bBlock)
    {
        string strRet = string.Empty;
        string strRetEx = string.Empty;

        List<Target> rTargetList = null;

        // Defaults come from the first and last names of the action's hit record, or of its block
        // record when bBlock is set.
        if (!bBlock)
        {
            HitRecord rRecord = Singleton<TableSystem>.Ref.HitTable[eAction];
            strRet = rRecord.AnimName[0];
            strRetEx = rRecord.AnimName[rRecord.AnimName.Count - 1];

            rTargetList = rRecord.Target;
        }
        else
        {
            BlockRecord rRecord = Singleton<TableSystem>.Ref.BlockTable[eAction];

            strRet = rRecord.AnimName[0];
            strRetEx = rRecord.AnimName[rRecord.AnimName.Count - 1];

            rTargetList = rRecord.Target;
        }

        // A Target entry whose Reaction matches eReaction replaces both defaults; the first match
        // wins.
        foreach (Target rItem in rTargetList)
        {
            if (rItem.Reaction == eReaction)
            {
                strRet = rItem.AnimName[0];
                strRetEx = rItem.AnimName[rItem.AnimName.Count - 1];
                break;
            }
        }

        // Returns the first name unless it equals the animation now playing, and the last name in
        // that case. For a list such as "Reaction_Lift_00", "Reaction_Lift_00_00" while
        // "Reaction_Lift_00" plays, the result is "Reaction_Lift_00_00". A list with one name
        // returns that name either way.
        return (strRet != strAnimName) ? strRet : strRetEx;
    }
}
