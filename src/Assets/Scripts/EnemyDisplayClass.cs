/*
 * Plain data holder pairing an enemy ID with a magic value.
 */
using UnityEngine;

public class EnemyDisplayClass
{
    
    public int enmeyID;
    
    public int magic;
}
