/*
 * Fills one leaderboard row with rank, a random actor picture, a trimmed player name and the
 * score. When the highlight sprite is assigned, it also tints the top three and alternates row
 * colors.
 */
using UnityEngine;


public class ItemScore : ItemBase
{
    public UILabel m_rRanking;
    public UISprite m_rPicture;
    public UILabel m_rPlayer;
    public UILabel m_rScore;
	public UISprite m_rBlack;

    public void SetParam(int iRanking, string strPlayer, int iScore)
    {
        // Ranks above 100 print as 100+, e.g. 101 shows 100+ while 100 shows 100.
        m_rRanking.text = iRanking > 100 ? "100+" : iRanking.ToString();
        m_rPicture.spriteName = GetPlayerPicture();
        m_rPlayer.text = GetPlayerName(strPlayer);
        m_rScore.text = iScore.ToString("N0");

		if (m_rBlack != null)
		{
			switch (iRanking)
			{
			case 1:
				m_rBlack.color = new Color(0.98f, 0.94f, 0.23f);
				m_rBlack.gameObject.SetActive(true);
				break;

			case 2:
				m_rBlack.color = new Color(0.98f, 0.95f, 0.92f);
				m_rBlack.gameObject.SetActive(true);
				break;

			case 3:
				m_rBlack.color = new Color(0.83f, 0.61f, 0.26f);
				m_rBlack.gameObject.SetActive(true);
				break;

			default:
				m_rBlack.gameObject.SetActive(false);
				break;
			}

			// Odd ranks take the first background color and even ranks the second. This sits
			// inside the null check, so rows without m_rBlack keep their color.
			GetComponent<UISprite>().color = (iRanking % 2 > 0 ? 
				new Color(0.16f, 0.14f, 0.12f) : new Color(0.22f, 0.23f, 0.22f));
		}
    }

    public string GetPlayerPicture()
    {
        // The int overload returns 0 to 8. A roll of 2 or 8 is redrawn from 3 to 7, so the picture
        // is Actor0, Actor1 or Actor3 to Actor7.
        int iRandom = Random.Range(0, 9);
        if (iRandom == 2 || iRandom == 8)
        {
            iRandom = Random.Range(3, 8);
        }
        return StringHelper.Plus("Actor", iRandom.ToString());
    }
    public string GetPlayerName(string strPlayer)
    {
        strPlayer = strPlayer.Trim();

        if (string.IsNullOrEmpty(strPlayer))
        {
            strPlayer = "Anonymous";
        }
        else if (strPlayer.Length > 12)
        {
            // Names longer than 12 characters keep the first 12 plus an ellipsis. A blank or
            // whitespace-only name becomes Anonymous.
            strPlayer = StringHelper.Plus(strPlayer.Substring(0, 12), "...");
        }
        return strPlayer;
    }
}
