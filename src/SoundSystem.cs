/*
 * Plays background music and sound effects through a pool of sfx.Sound components. Pop reuses a
 * free sound or creates a child object for one, and Update hands each sound that has stopped
 * playing back to the free list through Push. Background music lives in m_rBgm, a pooled sound
 * that is cleared when it finishes. Both play methods look up the clip, volume and loop flag by id
 * in the TableSystem sound table, and do nothing when the matching "Bgm" or "Sfx" player
 * preference is zero or less.
 */
using UnityEngine;
using System.Collections.Generic;


public class SoundSystem : Singleton<SoundSystem>
{
    private sfx.Sound m_rBgm = null;
    /// <summary>
    /// Pop and Push move sounds between these two lists and switch each sound's GameObject on or
    /// off to match.
    /// </summary>
    private List<sfx.Sound> m_rActiveSounds = new List<sfx.Sound>();
    private List<sfx.Sound> m_rFreeSounds = new List<sfx.Sound>();



    // ------------------------------------------------------

    public void
    Update()
    {
        // Reclaims each active sound that is no longer playing. A finished BGM also clears m_rBgm,
        // so the next PlayBgm pops a fresh sound.
        if (m_rActiveSounds.Count > 0)
        {
            // 뒤에서부터 처리 (인덱스 유지)
            for (int i = m_rActiveSounds.Count - 1; i >= 0; --i)
            {
                // Push removes entries from m_rActiveSounds inside this loop; walking backwards
                // means a removal shifts only entries that were already visited.
                sfx.Sound rActiveSound = m_rActiveSounds[i];
                if (rActiveSound.IsPlaying == true)
                    continue;

                // for bgm
                if (rActiveSound == m_rBgm)
                    m_rBgm = null;

                rActiveSound.Stop();
                Push(rActiveSound);
            }
        }
    }

    // ------------------------------------------------------

    public void
    PlayBgm(int iSoundId)
    {
        // The default of 1 keeps music on until the preference is set to zero or below.
        if (PlayerPrefs.GetInt("Bgm", 1) <= 0)
            return;

        SoundRecord rRecord = Singleton<TableSystem>.Ref.SoundTable[iSoundId];

        // If the current BGM is still playing the same clip, the call is ignored so the track does
        // not restart. Otherwise the existing sound is reused for the new clip, and a sound is
        // popped only when none is held.
        if (m_rBgm != null)
        {
            if (m_rBgm.IsPlaying == true)
            {
                if (m_rBgm.Source.clip == rRecord.Clip)
                    return;
            }
        }
        else
            m_rBgm = Pop();

        m_rBgm.Play(rRecord.Clip, rRecord.Volume, rRecord.Loop);
    }

    // ------------------------------------------------------

    public void
    FadeBgm()
    {
        if (m_rBgm == null)
            return;

        m_rBgm.Fade();
    }

    // ------------------------------------------------------

    public void
    StopBgm()
    {
        // Keeps m_rBgm set; Update later returns the sound to the pool and clears the field once
        // it reports not playing.
        if (m_rBgm == null)
            return;

        m_rBgm.Stop();
    }

    // ------------------------------------------------------

    public sfx.Sound
    PlaySfx(int iSoundId)
    {
        // Returns null when effects are off, so callers must check the result; StopSfx accepts
        // that null.
        if (PlayerPrefs.GetInt("Sfx", 1) <= 0)
            return null;
            
        SoundRecord rRecord = Singleton<TableSystem>.Ref.SoundTable[iSoundId];

        // Each effect gets its own pooled sound. A caller holding the returned reference should
        // know that Update can hand the same object out again once it stops playing.
        sfx.Sound rSound = Pop();
        rSound.Play(rRecord.Clip, rRecord.Volume, rRecord.Loop);

        return rSound;
    }

    // ------------------------------------------------------

    public void
    StopSfx(sfx.Sound rSound)
    {
        if (rSound == null)
            return;

        rSound.Stop();
    }

    // ------------------------------------------------------

    protected sfx.Sound
    Pop()
    {
        sfx.Sound rSound = null;
        if (m_rFreeSounds.Count > 0)
        {
            // Takes the most recently freed sound.
            rSound = m_rFreeSounds[m_rFreeSounds.Count - 1];
            m_rFreeSounds.Remove(rSound);
        }
        else
        {
            GameObject rGameObject = new GameObject("Sound");
            rGameObject.transform.parent = transform;
            rSound = rGameObject.AddComponent<sfx.Sound>();
        }

        m_rActiveSounds.Add(rSound);
        rSound.gameObject.SetActive(true);

        return rSound;
    }

    // ------------------------------------------------------

    protected void
    Push(sfx.Sound rSound)
    {
        m_rActiveSounds.Remove(rSound);
        m_rFreeSounds.Add(rSound);

        rSound.gameObject.SetActive(false);
    }
}
