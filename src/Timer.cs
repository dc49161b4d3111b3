/*
 * Advances and shows an in-game calendar that PlanetHealth reads for the loss screen. Each physics
 * step adds 0.06 to FloatTimer, and each time it reaches 2 a month passes. Month 13 rolls over to
 * month 1 of a new year.
 */
using UnityEngine;
using TMPro;

public class Timer : MonoBehaviour
{
    public float FloatTimer;
    public int Months;
    public int Years;
    public int Display;


    public TextMeshProUGUI TimerDisplay;
    // Start is called before the first frame update
    void Start()
    {
        FloatTimer = 0;
        Years = 1;
        Months = 1;
    }

    private void FixedUpdate()
    {
        TimerDisplay.text = "Year " + Years.ToString() + " : Month " + Months.ToString();

        FloatTimer += 0.06f;

        if (FloatTimer >= 2)
        {
            FloatTimer = 0f;
            Months += 1;

            if (Months == 13)
            {
                Months = 1;
                Years += 1;
            }
        }
    }
}
