/*
 * Plays a sprite-sheet animation on the renderer's _MainTex: Play scales the texture to one tile,
 * then steps the offset through all tileX by tileY tiles at framerate per second, row by row from
 * the top-left tile. With loop set it pauses delaytime between cycles; without it, it stops
 * showing the last tile.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Frame animations.
/// frame Animation Script
/// 帧动画类
///在properties中设置好 行high 与 列 column 即Tiles，和动画播放FPS（每秒帧数）
/// </summary>
public class FrameAnimation : MonoBehaviour
{
    public int tileX = 1;
    public int tileY = 1;
    public float framerate = 12.0f;
    public float delaytime;
    public bool loop;

    private List<Vector2> offsetArray;
    private float secPerFrame = 0f;
    private int r;
    private int c;
    private int count;
    private float timet = 0f;

    // Use this for initialization
    private void Start()
    {
        StartCoroutine(Play());
    }

    public IEnumerator Play()
    {
        offsetArray = new List<Vector2>();
        // framerate must be above zero; 12 gives about 0.083 seconds per tile.
        secPerFrame = 1.0f / framerate;

        gameObject.GetComponent<Renderer>().material.SetTextureScale("_MainTex", new Vector2(1.0f / tileX, 1.0f / tileY));
        // UV y grows upward, so row 0 takes the highest offset: with 2 by 2 tiles the order is (0,
        // 0.5), (0.5, 0.5), (0, 0), (0.5, 0).
        for (r = 0; r < tileY; ++r)
            for (c = 0; c < tileX; ++c)
                offsetArray.Add(new Vector2(c * 1.0f / tileX, (tileY - 1 - r) * 1.0f / tileY));
        count = 0;
        timet = 0f;
        while (true)
        {
            for (count = 0; count < tileY * tileX; ++count)
            {
                Vector2 texOffset = offsetArray[count];
                gameObject.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", texOffset);
                if (count == tileY * tileX - 1)
                {
                    timet += secPerFrame;
                    yield return new WaitForSeconds(secPerFrame);
                    break;
                }
                else
                {
                    timet += secPerFrame;
                    yield return new WaitForSeconds(secPerFrame);
                }
            }
            if (loop)
            {
                timet += delaytime;
                yield return new WaitForSeconds(delaytime);
                timet = 0;
            }
            else
                break;
        }
    }
}
