using UnityEngine;

/// <summary>
/// Moves a hazard back and forth horizontally around the x position it had at Start.
/// </summary>
public class Gefahren : MonoBehaviour
{
    private float xStart;
    private float xAenderung;

    void Start()
    {
        xStart = transform.position.x;
        // The step is a fixed distance per frame, set once from the first frame's deltaTime.
        xAenderung = Random.Range(1f, 2f) * Time.deltaTime;
    }

    // Update is called once per frame
    void Update()
    {
        float xPos;

        xPos = transform.position.x;
        xPos = xPos + xAenderung;
        transform.position = new Vector3(xPos, transform.position.y, 0);
        // Reverses only after passing ±2 from the start, so the hazard may overshoot slightly.
        if (xPos > xStart + 2 || xPos < xStart - 2)
        {
            xAenderung = -1 * xAenderung;
        }
    }
}
