/*
 * Masks listed words in a string with asterisks. The word list is read once from BadWord.txt in
 * StreamingAssets into a static array shared by every instance; until that load succeeds,
 * CheckBadWord returns its input unchanged.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BWTest : MonoBehaviour
{
    static string[] SentiWords;

    IEnumerator LoadWWW()
    {
        WWW www;

        if (Application.platform == RuntimePlatform.Android)
        {
            www = new WWW(Application.streamingAssetsPath + "/BadWord.txt");
        }
        else
        {
            www = new WWW("file://" + Application.streamingAssetsPath + "/BadWord.txt");
        }

        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            // Entries may be separated by the Chinese enumeration comma, an ASCII comma or a
            // newline; empty pieces are skipped during checking.
            SentiWords = www.text.Split('、', ',', '\n');
        }
    }


    // Use this for initialization
    void Start()
    {
        if (SentiWords == null)
        {
            StartCoroutine("LoadWWW");
        }
    }

    public static string CheckBadWord(string t)
    {
        if (SentiWords == null)
        {
            return t;
        }
        for (int i = 0; i < SentiWords.Length; i++)
        {
            if (SentiWords[i] == "" || SentiWords[i] == null)
            {
                continue;
            }
            else
            {
                if (t.Contains(SentiWords[i]) || t == SentiWords[i])
                {
                    Debug.Log("包含敏感词汇:" + SentiWords[i] + "," + "需要进行替换");
                    //把所有敏感词汇替换成*
                    int length = SentiWords[i].ToCharArray().Length;
                    string stars = "";
                    for (int q = 0; q < length; q++)
                    {
                        stars = stars + "*";

                    }
                    Debug.Log(t.Replace(SentiWords[i], stars));
                    t = t.Replace(SentiWords[i], stars);

                }
                t = t.Replace(SentiWords[i], "*");
            }
        }

        //返回最终过滤掉的名字
        return t;

    }
}
