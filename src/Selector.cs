/*
 * Slides a selection marker between slots spaced xOffset apart, and wraps around at both ends.
 * ChangeValue updates index and offset together, and Update eases the marker toward startPosition
 * plus offset.
 */
using UnityEngine;

public class Selector : MonoBehaviour
{
    public RectTransform[] prefabs;
    public Vector2 startPosition;
    public float xOffset;
    private Vector3 newPos;
    private float offset;
    public float speed = 30;
    public float smooth = 10;
    public int index;

    void Start()
    {
    }

    void Update()
    {
        newPos = Vector3.MoveTowards(newPos, startPosition + new Vector2(offset, 0), Time.deltaTime * speed);
        transform.localPosition = Vector2.Lerp(transform.localPosition, newPos, Time.deltaTime * smooth);
    }

    public void ChangeValue(bool left)
    {
        if(left)
        {
            if(index != 0)
            {
                index--;
                // Keeps offset equal to index times xOffset.
                offset -= xOffset;
            }
            else
            {
                index = prefabs.Length - 1;
                // Wrapping left from the first slot jumps to the last one. With 3 prefabs and an
                // xOffset of 100, index becomes 2 and offset becomes 200.
                offset = xOffset * index;
            }
        }
        else
        {
            if (index != prefabs.Length - 1)
            {
                index++;
                offset += xOffset;
            }
            else
            {
                index = 0;
                // Wrapping right from the last slot returns to the first, where offset is 0.
                offset = 0;
            }
        }
    }
}
