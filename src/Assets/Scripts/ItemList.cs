using System.Collections.Generic;
using UnityEngine;

// The game's art and prefabs (AF.item), set in the scene.
public class ItemList : MonoBehaviour
{
    //sprites
    public List<Sprite> GearList;//by gear id
    /// <summary>
    /// These lists are read by index, so inserting or reordering entries in the Inspector shifts
    /// every later id.
    /// </summary>
    public List<Sprite> GearCode;//craft tab icons, by gear code - 1
    public List<Sprite> Character;//staff portraits, by staff id
    public List<Sprite> Enemys;
    public List<Sprite> Skills;
    public List<Sprite> Raise;//by ItemCode
    public List<Sprite> Food;
    public Sprite sprite_unknow;
    public Sprite spriteMoney;

    //decorations
    public List<Sprite> Walls;
    public List<Sprite> Floor0, Floor1, Floor2;
    public List<Sprite> Rug;
    public List<Sprite> fence0, fence1;

    //prefabs
    public List<GameObject> Char_prefab;
    /// <summary>
    /// The same holds for the prefab lists: their order in the scene is what the indices refer to.
    /// </summary>
    public List<GameObject> Enemy_prefab;
    public List<GameObject> BGs;
    public List<GameObject> ParticalAdvantureBG;
    public List<GameObject> Chest;
    public List<GameObject> Mine;
    public List<GameObject> Tree;
    public GameObject Food_prefab;
    public GameObject Status_prefab;
    public GameObject Damage;
    public GameObject Miss;
    public GameObject Hit;
    public GameObject Shock;
    public GameObject AttributeAdd;
    public List<GameObject> Partical_Advanture;
    public List<GameObject> Partical_Shop;
    public List<GameObject> AudioAdvanture;
    public List<GameObject> AudioShop;
}
