/*
 * Publishes the last awakened component through the static instance field.
 */
using UnityEngine;



public class FirebaseController : MonoBehaviour
{
    public static FirebaseController instance;

    private void Awake()
    {
        instance = this;
    }
}
