/*
 * Weighted random choice that returns the index of the chosen weight.
 */
using UnityEngine;

public static class MathHelper
{
    /// <summary>
    /// fParam is read as a percentage: the result is 0 with that chance, otherwise 1.
    /// </summary>
    public static int Prob(float fParam)
    {
        return Prob(new float[] { fParam, 100.0f - fParam });
    }

    public static int Prob(float[] fParams)
    {
        float fProb = 0.0f;

        foreach (float Item in fParams)
        {
            fProb += Item;
        }

        float fRand = Random.value * fProb;

        // With weights 30 and 70, a draw of 45 skips index 0 and leaves 15, which falls in index
        // 1.
        for (int iCnt = 0; iCnt < fParams.Length; iCnt++)
        {
            if (fRand < fParams[iCnt])
            {
                return iCnt;
            }
            else
            {
                fRand -= fParams[iCnt];
            }
        }

        // Reached when the draw equals the total; an empty array yields -1.
        return (fParams.Length - 1);
    }
}
