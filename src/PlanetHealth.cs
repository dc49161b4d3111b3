/*
 * Tracks the planet's population, surface temperature and ozone, which events damage. It drifts
 * them back toward healthy values, draws them to the HUD and ends the game on failure. Each frame
 * it first checks the loss limits, then applies the recovery deltas every interval seconds, then
 * updates bars and text. OpenLoose swaps the HUD for the loss screen with the final stats and sets
 * GameOver. That stops this Update and, through GetGameState, stops EventManager.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class PlanetHealth : MonoBehaviour
{
    [HideInInspector]
    public float Population;
    [HideInInspector]
    public float SurfaceTemperature;
    [HideInInspector]
    public float OzoneIntegrity;

    public Image PopBar;
    public Image TempBar;
    public Image OzoneBar;

    public TextMeshProUGUI PopText;
    public TextMeshProUGUI TempText;
    public TextMeshProUGUI OzoneText;

    public CanvasGroup LooseCanvas;
    public CanvasGroup HUD;
    public AudioSource LoooseSource;

    private float timer;
    public float interval;

    public float PopDelta;
    public float TempDelta;
    public float OzoneDelta;


    [Header("Loser options")]

    private bool GameOver = false;
    public Timer timerScript;

    public TextMeshProUGUI time;
    public TextMeshProUGUI endPop;
    public TextMeshProUGUI endTemp;
    public TextMeshProUGUI endOzone;

    public bool GetGameState()
    {
        return GameOver;
    }
    public void Start()
    {
        Population = 7000000000;
        SurfaceTemperature = 14.7f;
        OzoneIntegrity = 1.0f;
    }

    public void Update()
    {
        if (!GameOver)
        {
            // Any one limit ends the game: population below 100000, temperature outside 8.9 to
            // 18.9, or ozone below 0.1.
            if (Population < 100000)
            {
                Debug.Log("Pop");
                OpenLoose();
            }


            if (SurfaceTemperature < 8.9 || SurfaceTemperature > 18.9)
            {
                Debug.Log("Temp");
                OpenLoose();
            }

            if (OzoneIntegrity < 0.1)
            {
                Debug.Log("Ozone");
                OpenLoose();
            }

            if (timer <= 0)
            {
                // Recovery is skipped, not clamped, when it would pass the cap, so population can
                // stay just under its starting value.
                if (Population + PopDelta <= 7000000000)
                {
                    Population += PopDelta;
                }

                // Temperature is pushed toward 13.9 from both sides; at or above it, TempDelta is
                // subtracted.
                if (SurfaceTemperature < 13.9)
                {
                    SurfaceTemperature += TempDelta;

                }
                else
                {

                    SurfaceTemperature -= TempDelta;
                }

                if (OzoneIntegrity + OzoneDelta <= 1.0f)
                {
                    OzoneIntegrity += OzoneDelta;
                }

                timer = interval;
            }

            timer -= Time.deltaTime;



            PopBar.fillAmount = Population / 7000000000;
            // Maps the 8.9 to 18.9 survival band onto 0 to 1, so 14.7 gives 0.58.
            TempBar.fillAmount = (SurfaceTemperature - 8.9f) / 10;
            OzoneBar.fillAmount = OzoneIntegrity;

            PopText.text = Population.ToString("F0");
            TempText.text = SurfaceTemperature.ToString("F1") + "°C";
            // Ozone is shown as a truncated whole percent, so 0.876 gives 87%.
            OzoneText.text = ((int)(OzoneIntegrity * 100)).ToString() + "%";
        }
        }

        public void OpenLoose()
    {
        LoooseSource.Play();
        HUD.alpha = 0;
        HUD.blocksRaycasts = false;
        HUD.interactable = false;


        LooseCanvas.alpha = 1;
        LooseCanvas.blocksRaycasts = true;
        LooseCanvas.interactable = true;

        time.text = timerScript.Years + " Years  " + timerScript.Months + " Months";
        // Final values below zero are shown as 0.
        if (Population < 0)
        {
            endPop.text = "0";

        }
        else
        {
            endPop.text = Population.ToString("F0");

        }
        endTemp.text = SurfaceTemperature.ToString("F1") + "°C";
        if (OzoneIntegrity < 0)
        {
            endOzone.text = 0 + "%";
        }
        else
        {
            endOzone.text = ((int)(OzoneIntegrity * 100)).ToString() + "%";
        }

        GameOver = true;

      }

}
