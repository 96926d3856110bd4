using UnityEngine;

/// <summary>
/// Sits on a barricade's child collider and hands its hits to the nearest BarricadeBase above it.
/// </summary>
public class BarricadeChildCollider : MonoBehaviour
{
    void OnCollisionEnter2D(Collision2D collision)
    {
        for (Transform parent = transform.parent; parent != null; parent = parent.parent)
        {
            BarricadeBase barricade = parent.GetComponent<BarricadeBase>();
            if (barricade != null)
            {
                barricade.OnChildOnCollisionEnter2D(collision);
                return;
            }
        }
    }
}
