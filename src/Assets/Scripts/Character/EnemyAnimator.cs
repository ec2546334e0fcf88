/*
 * Plays an enemy's sprite frames on its SpriteRenderer. Animate_start stops any running loop, then
 * picks one of three: the looped battle stance, one pass of the attack frames followed by the
 * battle loop, or the first attack frame held still. Each frame lasts speed times RegulatSpeed
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// An enemy's sprite frames in battle, the small brother of CharacterAnimator.
public class EnemyAnimator : MonoBehaviour
{
    public int EnemyID;
    public bool BigBoss;
    public List<Sprite> Sprite_battle;//battle stance, looped
    public List<Sprite> Sprite_attack;//attack and skill frames
    public float RegulatSpeed = 0.2f;

    public void Animate_start(float speed, string Animation)
    {
        // Stopping first keeps two loops from writing the sprite at once; an unknown name only
        // stops the animation.
        StopAllCoroutines();
        switch (Animation)
        {
            case ("battle"):
            case ("skill_end"):
                StartCoroutine(AniIE_regular(speed, Sprite_battle));
                break;
            case ("attack"):
                StartCoroutine(AniIE_attack(speed));
                break;
            case ("skill_start"):
                Show(Sprite_attack, 0);
                break;
        }
    }

    IEnumerator AniIE_regular(float speed, List<Sprite> Spritelist)
    {
        for (int i = 0; ; i++)
        {
            Show(Spritelist, i);
            yield return new WaitForSeconds(speed * RegulatSpeed);
        }
    }

    IEnumerator AniIE_attack(float speed)
    {
        for (int i = 0; i < Sprite_attack.Count; i++)
        {
            Show(Sprite_attack, i);
            yield return new WaitForSeconds(speed * RegulatSpeed);
        }
        yield return AniIE_regular(speed, Sprite_battle);
    }

    void Show(List<Sprite> Spritelist, int frame)
    {
        if (Spritelist.Count > 0)
        {
            // The modulo wraps the endless counter: with 4 frames, i = 5 shows frame 1. An empty
            // list leaves the sprite unchanged.
            GetComponent<SpriteRenderer>().sprite = Spritelist[frame % Spritelist.Count];
        }
    }
}
