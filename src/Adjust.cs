/*
 * Reads the sprite's UV array on start and overwrites the x of its first four entries; with the
 * defaults they become 0.5, 0.6, 0.8 and 0.7.
 */
using UnityEngine;

public class Adjust : MonoBehaviour {

    public SpriteRenderer sprite;
    public Vector2[] uvs;
    public float offset = 0.1f;
    public float width = 0.2f;
    // Use this for initialization
    void Start()
    {
        uvs = sprite.sprite.uv;
        uvs[0].x = 0.5f;
        uvs[1].x = 0.5f + offset;
        uvs[2].x = 0.5f + offset + width;
        uvs[3].x = 0.5f + width;
    }

}
