/*
 * On Awake, links this object's Terrain to the four assigned neighbours as adjacent tiles; it does
 * nothing without a Terrain.
 */
using UnityEngine;

public class TerrainNeighbors : MonoBehaviour
{
    private Terrain terrain;
    public Terrain left;
    public Terrain top;
    public Terrain right;
    public Terrain bottom;

    void Awake()
    {
        terrain = GetComponent<Terrain>();
        if (terrain)
        {
            terrain.SetNeighbors(left, top, right, bottom);
        }
    }
}
