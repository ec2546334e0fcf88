/*
 * Two data holders with no logic: a component holding one integer ID, and a plain class made only
 * of integer fields.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class FoodID : MonoBehaviour {

	public int ID;

}


public class GearClass {
    public int gearID;
    public int ATKname;
    public int MATKname;
    public int ATKmin;
    public int ATKmax;
    public int magic;
    public int mATK_min;
    public int mATK_max;
    public int crafter;
    public int price;
}
