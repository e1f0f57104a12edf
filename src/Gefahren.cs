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
        // The speed in units per second; each frame moves it by speed times deltaTime.
        xAenderung = Random.Range(1f, 2f);
    }

    // Update is called once per frame
    void Update()
    {
        float xPos;

        xPos = transform.position.x;
        xPos = xPos + xAenderung * Time.deltaTime;
        transform.position = new Vector3(xPos, transform.position.y, 0);
        // Reverses only after passing ±2 from the start, so the hazard may overshoot slightly.
        if (xPos > xStart + 2 || xPos < xStart - 2)
        {
            xAenderung = -1 * xAenderung;
        }
    }
}
