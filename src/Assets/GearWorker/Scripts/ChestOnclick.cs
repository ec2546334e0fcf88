/*
 * Animates a clickable chest sprite that, while AF.shop_running is set, opens and then shows the
 * storage UI, or shows a message and closes again if storage is empty. While idle, it periodically
 * speaks a random line chosen by how full storage is. Click and Close call StopAllCoroutines so
 * any running animation and the idle loop end before a new animation starts, and CloseBox restarts
 * the idle loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChestOnclick : MonoBehaviour
{
	/// <summary>
	/// Needs at least four frames: Open plays indexes 0 to 3, CloseBox plays them back from 3 to 0,
	/// and ChestTalk alternates 0 and 1.
	/// </summary>
	public List<Sprite> Sprites;

	public bool Opend = false;

	public GameObject Full;

	public void Start()
	{
		StartCoroutine(Idle());
	}

	public void Click() {

		if (!AF.shop_running)
			return;
		
		// This also stops the Idle loop, which only resumes once CloseBox runs, through Close or
		// the empty-storage path, so an opened chest stays silent.
		StopAllCoroutines();
		StartCoroutine(Open());
	}

	public void Close() {

		StopAllCoroutines();
		StartCoroutine(CloseBox());
	}

    IEnumerator Open()
	{
		Opend = true;

		AF.MC.PlayAudio(GetComponent<AudioSource>());

		GetComponent<Self_resize>().enabled = true;
		GetComponent<SpriteRenderer>().sprite = Sprites[0];
        yield return new WaitForSeconds(0.3f);
		GetComponent<SpriteRenderer>().sprite = Sprites[1];
		yield return new WaitForSeconds(0.3f);
		GetComponent<SpriteRenderer>().sprite = Sprites[2];
		yield return new WaitForSeconds(0.3f);
		GetComponent<SpriteRenderer>().sprite = Sprites[3];

		if (AF.User.user.Storage.Count == 0)
		{
			// 창고에 기어가 하나도 없습니다.
			AF.MC.ShowOverallUI(AF.MC.GetString(47), AF.MC.GetString(58), AF.MC.GetString(18));
			StartCoroutine(CloseBox());
		}
		else
		{
			AF.UI_s.Gear_result.SetActive(true);
			AF.UI_s.Storage.SetActive(true);
			AF.UI_s.Storage.GetComponentInChildren<DisplayStorage>().Mode = 0;
			AF.UI_s.Storage.GetComponentInChildren<DisplayStorage>().Display(0);
		}
	}

    IEnumerator CloseBox()
    {
		Opend = false;

		GetComponent<SpriteRenderer>().sprite = Sprites[3];
		yield return new WaitForSeconds(0.3f);
		GetComponent<SpriteRenderer>().sprite = Sprites[2];
		yield return new WaitForSeconds(0.3f);
		GetComponent<SpriteRenderer>().sprite = Sprites[1];
		yield return new WaitForSeconds(0.3f);
		GetComponent<SpriteRenderer>().sprite = Sprites[0];

		
		StartCoroutine(Idle());
	}

	IEnumerator Idle()
	{
		// Integer Random.Range excludes the upper bound, so the wait is 20 to 99 whole seconds.
		yield return new WaitForSeconds(Random.Range(20, 100));

		if (!AF.EC.Onevent && PlayerPrefs.GetInt("stafftalk") == 1)
		{
			string msg = null;
			int items_count = AF.User.user.Storage.Count;
			if (items_count == 0)					// 현재 창고에 기어가 하나도 없을 때
			{
				// This picks string id 289, 290 or 291; the branches below likewise pick 292 to
				// 294 and 295 to 296.
				msg = AF.MC.GetString(Random.Range(289, 292));
			}
			else if (items_count == AF.User.user.storage)			// 창고가 가득찼을 때
			{
				msg = AF.MC.GetString(Random.Range(292, 295));
			}
			else           // 그 외에
			{
				msg = AF.MC.GetString(Random.Range(295, 297));
			}	

			GetComponent<CharacterSpeak>().Speak(msg, 0.5f);
			StartCoroutine(ChestTalk());
			yield return new WaitForSeconds(1);
		}

		// Each pass starts a fresh Idle, so the loop continues as a single chain until
		// StopAllCoroutines ends it.
		StartCoroutine(Idle());
	}

	IEnumerator ChestTalk()
    {
        for (int i = 0; i < 2; i++)
        {
			GetComponent<SpriteRenderer>().sprite = Sprites[0];
			yield return new WaitForSeconds(0.3f);
			GetComponent<SpriteRenderer>().sprite = Sprites[1];
			yield return new WaitForSeconds(0.3f);
		}

		GetComponent<SpriteRenderer>().sprite = Sprites[0];
	}
}
