/*
 * Every ten minutes, saves all user data on a background thread while showing the save object, as
 * long as auto-save is on. An "Auto" value of 0, the default written on first run, turns auto-save
 * on.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;


public class AutoSave : MonoBehaviour
{
    public GameObject save;

    public bool Saved;

    public bool AutoSaveActive;
    void Start()
    {
        Act();
    }
    void Act()
    {
        if(!PlayerPrefs.HasKey("Auto"))
        {
            PlayerPrefs.SetInt("Auto", 0);
        }

        if(PlayerPrefs.GetInt("Auto") == 0)
        {
            AutoSaveActive = true;
        }


        StartCoroutine(Timer());
    }


    IEnumerator Timer()
    {
        yield return new WaitForSeconds(10 * 60);
        // A save already in progress postpones this one by a full ten minutes, while a disabled
        // auto-save ends the timer chain for good.
        if(AF.User.saving)
        {
            StartCoroutine(Timer());
            yield break;
        }
        if (!AutoSaveActive)
            yield break;

        save.SetActive(true);

        AF.User.saving = true;
        Thread thr = new Thread(new ThreadStart(AF.User.SaveAll));
        thr.Start();

        while (thr.IsAlive)
        {
            yield return null;
        }
        save.SetActive(false);
        StartCoroutine(Timer());
    }

}
