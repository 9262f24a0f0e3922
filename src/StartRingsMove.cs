/*
 * Pulses three rings in turn. Each coroutine waits index + 1 seconds, so the rings start at 1, 2
 * and 3 s. Each cycle grows a ring from 0.01 to 0.1 while fading it from alpha 0.6, then resets it
 * and repeats forever. The counter array links the two: Move sets an entry to 1, ScaleTo brings it
 * to 0 when the growth ends, and that lets Move start the next cycle. OnEnable resets scale and
 * alpha and starts a Move for every ring.
 */
using UnityEngine;
using System.Collections;

public class StartRingsMove : MonoBehaviour
{
    public Transform[] ring = new Transform[3];
    public SpriteRenderer[] sprite = new SpriteRenderer[3];
    int[] counter = new int[3];
    // Use this for initialization
    void OnEnable()
    {
        for (int i = 0; i < ring.Length; ++i)
        {
            sprite[i].color = new Color(1, 1, 1, 0);
            ring[i].localScale = new Vector3(0.01f, 0.01f, 0.01f);
            StartCoroutine(Move(i));
        }
    }

    /// <summary>
    /// delayTime serves as both the delay in seconds and the ring index.
    /// </summary>
    IEnumerator Move(int delayTime)
    {
        yield return new WaitForSeconds(delayTime + 1);

        sprite[delayTime].color = new Color(1, 1, 1, 0.6f);
        float alpha = 0.6f;
        for (; ; )
        {
            counter[delayTime] = 1;
            StartCoroutine(ScaleTo(ring[delayTime], 0.1f, 0.03f, delayTime));
            StartCoroutine(FadeTo(delayTime, 0.01f, alpha));
            alpha = 0;
            // Only the scale coroutine is waited for. The fade may still be running when the cycle
            // resets.
            while (counter[delayTime] > 0)
                yield return null;
            ring[delayTime].localScale = new Vector3(0.01f, 0.01f, ring[delayTime].localScale.z);
            sprite[delayTime].color = new Color(1, 1, 1, 0.6f);
            alpha = 0.6f;
        }
    }

    IEnumerator ScaleTo(Transform scaleObject, float scale, float speed, int counterNum)
    {
        bool turned;
        if (scaleObject.localScale.x < 0)
            turned = true;
        else
            turned = false;
        if (!turned)
        {
            if (scale - scaleObject.localScale.x > 0)
            {
                // Each step adds speed × deltaTime but waits at least 0.01 s, so how fast a ring
                // grows depends on the frame rate. At 0.03 and 60 fps, a step adds about 0.0005,
                // and growing from 0.01 to 0.1 takes about 180 steps.
                while (scaleObject.localScale.x < scale)
                {
                    scaleObject.localScale += new Vector3(speed * Time.deltaTime, speed * Time.deltaTime, 0);
                    yield return new WaitForSeconds(0.01f);
                }
                scaleObject.localScale = new Vector3(scale, scale, scaleObject.localScale.z);
            }
            else if (scale - scaleObject.localScale.x < 0)
            {
                while (scaleObject.localScale.x > scale)
                {
                    scaleObject.localScale -= new Vector3(speed * Time.deltaTime, speed * Time.deltaTime, 0);
                    yield return new WaitForSeconds(0.01f);
                }
                scaleObject.localScale = new Vector3(scale, scale, scaleObject.localScale.z);
            }
        }
        else
        {
            // A negative x scale is treated as mirrored. Progress is tracked on y, and x is kept
            // negative.
            if (scale - scaleObject.localScale.y > 0)
            {
                while (scaleObject.localScale.y < scale)
                {
                    scaleObject.localScale += new Vector3(-speed * Time.deltaTime, speed * Time.deltaTime, 0);
                    yield return new WaitForSeconds(0.01f);
                }
                scaleObject.localScale = new Vector3(-scale, scale, scaleObject.localScale.z);
            }
            else if (scale - scaleObject.localScale.y < 0)
            {
                while (scaleObject.localScale.y > scale)
                {
                    scaleObject.localScale -= new Vector3(-speed * Time.deltaTime, speed * Time.deltaTime, 0);
                    yield return new WaitForSeconds(0.01f);
                }
                scaleObject.localScale = new Vector3(-scale, scale, scaleObject.localScale.z);
            }
        }
        // Lowering the counter, never below zero, is what releases the wait in Move.
        if (counter[counterNum] > 0)
            counter[counterNum]--;
    }

    IEnumerator FadeTo(int num, float speed, float alpha)
    {
        // Starting at 0.6 and dropping 0.01 per step, the fade takes about 60 waits. Float steps
        // can leave the last alpha slightly below zero.
        while (alpha > 0)
        {
            alpha -= speed;
            sprite[num].color = new Color(1, 1, 1, alpha);
            yield return new WaitForSeconds(0.01f);
        }
    }
}
