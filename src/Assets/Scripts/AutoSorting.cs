/*
 * Puts MySprite on the given sorting layer, drawn one order above the given value.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AutoSorting : MonoBehaviour {

	public SpriteRenderer MySprite;

	public void active(int LayerID, int LayerOrder)
	{
		MySprite.sortingLayerID = LayerID;
		MySprite.sortingOrder = LayerOrder+1;
		return;
	}
}
