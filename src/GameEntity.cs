/*
 * Base asset with an id, a Name and a descriptin string.
 */
using UnityEngine;

public class GameEntity : ScriptableObject
{
    public int id;
    public string Name;
    public string descriptin;
}
