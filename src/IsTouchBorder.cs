/*
 * Logs the name of each collider that starts touching this object.
 */
using UnityEngine;

public class IsTouchBorder : MonoBehaviour
{
    void OnCollisionEnter2D(Collision2D collision)
    {
        Debug.Log("Col ==== >>> " + collision.collider.name);
    }

}
