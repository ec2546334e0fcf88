/*
 * Handles clicks and per-frame behaviour for one grid button created by DisplayStorage or the
 * craft screen's gear list. A click moves the highlight to this button and passes its GearID to
 * the craft or result panel; each frame, the button hides its sprite when scrolled out of view.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisplayingGearButton : MonoBehaviour
{
    public GameObject Child;
    public Image MyImage;
    public int GearID;
    public int buttonID;
    public Image Auto;
    public Image Highlight;
    public DisplayStorage DS;
    public void DisplayGearDetail()
    {
        CraftUIControl CUC = AF.UI_s.Craft_UI.GetComponent<CraftUIControl>();
        foreach (GameObject button in CUC.AvailableGearDisplay.Buttons)
        {
            button.GetComponent<DisplayingGearButton>().Highlight.gameObject.SetActive(false);
        }
        Highlight.gameObject.SetActive(true);
        // A second click on the gear already displayed adds it to the craft list, unless the item
        // code is magic; any other click just displays it.
        if (CUC.DisplayingGearID == GearID && CUC.ItemCode != (int)AF.CraftItemType.magic)
        {
            CUC.PutThingIntoCraftList();
        }
        else
        {
            AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().DisplayGear(GearID);
        }


    }
    public void DisplayGearResult()
    {
        AF.UI_s.Gear_result.GetComponentInChildren<CraftResult>().CreatNewDisplay(GearID, buttonID);
        foreach (GameObject button in DS.Buttons)
        {
            button.GetComponent<DisplayingGearButton>().Highlight.gameObject.SetActive(false);
        }
        Highlight.gameObject.SetActive(true);

    }
    private void Update()
    {
        if (!Child.activeSelf || MyImage == null)
        {
            return;
        }
        // SpriteRenderers are not clipped by UI masks, so the child sprite is made transparent
        // outside the visible band, y between -141 and 120.
        if (this.transform.position.y < 120 && this.transform.position.y > -141)
        {
            Child.GetComponentInChildren<SpriteRenderer>().color = new Color(1, 1, 1, 1);
        }
        else
        {
            Child.GetComponentInChildren<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        }

    }
}
