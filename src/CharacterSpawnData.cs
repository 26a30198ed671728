/*
 * Asset describing one spawnable character: wit cost, class, health from one to five, movement,
 * description and ability text.
 */
using UnityEngine;
using Parse;


public class CharacterSpawnData : ScriptableObject
{
    public int cost;
    public PawnClass role;
    [Range(1, 5)]
    public int health;

    [Multiline]
    public string description;

    public int movement;
    public string ability;
    public string iconAbility;
}
