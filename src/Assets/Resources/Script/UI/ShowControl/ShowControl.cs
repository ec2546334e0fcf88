/*
 * Runs the new-game sequence: name and boss choice, pet choice, then a timed cutscene before the
 * AF scene is loaded. Start reads the language column and sets up a fresh user record. SelectSex
 * fills that record and moves to the pet page, and SelectPet saves it and starts the Stage
 * coroutine. Stage only sets flags and calls other objects, and Update turns those flags into
 * per-frame work: map drift, the map's return to the origin, and alpha fades of Stuff and the
 * boss. The scene ends through close, either at the end of Stage or from Skip.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShowControl : MonoBehaviour
{
    public string cn;
    public List<GameObject> Boss;
    public List<GameObject> Particals;
    public List<Speak> CSs;
    public GameObject boss;
    public GameObject Stuff;
    public GameObject Canvas;
    public Image Image;
    public GameObject Text;
    MyDbpass_User User;
    public GameObject map;
    /// <summary>
    /// Shared system tables; Language() and NewGameLines() are indexed as [line][language].
    /// </summary>
    private MyDbpass_Sys Sys { get => MyDbpass_Sys.instance; }
    /// <summary>
    /// MapMove drives the map toward a corner. Mapreset drives it back to the origin, and while it
    /// is set Update skips everything else.
    /// </summary>
    private bool MapMove = false;
    private Vector3 OldPosition;
    private Vector3 NewPosition;
    private bool Mapreset = false;
    /// <summary>
    /// Fade flags read by Update each frame; each flag clears itself once alpha reaches its end
    /// value.
    /// </summary>
    private bool fade = false;
    private bool show = false;
    private bool showboss = false;
    private bool fadeboss = false;
    /// <summary>
    /// Index into Boss, set by SelectSex from whichever SexFrame is active.
    /// </summary>
    private int BossID;
    /// <summary>
    /// Column index for the Sys text tables, read from the language0 preference in Start.
    /// </summary>
    private int language;
    public List<GameObject> SexFrame;
    public InputField inputfield;
    public List<string> DBname;
    public List<GameObject> Pages;
    public List<Text> texts;
    public Petchoose PC;
    public AudioSource BGmusic, Button, Explore0, Explore1;
    public Text t;
    public GameObject Loading;
    private void Start()
    {
        language = PlayerPrefs.GetInt("language0");
        User = new MyDbpass_User(PlayerPrefs.GetInt("Player"));
        User.user = new User();
        for (int a = 0; a < texts.Count; a++)
        {
            texts[a].text = Sys.Language()[209 + a][language];
        }
        t.text = Sys.Language()[173][language];
        // The panel holding t stays hidden until Stage starts.
        t.transform.parent.gameObject.SetActive(false);
        ResetAudio();
    }
    private void Update()
    {
        // Return to the origin: the direction is the sign on each axis from OldPosition to zero,
        // at 4 units a second. The map snaps to exactly zero once both axes are within ±2.
        if (Mapreset)
        {
            int x = 0;
            int y = 0;
            if (NewPosition.x > OldPosition.x)
            {
                x = 1;
            }
            else if (NewPosition.x == OldPosition.x)
            {
                x = 0;
            }
            else
            {
                x = -1;
            }
            if (NewPosition.y > OldPosition.y)
            {
                y = 1;
            }
            else if (NewPosition.y == OldPosition.y)
            {
                y = 0;
            }
            else
            {
                y = -1;
            }
            map.transform.Translate(new Vector3(x, y, 0) * 4 * Time.deltaTime);
            if (map.transform.position.x <= 2 && map.transform.position.x >= -2 && map.transform.position.y <= 2 && map.transform.position.y >= -2)
            {
                map.transform.position = Vector3.zero;
                Mapreset = false;
            }
            // Returning here skips the corner drift and every fade for this frame, so fades set
            // while the map is resetting wait until it is centred.
            return;
        }
        // Corner drift runs at 4 units a second. Unlike the reset, a leg ends when any single axis
        // reaches ±32, and a new corner is picked at once. For example, from the origin toward
        // (32, -32) both axes move and the leg ends after 8 seconds.
        if (MapMove)
        {
            int x = 0;
            int y = 0;
            if (NewPosition.x > OldPosition.x)
            {
                x = 1;
            }
            else if (NewPosition.x == OldPosition.x)
            {
                x = 0;
            }
            else
            {
                x = -1;
            }
            if (NewPosition.y > OldPosition.y)
            {
                y = 1;
            }
            else if (NewPosition.y == OldPosition.y)
            {
                y = 0;
            }
            else
            {
                y = -1;
            }
            map.transform.Translate(new Vector3(x, y, 0) * 4 * Time.deltaTime);
            if (map.transform.position.x <= -32 || map.transform.position.x >= 32 || map.transform.position.y <= -32 || map.transform.position.y >= 32)
            {
                MapMove = false;
                SetMapMove();
            }
        }
        // Alpha changes by 1 a second, so a full fade takes about one second; the end value also
        // resets the colour to white.
        if (fade)
        {
            Stuff.GetComponent<SpriteRenderer>().color -= new Color(0f, 0f, 0f, 1f) * Time.deltaTime;
            if (Stuff.GetComponent<SpriteRenderer>().color.a <= 0f)
            {
                Stuff.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
                fade = false;
            }
        }
        if (show)
        {
            Stuff.GetComponent<SpriteRenderer>().color += new Color(0f, 0f, 0f, 1f) * Time.deltaTime;
            if (Stuff.GetComponent<SpriteRenderer>().color.a >= 1f)
            {
                Stuff.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
                show = false;
            }
        }
        // The boss fades act on the boss field, which Stage replaces with the spawned instance
        // before it sets these flags.
        if (showboss)
        {
            boss.GetComponent<SpriteRenderer>().color += new Color(0f, 0f, 0f, 1f) * Time.deltaTime;
            if (boss.GetComponent<SpriteRenderer>().color.a >= 1f)
            {
                boss.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
                showboss = false;
            }
        }
        if (fadeboss)
        {
            boss.GetComponent<SpriteRenderer>().color -= new Color(0f, 0f, 0f, 1f) * Time.deltaTime;
            if (boss.GetComponent<SpriteRenderer>().color.a <= 0f)
            {
                boss.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
                fadeboss = false;
            }
        }
    }
    /// <summary>
    /// The cutscene timeline. Each yield is a pause in seconds, and each step only starts motion,
    /// speech or fades that Update and other components carry out. It expects at least six
    /// Particals, three CSs, NewGameLines rows 0 to 17, and a Boss entry for BossID.
    /// </summary>
    private IEnumerator Stage()
    {
        t.transform.parent.gameObject.SetActive(true);
        CreateText(0);
        Particals[0].SetActive(true);
        SetMapMove();
        yield return new WaitForSeconds(4f);

        CreateText(1);
        yield return new WaitForSeconds(4f);

        CreateText(2);
        yield return new WaitForSeconds(4f);

        CreateText(3);
        yield return new WaitForSeconds(4f);

        CreateText(4);
        yield return new WaitForSeconds(4f);

        CreateText(5);
        yield return new WaitForSeconds(4f);

        CreateText(6);
        // From here the map heads back to the origin, and Update ignores the fade flags until it
        // arrives.
        ResetMap();
        yield return new WaitForSeconds(4f);

        CreateText(7);
        yield return new WaitForSeconds(4f);

        CharacterAnimator StuffCA = Stuff.GetComponent<CharacterAnimator>();
        Self_randommove StuffSR = Stuff.GetComponent<Self_randommove>();
        StuffCA.Animate_start(1f, "back");
        StuffSR.speed = 0.5f;
        StuffSR.Move(new Vector3(5, -150, 0));
        yield return new WaitForSeconds(2f);

        StuffCA.Animate_start(1f, "left");
        yield return new WaitForSeconds(1f);

        StuffCA.Animate_start(1f, "right");
        yield return new WaitForSeconds(1f);

        StuffSR.speed = 2;
        StuffSR.Move(new Vector3(20, -150, 0));
        yield return new WaitForSeconds(1f);

        StuffCA.Animate_start(1f, "back");
        yield return new WaitForSeconds(0.5f);

        StuffCA.Animate_start(1f, "BackIdle");
        yield return new WaitForSeconds(0.25f);

        // Speech bubbles use NewGameLines rows 12 to 17. Each one is removed with DestroySpeek
        // before the next one on the same Speak, since Speaking starts a new bubble without
        // removing the old one.
        CSs[0].Speaking(Sys.NewGameLines()[12][language], 1, true, Canvas);
        yield return new WaitForSeconds(3f);

        CSs[0].DestroySpeek();
        Stuff.GetComponent<Speak>().Speaking("...", 1, true, Canvas);
        yield return new WaitForSeconds(2f);

        Stuff.GetComponent<Speak>().DestroySpeek();
        StuffCA.Animate_start(1f, "left");
        StuffSR.Move(new Vector3(5, -150, 0));
        yield return new WaitForSeconds(0.5f);

        StuffCA.Animate_start(1f, "back");
        // Stuff fades out over about a second, is then moved to (5, -82), and fades back in
        // through show.
        fade = true;
        yield return new WaitForSeconds(2f);

        Stuff.transform.position = new Vector3(5, -82, 0);
        StuffSR.Move(new Vector3(5, -76, 0));
        show = true;
        yield return new WaitForSeconds(1f);

        StuffCA.Animate_start(1f, "BackIdle");
        CSs[0].DestroySpeek();
        Stuff.GetComponent<Speak>().Speaking("...", 1, true, Canvas);
        yield return new WaitForSeconds(2f);

        Stuff.GetComponent<Speak>().DestroySpeek();
        StuffCA.Animate_start(1f, "back");
        StuffSR.speed = 1;
        StuffSR.Move(new Vector3(5, -23, 0));
        yield return new WaitForSeconds(2f);

        StuffCA.Animate_start(1f, "left");
        yield return new WaitForSeconds(1f);

        StuffCA.Animate_start(1f, "right");
        yield return new WaitForSeconds(1f);

        StuffSR.speed = 2;
        StuffSR.Move(new Vector3(20, -23, 0));
        yield return new WaitForSeconds(1f);

        StuffCA.Animate_start(1f, "back");
        yield return new WaitForSeconds(0.5f);

        StuffCA.Animate_start(1f, "BackIdle");
        yield return new WaitForSeconds(0.25f);

        CSs[1].Speaking(Sys.NewGameLines()[13][language], 1, true, Canvas);
        yield return new WaitForSeconds(3f);

        CSs[1].DestroySpeek();
        Stuff.GetComponent<Speak>().Speaking("...", 1, true, Canvas);
        yield return new WaitForSeconds(2f);

        Stuff.GetComponent<Speak>().DestroySpeek();
        StuffCA.Animate_start(1f, "left");
        StuffSR.Move(new Vector3(5, -23, 0));
        yield return new WaitForSeconds(0.5f);

        StuffCA.Animate_start(1f, "back");
        fade = true;
        yield return new WaitForSeconds(1f);

        PlayAudio(Explore0);
        yield return new WaitForSeconds(0.5f);

        yield return new WaitForSeconds(0.5f);
        Particals[3].SetActive(true);
        PlayAudio(Explore1);
        CSs[2].Speaking(Sys.NewGameLines()[14][language], 1, true, Canvas);
        yield return new WaitForSeconds(1f);

        PlayAudio(Explore0);
        yield return new WaitForSeconds(0.5f);

        yield return new WaitForSeconds(0.5f);
        PlayAudio(Explore1);
        CSs[2].DestroySpeek();
        CSs[2].Speaking(Sys.NewGameLines()[15][language], 1, true, Canvas);
        yield return new WaitForSeconds(1f);

        PlayAudio(Explore0);
        yield return new WaitForSeconds(0.5f);

        yield return new WaitForSeconds(0.5f);
        PlayAudio(Explore1);
        CSs[2].DestroySpeek();
        CSs[2].Speaking(Sys.NewGameLines()[16][language], 1, true, Canvas);
        yield return new WaitForSeconds(1f);

        PlayAudio(Explore0);
        yield return new WaitForSeconds(0.5f);

        yield return new WaitForSeconds(0.5f);
        PlayAudio(Explore0);
        CSs[2].DestroySpeek();
        CSs[2].Speaking(Sys.NewGameLines()[17][language], 1, true, Canvas);
        yield return new WaitForSeconds(1f);

        PlayAudio(Explore0);
        yield return new WaitForSeconds(0.5f);

        yield return new WaitForSeconds(0.5f);
        PlayAudio(Explore0);
        yield return new WaitForSeconds(1f);

        CSs[2].DestroySpeek();
        Particals[1].SetActive(true);
        Particals[2].SetActive(true);
        // The boss is spawned fully transparent so that showboss can fade it in over about a
        // second.
        boss = Instantiate(Boss[BossID], new Vector3(5, -23, 0), Quaternion.identity);
        boss.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
        showboss = true;
        CharacterAnimator BossCA = boss.GetComponent<CharacterAnimator>();
        Self_randommove BossSR = boss.GetComponent<Self_randommove>();
        yield return new WaitForSeconds(1f);

        BossCA.Animate_start(1f, "surprise");
        yield return new WaitForSeconds(1f);

        PlayAudio(Explore0);
        yield return new WaitForSeconds(0.5f);

        yield return new WaitForSeconds(0.5f);
        PlayAudio(Explore0);
        BossCA.Animate_start(1f, "front");
        BossSR.speed = 1;
        BossSR.Move(new Vector3(5, -76, 0));
        yield return new WaitForSeconds(1f);
        PlayAudio(Explore0);

        StuffCA.Animate_start(1f, "front");
        Stuff.transform.position = new Vector3(5, -13, 0);
        StuffSR.Move(new Vector3(5, -23, 0));
        show = true;
        yield return new WaitForSeconds(1f);

        PlayAudio(Explore1);
        StuffCA.Animate_start(1f, "FrontIdle");
        BossCA.Animate_start(1f, "FrontIdle");
        // fadeboss and the later showboss reuse the same boss object: it fades out, is moved to
        // (5, -140), then fades back in.
        fadeboss = true;
        yield return new WaitForSeconds(1f);

        PlayAudio(Explore0);
        StuffCA.Animate_start(1f, "pose");
        yield return new WaitForSeconds(1f);

        boss.transform.position = new Vector3(5, -140, 0);
        showboss = true;
        BossSR.Move(new Vector3(5, -150, 0));
        yield return new WaitForSeconds(1f);

        StuffCA.Animate_start(1f, "front");
        StuffSR.Move(new Vector3(5, -76, 0));
        BossCA.Animate_start(1f, "surprise");
        yield return new WaitForSeconds(1f);

        BossCA.Animate_start(1f, "front");
        BossSR.Move(new Vector3(5, -268, 0));
        yield return new WaitForSeconds(1f);

        fade = true;
        CreateText(8);
        // Stop ends emission while the particle objects stay active.
        Particals[0].GetComponent<ParticleSystem>().Stop();
        yield return new WaitForSeconds(4f);

        Particals[4].SetActive(true);
        CreateText(9);
        Particals[1].GetComponent<ParticleSystem>().Stop();
        Particals[2].GetComponent<ParticleSystem>().Stop();
        Particals[3].GetComponent<ParticleSystem>().Stop();
        Particals[5].SetActive(true);
        yield return new WaitForSeconds(4f);

        CreateText(10);
        Stuff.transform.position = new Vector3(5, -140, 0);
        StuffSR.Move(new Vector3(5, -150, 0));
        show = true;
        StuffCA.Animate_start(1f, "FrontIdle");
        yield return new WaitForSeconds(1f);

        StuffCA.Animate_start(1f, "pose");
        yield return new WaitForSeconds(2f);

        StuffCA.Animate_start(1f, "front");
        StuffSR.Move(new Vector3(5, -268, 0));
        yield return new WaitForSeconds(1f);

        CreateText(11);
        yield return new WaitForSeconds(4f);

        // Gives the Image animator four seconds after exit is set before close runs.
        Image.GetComponent<Animator>().SetBool("exit", true);
        yield return new WaitForSeconds(4f);

        close();
    }
    /// <summary>
    /// Spawns a caption from NewGameLines row n under Canvas. The row uses the language column
    /// cached in Start, while the font check rereads the preference and forces size 20 only when it
    /// is 0. Any exception, such as a missing row, is logged and the caption is skipped, so Stage
    /// carries on.
    /// </summary>
    private void CreateText(int n)
    {
        try
        {
            int currentLanguage = PlayerPrefs.GetInt("language0");
            string line = Sys.NewGameLines()[n][language];

            GameObject g = Instantiate(Text, Vector3.zero, Quaternion.identity);
            g.transform.SetParent(Canvas.transform);
            g.GetComponent<Text>().text = line;
            if (currentLanguage == 0)
            {
                g.GetComponent<Text>().fontSize = 20;
            }
        }
        catch
        {
            Debug.Log("New Game createText fail text number" + n);
        }
    }
    /// <summary>
    /// Picks a random corner (±32, ±32) other than the map's exact current position, and starts
    /// drift from where the map is now.
    /// </summary>
    private void SetMapMove()
    {
        OldPosition = map.transform.position;
        NewPosition = OldPosition;
        while (NewPosition == OldPosition)
        {
            switch (UnityEngine.Random.Range(0, 4))
            {
                case 0:
                    NewPosition = new Vector3(32, 32, 0);
                    break;
                case 1:
                    NewPosition = new Vector3(-32, 32, 0);
                    break;
                case 2:
                    NewPosition = new Vector3(32, -32, 0);
                    break;
                case 3:
                    NewPosition = new Vector3(-32, -32, 0);
                    break;
            }
        }
        MapMove = true;
    }
    /// <summary>
    /// Switches from corner drift to the return leg; OldPosition is taken from the map's current
    /// position, so the direction in Update points toward the origin.
    /// </summary>
    private void ResetMap()
    {
        MapMove = false;
        OldPosition = map.transform.position;
        NewPosition = Vector3.zero;
        Mapreset = true;
    }
    private void close()
    {
        Loading.SetActive(true);
        Loading.GetComponent<Loading>().Onload("AF");
        BGmusic.volume = 0;
    }
    /// <summary>
    /// Confirms the first page. It needs a non-empty name, and it sets BossID to 0 or 1 when one of
    /// the first two SexFrame objects is active; if neither is active, both IDs keep their current
    /// values. A null result from CheckDirtyWord aborts and leaves the page open, though playerName
    /// and the boss ID are already written. Nothing is saved until SelectPet.
    /// </summary>
    public void SelectSex()
    {
        if (string.IsNullOrEmpty(inputfield.text)) return;
        if (SexFrame[0].activeSelf)
        {
            User.user.BossID = 0;
            BossID = 0;
        }
        else if (SexFrame[1].activeSelf)
        {
            User.user.BossID = 1;
            BossID = 1;
        }
        User.user.playerName = PlatFormPointer.pf.CheckDirtyWord(inputfield.text);
        if (User.user.playerName == null)
        {
            return;
        }
        User.user.money = 0;
        User.user.tutorial = 0;
        Pages[0].SetActive(false);
        Pages[1].SetActive(true);
    }
    /// <summary>
    /// Writes the CheckDirtyWord result back into the field, so the field shows whatever that call
    /// returns.
    /// </summary>
    public void CheckInput()
    {
        inputfield.text = PlatFormPointer.pf.CheckDirtyWord(inputfield.text);
    }
    /// <summary>
    /// Confirms the second page. It stores the pet, saves the whole user record, sets enter on the
    /// first Animator found on Canvas or its children, and starts Stage. It must come after
    /// SelectSex, which supplies the BossID used for the boss spawned in Stage.
    /// </summary>
    public void SelectPet()
    {
        User.user.PetID = PC.PetID;
        User.SaveAll();
        Pages[1].SetActive(false);
        Canvas.GetComponentInChildren<Animator>().SetBool("enter", true);
        StartCoroutine(Stage());
    }
    /// <summary>
    /// Background music volume comes from the music preference; close sets it to 0.
    /// </summary>
    public void ResetAudio()
    {
        BGmusic.volume = PlayerPrefs.GetFloat("music");
    }
    public void ButtonClick()
    {
        Button.volume = PlayerPrefs.GetFloat("sfx");
        Button.Play();
    }
    /// <summary>
    /// Volume is reread from the sfx preference on every play, so a changed setting applies to the
    /// next sound.
    /// </summary>
    public void PlayAudio(AudioSource AS)
    {
        AS.volume = PlayerPrefs.GetFloat("sfx");
        AS.Play();
    }
    /// <summary>
    /// Ends the intro at once, through the same path as the end of Stage.
    /// </summary>
    public void Skip()
    {
        close();
    }
}
