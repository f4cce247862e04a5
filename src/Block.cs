/*
 * Holds a block's wall renderers so callers can recolor every wall.
 */
using UnityEngine;

public class Block : MonoBehaviour
{
	public MeshRenderer[] Walls;
}
