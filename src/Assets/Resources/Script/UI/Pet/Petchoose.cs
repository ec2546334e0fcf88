/*
 * Chooses one of eight pet sprites: a random, different one each time the object is enabled, or a
 * neighbour through SetPet, which wraps 7 to 0 and 0 to 7.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Petchoose : MonoBehaviour
{
    public int PetID;
    public List<Sprite> PetSprites;
    public Image Pet;
    public void OnEnable()
    {
        SetRandomPet();
    }
    public void SetPet(int value)
    {
        PetID += value;
        if (PetID < 0)
        {
            PetID = 7;
        }
        else if (PetID > 7)
        {
            PetID = 0;
        }
        Pet.sprite = PetSprites[PetID];
    }
    public void SetRandomPet()
    {
        int previous = PetID;
        while (PetID == previous)
        {
            // Random.Range with ints excludes 8, giving 0 to 7; the loop keeps the new pet
            // different from the previous one.
            PetID = Random.Range(0, 8);
        }
        Pet.sprite = PetSprites[PetID];
    }
}
