/*
 * Pause menu. Enabling it sets timeScale to 0 and hides the save indicators. Each button handler
 * returns early while a save started from this menu is running. Save starts Saveact, which calls
 * AF.User.SaveAll, waits each frame until AF.User.saving clears, then shows the finished text and
 * freezes time again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Purse : MonoBehaviour
{
	public GameObject SettingUI;
	public GameObject Ask;
	public GameObject save;
	public GameObject SaveCom;
	/// <summary>
	/// True only while Saveact runs; it blocks Resume, Setting, ActAsk, Quit and Exit.
	/// </summary>
	private bool saving;
	public Text SaveText;
	public AutoSave AS;
	public GameObject SaveFinish;
	void OnEnable()
	{
		SaveFinish.SetActive(false);
		SaveCom.SetActive(false);
		Time.timeScale = 0;
		saving = false;
	}
	public void Resume()
	{
		if (saving)
		{
			return;
		}
		// Restores the stored game speed, falling back to 1 when it is 0 so closing the menu does
		// not leave time frozen.
		Time.timeScale = AF.MC.currentspeed;
		if (AF.MC.currentspeed == 0)
		{
			Time.timeScale = 1;
			AF.MC.currentspeed = 1;
		}
		gameObject.SetActive(false);
	}

	public void Setting()
	{
		if (saving)
		{
			return;
		}
		SettingUI.SetActive(true);
	}
    public void ActAsk(int i)
    {
        if (saving)
        {
            return;
        }
        Ask.SetActive(true);
        Ask.GetComponent<QuitAsk>().Reset(i);
    }
    public void Quit()
    {
        if (saving)
        {
            return;
        }
        SceneManager.LoadScene("Start");
    }

    public void Exit()
    {
        if (saving)
        {
            return;
        }
        AF.MC.AllowQuiting = true;
        Application.Quit();
    }

    public void Save()
	{
		// Both Save and Saveact check AF.User.saving, so a save already running is not started a
		// second time.
		if (AF.User.saving)
		{
			return;
		}
		StartCoroutine(Saveact());
	}

    private void SaveFinished()
	{
		SaveText.text = AF.MC.GetString(331);
	}

	IEnumerator Saveact()
	{
		if (AF.User.saving)
		{
			yield break;
		}
		saving = true;
		Time.timeScale = 1;
		SaveCom.SetActive(true);
		SaveText.text = AF.MC.GetString(330);
		save.SetActive(true);
		AF.User.SaveAll();
		while(AF.User.saving)
		{
			yield return null;
		}
		SaveFinish.SetActive(true);
		
		SaveText.text = AF.MC.GetString(331);
		save.SetActive(false);
		Time.timeScale = 0;
		saving = false;
	}
}
