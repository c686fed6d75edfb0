/*
 * Updates a fighter's HUD: score text, HP and FP sliders animated with iTween, FP step markers and
 * round-win toggles.
 */
using UnityEngine;

public class PanelActor : PanelBase
{
    public UILabel m_rScore;

    public UISlider m_rHp;
    public UISlider m_rFp;
    public GameObject[] m_rFpStep;
    public UIToggle[] m_rWin;    
    
    //======================================================================================
    public void ChangeScore(int iScore)
    {
        // Zero or negative scores show nothing; others use group separators, e.g. 12,345.
        m_rScore.text = iScore > 0 ? iScore.ToString("N0") : string.Empty;
    }
    
    //======================================================================================
    public void ChangeParam(CompParam.ParamType eParam, float fValue, bool bTween = true)
    {                        
        switch(eParam)
        {
        case CompParam.ParamType.eHp:
            {   
                // An unchanged value returns early.
                if(m_rHp.value == fValue) 
                    return;

                // Stops any running tween so two animations do not fight over the slider.
                iTween.Stop(m_rHp.gameObject);
                if(bTween == true) 
                {            
                    // Duration grows with the target value: tweening to 1.0 takes 0.2 seconds, and
                    // to 0 ends at once.
                    iTween.ValueTo(m_rHp.gameObject, iTween.Hash("from", m_rHp.value, "to", fValue, "time", fValue * 0.2f, "onupdate", new System.Action<object>((object param)=> 
                    { 
				        m_rHp.value = (float)param;   
			        })));
                }
                else 
                {
                    m_rHp.value = fValue;
                }
            }
            break;

        case CompParam.ParamType.eFp:
            {
                // An unchanged value returns early, which also skips the step-marker refresh
                // below.
                if(m_rFp.value == fValue) 
                    return;
            
                iTween.Stop(m_rFp.gameObject);
                if(bTween == true) 
                {
                    iTween.ValueTo(m_rFp.gameObject, iTween.Hash("from", m_rFp.value, "to", fValue, "time", fValue * 0.2f, "onupdate", new System.Action<object>((object param)=> 
                    { 
				        m_rFp.value = (float)param;   
			        })));
                }
                else 
                {
                    m_rFp.value = fValue;
                }

                // Lights the first fValue*4 markers, truncated; e.g. 0.6 lights 2. This follows
                // the target value, not the tweened one.
                for(int i=0; i<m_rFpStep.Length; i++)
                    m_rFpStep[i].SetActive(i < (int)(fValue * 4));
            }
            break;
        }        
    }

    //======================================================================================
    public void ChangeWin(int iWin)
    {
        // Checks the first iWin toggles and clears the rest.
        for(int i=0; i<m_rWin.Length; i++)
            m_rWin[i].value = i < iWin;
    }
}
