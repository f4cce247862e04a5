/*
 * Destroys the parent object of anything that enters or leaves its trigger or starts or ends a
 * collision, so every such collider needs a parent.
 */
using UnityEngine;

public class Border : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        Destroy(other.transform.parent.gameObject);
    }

    private void OnCollisionEnter(Collision collision)
    {
        Destroy(collision.transform.parent.gameObject);
    }

    private void OnTriggerExit(Collider other)
    {
        Destroy(other.transform.parent.gameObject);
    }

    private void OnCollisionExit(Collision collision)
    {
        Destroy(collision.transform.parent.gameObject);
    }
}
