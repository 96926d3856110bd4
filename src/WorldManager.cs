using UnityEngine;

/// <summary>
/// Sits on the "World" GameObject, the parent of the ball and of every barricade.
/// </summary>
public class WorldManager : MonoBehaviour
{
    public enum WorldType { NORMAL, NATURAL, TECHNO, WHITE, BLACK, HUMAN, JAPAN, CYBER }

    public static WorldManager instance;

    public WorldType worldType;

    void Awake()
    {
        instance = this;
    }
}
