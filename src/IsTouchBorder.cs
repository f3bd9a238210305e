using UnityEngine;

public class IsTouchBorder : MonoBehaviour
{
    /// <summary>
    /// This only logs the name of the collider that was hit.
    /// </summary>
    void OnCollisionEnter2D(Collision2D collider2D)
    {
        Debug.Log("Col ==== >>> " + collider2D.collider.name);
    }

}
