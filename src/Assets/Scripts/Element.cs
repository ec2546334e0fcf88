/*
 * Shows the element chosen for gear GearID and the materials that element needs on the craft
 * screen. An element is one of six choices within the group read from gear-table column 11. The
 * arrow buttons step through the choices with wrap-around, and every change redraws the name,
 * colour and two material slots.
 */
using UnityEngine;
using UnityEngine.UI;
public class Element:MonoBehaviour
{
    int choice;
    public Text display;

    public int GearID;
    public int ElementID;
    public int ElementCode;
    public void DisplayElementAndMaterial(int element)
    {//element:屬性種類


        ElementCode = element;
        int elementCode = int.Parse(AF.Sys.Gear()[GearID][11]);
        choice = element;
        // Wraps by only one step: -1 becomes 5 and 6 becomes 0, while ElementCode keeps the
        // unwrapped value.
        if (choice < 0)
        {
            choice = 5;
        }
        else if (choice > 5)
        {
            choice = 0;
        }
        // Six rows per group, starting at 1001; for example, group 2 with choice 3 gives 1001 + 6
        // + 3 = 1010.
        ElementID = 1001 + (elementCode - 1) * 6 + choice;
        display.text = AF.Sys.Gear()[ElementID][1 + AF.LanguageSetting];
        display.color = AF.MagicColor[choice] / 255f;

        displayMaterial();
    }

    public void Button_DisplayElement(int ChangeValue)
    {
        int element = choice + ChangeValue;
        DisplayElementAndMaterial(element);

    }


    void displayMaterial()
    {
        CraftUIControl CUC = AF.UI_s.Craft_UI.GetComponent<CraftUIControl>();
        // Slot 0 is hidden and cleared; only slots 1 and 2 are filled, from columns 17/18 and
        // 19/20 (material ID, amount needed), shown white when enough is held and grey otherwise.
        CUC.MaterialDis[0].transform.parent.gameObject.SetActive(false);
        CUC.Material[0].text = null;
        CUC.MaterialNeed[0].text = null;
        CUC.materialDisplayingID = new int[3];
        for (int i = 1; i <= 2; i++)
        {
            int materialID = int.Parse(AF.Sys.Gear()[ElementID][15 + i * 2]);
            CUC.materialDisplayingID[i] = materialID;
            int materialNeed = int.Parse(AF.Sys.Gear()[ElementID][16 + i * 2]);
            int materialHave = AF.User.user.Material[materialID];

            //顯示材料
            CUC.MaterialDis[i].transform.parent.gameObject.SetActive(true);
            CUC.Material[i].text = AF.Sys.Gear()[materialID][1 + AF.LanguageSetting];
            CUC.MaterialNeed[i].text = materialHave.ToString() + "/" + materialNeed.ToString();
            //確認數量是否足夠
            if (materialHave >= materialNeed)
            {
                CUC.Material[i].color = Color.white;
                CUC.MaterialNeed[i].color = Color.white;
            }
            else
            {
                CUC.Material[i].color = Color.gray;
                CUC.MaterialNeed[i].color = Color.gray;
            }

            CUC.MaterialDis[i].sprite = AF.item.GearList[materialID];



        }

    }

}
