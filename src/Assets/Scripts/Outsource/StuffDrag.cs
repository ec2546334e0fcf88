/*
 * Moves a staff sprite between CraftControl workstations by left-button drag, or by right-button
 * drag when the "rightdrag" preference is 1. During a drag every "LP" collider is on, so
 * collisions keep newItem on the station under the staff while oldItem holds the one it left. On
 * release the staff returns, takes an empty station or swaps with its occupant, and then the save
 * slots are rewritten and work restarts.
 */
using UnityEngine;

public class StuffDrag : MonoBehaviour
{
	public bool Dragable;

	public int StuffID;

	private float x;

	private float y;

	private bool OnDrag;

	public GameObject newItem;

	public GameObject oldItem;

	public GameObject Onuse;

	/// <summary>
	/// Right-button drag state: 0 idle, 1 held on this staff, 2 released this frame.
	/// </summary>
	private int RightButtonDraging;

	private GameObject CurrentItem;

	/// <summary>
	/// Seats this staff at Shop_item and records it in the save data; with no oldItem, the old and
	/// new slots are the same one.
	/// </summary>
	public void LocateStaff(GameObject Shop_item)
	{
		GetComponent <SpriteRenderer> ().sortingOrder = 1;
		CraftControl tem = Shop_item.GetComponent <CraftControl> ();
		CraftControl temold;
		if (oldItem != null)
		{
			temold = oldItem.GetComponent <CraftControl> ();
		}
		else
		{
			temold = Shop_item.GetComponent <CraftControl> ();
		}

		this.newItem = Shop_item;
		oldItem = Shop_item;
		transform.position = tem.LP.transform.position + new Vector3(0.5f, -3.0f);
		tem.staff = gameObject;
		tem.StaffID = StuffID;
		Onuse = Shop_item;

		// Clearing before writing matters when old and new stations are the same: the write below
		// then survives.
		AF.User.user.ShopItem [temold.ItemID] [temold.ItemCode + 6] = 0.ToString ();
		AF.User.user.ShopItem [tem.ItemID] [tem.ItemCode + 6] = StuffID.ToString ();

		tem.crafting = false;
		AF.MC.ResetCraftTables ();
		tem.StartWorking ();
	}

	/// <summary>
	/// Swaps places: this staff takes MyShopitem and Other, the staff already there, takes
	/// otherShopitem, the station this one came from; both save slots are overwritten, so none is
	/// cleared.
	/// </summary>
	void locateTwostuff(GameObject MyShopitem, GameObject otherShopitem, GameObject Other)
	{
		GetComponent <SpriteRenderer> ().sortingOrder = 1;
		CraftControl tem = MyShopitem.GetComponent <CraftControl> ();
		CraftControl temother = otherShopitem.GetComponent <CraftControl> ();

		newItem = MyShopitem;
		oldItem = MyShopitem;
		Other.GetComponent<StuffDrag>().newItem = otherShopitem;
		Other.GetComponent<StuffDrag>().oldItem = otherShopitem;
		Other.GetComponent<StuffDrag>().Onuse = otherShopitem;

		Onuse = MyShopitem;
		transform.position = tem.LP.transform.position + new Vector3(0.5f, -3.0f);
		Other.transform.position = temother.LP.transform.position + new Vector3(0.5f, -3.0f);

		tem.staff = gameObject;
		tem.StaffID = StuffID;
		temother.staff = Other;
		temother.StaffID = Other.GetComponent<StuffDrag>().StuffID;

		AF.User.user.ShopItem [tem.ItemID] [tem.ItemCode + 6] = StuffID.ToString ();
		AF.User.user.ShopItem [temother.ItemID] [temother.ItemCode + 6] = Other.GetComponent<StuffDrag>().StuffID.ToString ();

		tem.crafting = false;
		temother.crafting = false;
		AF.MC.ResetCraftTables ();
		tem.StartWorking ();
		temother.StartWorking ();
	}

	private void Update()
	{
		if (OnDrag)
		{
			x = Input.mousePosition.x;
			y = Input.mousePosition.y;
		}
		// The global flag lets only one staff claim a right-button drag at a time.
		if(Input.GetMouseButton(1)&&!AF.MC.OnRightButtonDrag)
		{
			if(PlayerPrefs.GetInt("rightdrag")!=1)
				return;
			if (Time.timeScale != 0.0f && AF.UI_s.button_move.GetComponent<UnityEngine.UI.Button>().interactable && (AF.User.user.tutorial >= 50 && !AF.EC.Onevent) && (!AF.OnAdvanturePage && AF.UI_s.CheckCurrentWindow()))
            {
                RaycastHit2D intersection = Physics2D.GetRayIntersection(Camera.main.ScreenPointToRay(Input.mousePosition), float.PositiveInfinity);
                if (intersection.collider != null && intersection.collider.transform == this.transform)
                {
                    this.RightButtonDraging = 1;
                    AF.MC.OnRightButtonDrag = true;
                }
            }
		}
        // Release moves to state 2, so the same frame runs one last drag step and then the drop.
        if (this.RightButtonDraging == 1 && Input.GetMouseButtonUp(1))
            this.RightButtonDraging = 2;
        if (this.RightButtonDraging < 1)
            return;
		CallMouseDrag ();
        if (this.RightButtonDraging != 2)
            return;
		CallMouseUp ();
        this.RightButtonDraging = 0;
        AF.MC.OnRightButtonDrag = false;
	}

	private void OnMouseDrag()
	{
		if (!AF.Dragable)
			return;
		CallMouseDrag ();
    }

	private void CallMouseDrag()
	{
		if (!AF.shop_running || !Dragable)
            return;
		// First drag frame only: raise the drawing order, play the shock effect parented to the
		// staff, stop the old station and enable every LP collider so collisions can pick a
		// target.
		if (!OnDrag)
		{
			OnDrag = true;
			CurrentItem = oldItem;
			GameObject item = Instantiate(AF.item.Shock, transform.position + new Vector3(0.0f, 35f, 0.0f), Quaternion.identity);
			GetComponent <SpriteRenderer> ().sortingOrder = 5;
			AF.MC.PlayAudio(item.GetComponent<AudioSource>());
			item.transform.parent = gameObject.transform;
			oldItem.GetComponent<CraftControl>().StopWorking();
			for (int index = 0; index < GameObject.FindGameObjectsWithTag("LP").Length; ++index)
				GameObject.FindGameObjectsWithTag("LP")[index].GetComponent<BoxCollider2D>().enabled = true;
			GetComponent<CharacterAnimator>().Animate_start(1f, "surprise");
        }
		transform.position = Camera.main.ScreenToWorldPoint(new Vector3(x, y - 50.0f, 10.0f));
    }

	private void OnMouseUp()
	{
        if (!AF.Dragable)
            return;
		CallMouseUp();
	}

	private void CallMouseUp()
	{
        if (!OnDrag)
            return;
		OnDrag = false;
		for (int index = 0; index < GameObject.FindGameObjectsWithTag("LP").Length; ++index)
			GameObject.FindGameObjectsWithTag("LP")[index].GetComponent<BoxCollider2D>().enabled = false;
		// Dropped on the station it came from, or outside any LP, since leaving an LP resets
		// newItem to oldItem.
		if (oldItem == newItem)
		{
			transform.position = newItem.GetComponent<CraftControl>().LP.transform.position;
			LocateStaff(newItem);
			return;
		}
		if (newItem.GetComponent<CraftControl>().staff != null)
		{
			// An occupied adventure station that is crafting keeps its staff; this one goes back.
			if (newItem.GetComponent<CraftControl> ().ItemCode == (int)AF.CraftItemType.advanture && newItem.GetComponent<CraftControl> ().crafting)
			{
				transform.position = oldItem.GetComponent<CraftControl>().LP.transform.position;
				LocateStaff(oldItem);
				return;
			}

			locateTwostuff(newItem, oldItem, newItem.GetComponent<CraftControl>().staff);
		}
		else
		{
			// Empty target: the old station lets go of this staff before it moves.
			oldItem.GetComponent<CraftControl>().staff = null;
			LocateStaff(newItem);
		}
	}

	void OnCollisionStay2D(Collision2D other)
	{
		if(other.gameObject.tag == "LP")
		{
			// The LP is a child of the station, so its parent is the drop target.
			newItem = other.transform.parent.gameObject;
			CurrentItem = newItem;
		}
	}

	void OnCollisionExit2D(Collision2D other)
	{
		if(other.gameObject.tag == "LP")
		{
			if (other.transform.parent.gameObject == CurrentItem)
			{
				newItem = oldItem;
			}
		}
	}
}
