/*
 * Plays UI sound effects and picks the single background track that is heard. ASs holds the effect
 * sources, BGs the shop tracks and AdvBGs the adventure tracks. SetAudio chooses an index in one
 * of the two music lists, and ResetAudio pauses every track before playing the chosen one, using
 * AF.OnAdvanturePage to decide which list applies.
 */
using System.Collections.Generic;
using UnityEngine;
public class AudioControl : MonoBehaviour
{
    public List<AudioSource> ASs;
    public List<AudioSource> BGs;
    public List<AudioSource> AdvBGs;
    public int AdvAudioChoice;
    public int ShopAudioChoice;

    public void ButtonClick(Vector3 Position)
    {
        ASs[0].gameObject.transform.position = Position;
        AF.MC.PlayAudio(ASs[0]);
    }

    public void TabSwitch(Vector3 Position)
    {
        ASs[1].gameObject.transform.position = Position;
        AF.MC.PlayAudio(ASs[1]);
    }


    void OnEnable()
    {
        ShopAudioChoice = 0;
        SetAudio("AdvNormal");

        ResetAudio();
    }
    public void ResetAudio()
    {
        CloseAllMusic();

        if(AF.OnAdvanturePage)
        {
            // Music plays at half the saved "music" volume, which PlayerPrefs returns as 0 if it
            // was never set.
            AdvBGs[AdvAudioChoice].volume = PlayerPrefs.GetFloat("music")/2; 
            AdvBGs[AdvAudioChoice].Play();
        }
        else
        {
            BGs[ShopAudioChoice].volume = PlayerPrefs.GetFloat("music")/2;
            BGs[ShopAudioChoice].Play();
        }
    }

    public void SetAudio(string s)
    {
        switch (s)
        {
            case "easy":
                ShopAudioChoice = 0;
                break;
            case "hard":
                ShopAudioChoice = 1;
                break;
            //是非战斗音乐的 按照0,1随机
            case "AdvNormal":
                // Random.Range with integer arguments excludes the upper bound, so this yields 0
                // or 1.
                AdvAudioChoice = Random.Range(0, 2);
                break;
            //boss战音乐
            case "AdvBoss":
                AdvAudioChoice = 2;
                break;
            //隐藏boss音乐
            case "AdvHiddenBoss":
                AdvAudioChoice = 3;
                break;
        }
        ResetAudio();
    }

    public void CloseAllMusic()
    {
        foreach (AudioSource AS in BGs)
        {
            AS.Pause();
        }
        foreach (AudioSource AS in AdvBGs)
        {
            AS.Pause();
        }
    }

    public void ResetAdvantureAudio()
    {
        // Only the first entry that is 78, 178 or positive decides. A 78 or 178 selects
        // hidden-boss music; any other positive value selects boss music, which is left alone when
        // it is already 2. For boss {0, 5, 78} the loop ends at 5 with boss music.
        foreach (int line in AF.UI_s.Adv_UI.GetComponent<UI_advanture>().boss)
        {
            if(line == 78 || line == 178)
            {
                SetAudio("AdvHiddenBoss");
                return;
            }
            else if(line>0)
            {
                if (AdvAudioChoice == 2)
                    return;
                //只要发现有boss，就调回普通战斗音乐
                SetAudio("AdvBoss");
                return;
            }
        }

        // When no boss is found, tracks 0 and 1 are kept and only boss music (2 or 3) is switched
        // back.
        if (AdvAudioChoice < 2)
            return;
        //从头都没发现有boss
        SetAudio("AdvNormal");
    }

}
