/*
 * Animates a menu background of moving blocks. At start, each listed block gets one random
 * material on all of its walls. On every physics step, each live block is shifted by BlocksSpeed
 * and destroyed ones are removed from the list. A step counter spawns a new block at the spawn
 * point each time it reaches the interval derived from BlocksSpeed.z.
 */
using System.Collections.Generic;

using UnityEngine;

public class MenuLevel : MonoBehaviour
{
    public GameObject BlockPrefab;
    public GameObject PointSpawnBlocks;
    public List <Block> BlockObjects;
    public Vector3 BlocksSpeed;
    public Material[] Materials;
    int stepsSinceSpawn = 0;

    void Start()
    {
        // Restores normal time so FixedUpdate runs even if time was paused when this scene loaded.
        Time.timeScale = 1;

        //Смена материала у блоков
        for (int a = 0; a < BlockObjects.Count; a++)
        {
            // One material is drawn per block and shared by all of its walls.
            Material m = Materials[Random.Range(0, Materials.Length)];

            for (int q = 0; q < (BlockObjects[a].Walls.Length); q++)
            {
                BlockObjects[a].Walls[q].material = m;
            }
        }
    }

    private void FixedUpdate()
    {
        stepsSinceSpawn++;

        //Перемещение блоков
        for (int a = 0; a < BlockObjects.Count; a++)
        {
            if(BlockObjects[a] != null)
            {
                BlockObjects[a].transform.position = BlockObjects[a].transform.position - BlocksSpeed;
            }
            else
            {
                // Destroyed blocks are dropped from the list; the next block takes this index, so it is
                // looked at again.
                BlockObjects.Remove(BlockObjects[a]);
                a--;
            }            
        }

        // Spawns at a fixed distance apart: with BlocksSpeed.z = 0.5 the interval is (int)(70 /
        // 0.5) = 140 steps, and 140 steps at 0.5 units each is 70 units.
        if (stepsSinceSpawn == (int)(70 / BlocksSpeed.z))
        {
            stepsSinceSpawn = 0;
            SpawnBlock();
        }
    }

    private void SpawnBlock()
    {
        GameObject block = Instantiate(BlockPrefab, PointSpawnBlocks.transform.position, Quaternion.identity);
        Block component = block.GetComponent<Block>();

        Material m = Materials[Random.Range(0, Materials.Length)];
        for (int a = 0; a < (component.Walls.Length); a++)
        {
            component.Walls[a].material = m;
        }

        BlockObjects.Add(component);
    }
}
