using System.Collections;
using UnityEngine;
using UnityEngine.UI;

//The customer who buys a sold gear (AF.MC.NPC): a staff-table character shows up at the
//counter for a moment with what he paid; clicked, he says one of his lines.
public class NPCClass : MonoBehaviour
{
    public GameObject Customer;     //child shown while a customer is there
    public Image Face;
    public Text Line;
    public AudioSource Voice;
    public AudioSource Coin;
    const float StaySeconds = 3;

    private int customerID;
    private int visit;

    public void ShowNewNPC(int price)
    {
        AF.MC.setmoney(AF.MC.getmoney() + price);
        AF.MC.PlayAudio(Coin);

        customerID = Random.Range(2, AF.User.user.Stuff.Length);
        Face.sprite = AF.item.Character[customerID];
        Line.text = "+" + price.ToString() + AF.MC.GetString(370);
        Customer.SetActive(true);
        visit++;
        StartCoroutine(Leave(visit));

        //tutorial: the first sale ends it; the zero core step (99) follows
        if (AF.User.user.tutorial == 11)
        {
            AF.User.user.tutorial = 99;
            AF.UI_s.tutorial(6);
            AF.MC.SetTutorUI(34);
        }
    }

    IEnumerator Leave(int thisVisit)
    {
        yield return new WaitForSeconds(StaySeconds);
        if (thisVisit == visit)
            Customer.SetActive(false);
    }

    public void VoiceClicked()
    {
        if (!Customer.activeSelf)
            return;
        AF.MC.PlayAudio(Voice);
        //one of his three chat lines (Staff columns 10..21)
        Line.text = AF.Sys.Staff()[customerID][AF.LanguageSetting + 4 * Random.Range(0, 3) + 10];
        visit++;
        StartCoroutine(Leave(visit));
    }
}
