using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//Story events (AF.EC). An event's lines are the texts of the missions that lead to it
//(Mission column 10 = event ID): the owner reads out each one's giver and detail, then
//those missions are paid. Event 10 is the zero core found: the owner reads its Gear text
//and the zero core step of the tutorial (99) ends.
public class EventControl : MonoBehaviour
{
    public bool Onevent;
    //seconds a spoken line stays before the next
    const float LineStay = 1.5f;

    private List<int> waiting = new List<int>();

    public void Act(int eventID)
    {
        if (Onevent)
        {
            waiting.Add(eventID);
            return;
        }
        StartCoroutine(Play(eventID));
    }

    IEnumerator Play(int eventID)
    {
        Onevent = true;
        AF.UI_s.ButtonAnimate(true);

        List<int> missions = new List<int>();
        List<string> lines = new List<string>();
        List<int> found = AF.Sys.readID(AF.Sys.Mission(), 10, eventID.ToString());
        if (found != null)
        {
            foreach (int m in found)
            {
                if (AF.User.user.Mission[m] != 1)
                    continue;
                missions.Add(m);
                int npc = int.Parse(AF.Sys.Mission()[m][0]);
                if (npc == 0)
                    npc = AF.User.user.BossID == 1 ? 0 : 1;
                lines.Add(AF.Sys.Staff()[npc][AF.LanguageSetting] + ": " + AF.Sys.Mission()[m][5 + AF.LanguageSetting]);
            }
        }
        if (eventID == 10)
        {
            lines.Add(AF.Sys.Gear()[112][1 + AF.LanguageSetting] + ": " + AF.Sys.Gear()[112][5 + AF.LanguageSetting]);
        }

        CharacterSpeak speaker = AF.MC.Boss != null ? AF.MC.Boss.GetComponent<CharacterSpeak>() : null;
        foreach (string line in lines)
        {
            if (speaker == null)
            {
                AF.MC.RenewInfo(line);
                continue;
            }
            speaker.Speak(line, 0.5f, false);
            float t = 0;
            while (!speaker.speakover && t < line.Length * 0.1f + 5)
            {
                yield return null;
                t += Time.deltaTime;
            }
            yield return new WaitForSeconds(LineStay);
        }
        if (speaker != null)
            speaker.DestroySpeek();

        AF.UI_s.ButtonAnimate(false);
        Onevent = false;

        //what the event stands for
        foreach (int m in missions)
        {
            AF.MC.ReceiveMissionReword(m);
        }
        if (eventID == 10 && AF.User.user.tutorial == 99)
        {
            AF.User.user.tutorial = 100;
        }

        if (waiting.Count > 0)
        {
            int next = waiting[0];
            waiting.RemoveAt(0);
            Act(next);
        }
    }
}
