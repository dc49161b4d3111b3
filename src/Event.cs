/*
 * A disaster placed on a continent's spawn node that drains the shared PlanetHealth and can be
 * repaired with that continent's resources. Start applies the impacts once at spawn. Update then
 * reapplies them every Interval seconds and multiplies each by its Mod, so a Mod above 1 makes the
 * damage grow. EventManager calls Show and Hide on clicks, and Update builds or destroys the info
 * panel from that flag. Repair spends RepairCost, frees the spawn node and destroys the event.
 */
using UnityEngine;

public class Event : MonoBehaviour
{
    public string EventName = "Default Name";
    public string EventDesc = "Default Desc";
    public string EventInfoDesc = "Default Desc";

    public float PopImpact;
    public float PopMod;
    public float TempImpact;
    public float TempMod;
    public float OzoneImpact;
    public float OzoneMod;

    public float RepairCost;

    public AudioClip EventClip;
    private AudioSource ClickClip;
    private AudioSource RepairClip;

    Continent Owner;
    /// <summary>
    /// open tracks whether the info panel exists. The unfocused branch clears it every frame, so
    /// the next Show builds exactly one panel.
    /// </summary>
    bool open = true;

    public GameObject textPlane;

    GameObject tempPlane;
    TMPro.TextMeshProUGUI text;

    public Transform InfoPoint;
    bool Focused;

    public PlanetHealth earth;
    float Timer;
    public float Interval = 1;
    public bool ToKill;
    // Start is called before the first frame update
    void Start()
    {
        Owner = GetComponentInParent<Continent>();

        ClickClip = GetComponent<AudioSource>();
        RepairClip = GameObject.Find("RepairSource").GetComponent<AudioSource>();

        // Orients the event once, toward the world point (0, 1, 0).
        this.gameObject.transform.LookAt(new Vector3(0, 1, 0));

        earth = GameObject.Find("WorldAnchor").GetComponent<PlanetHealth>();

        // The first hit lands at spawn. Setting Timer to Interval delays the second hit by one
        // Interval.
        earth.Population -= PopImpact;
        earth.OzoneIntegrity -= OzoneImpact;
        earth.SurfaceTemperature += TempImpact;

        Timer = Interval;
    }

    // Update is called once per frame
    void Update()
    {
        if (!ToKill)
        {
            if (Focused)
            {
                if (!open)
                {

                    open = true;
                    // The panel is parented under InfoPoint so it moves with the event.
                    tempPlane = Instantiate(textPlane, InfoPoint);
                    tempPlane.GetComponent<EventInfo>().EventText.text = EventInfoDesc;
                    tempPlane.GetComponent<EventInfo>().ResourceText.text = "Cost: " + RepairCost.ToString();

                    // Population shows the loss per hit in whole people. Temperature shows only a
                    // direction, and ozone only a minus because OzoneImpact is subtracted.
                    if (PopImpact > 0.0f)
                    {
                        tempPlane.GetComponent<EventInfo>().PopText.text = "Population: " + PopImpact.ToString("f0");
                    }
                    else
                    {
                        tempPlane.GetComponent<EventInfo>().PopText.text = "Population: N/A";
                    }
                    if (TempImpact > 0.0f)
                    {
                        tempPlane.GetComponent<EventInfo>().TempText.text = "Temperature: +";
                    }
                    else if (TempImpact < 0.0f)
                    {
                        tempPlane.GetComponent<EventInfo>().TempText.text = "Temperature: -";
                    }
                    else
                    {
                        tempPlane.GetComponent<EventInfo>().TempText.text = "Temperature: N/A";
                    }
                    if (OzoneImpact > 0.0f)
                    {
                        tempPlane.GetComponent<EventInfo>().OzoneText.text = "Ozone: -";
                    }
                    else
                    {
                        tempPlane.GetComponent<EventInfo>().OzoneText.text = "Ozone: N/A";
                    }


                }
            }
            else if (!Focused)
            {
                open = false;
                Destroy(tempPlane);
            }




            if (Timer <= 0)
            {
                earth.Population -= PopImpact;
                earth.OzoneIntegrity -= OzoneImpact;
                earth.SurfaceTemperature += TempImpact;

                Timer = Interval;

                // Growth is geometric. With PopImpact 1000 and PopMod 1.5, the hits are 1000 at
                // spawn, then 1000, 1500, 2250 and so on.
                PopImpact *= PopMod;
                TempImpact *= TempMod;
                OzoneImpact *= OzoneMod;
            }

            // The countdown uses scaled time, so pausing with timeScale 0 also halts the damage.
            Timer -= Time.deltaTime;
        }
    }
    public void Show()
    {

        Focused = true;
    }
    public void Hide()
    {
        Focused = false;
    }

    public void Repair()
    {
        // Repair only goes ahead when the continent can afford the full cost. Otherwise the click
        // does nothing.
        if (GetComponentInParent<Continent>().Resources - RepairCost >= 0)
        {
            Debug.Log("REpairing");
            RepairClip.Play();
            transform.parent.GetComponentInParent<Continent>().RepairEvent(RepairCost);
            Debug.Log("REpaired");
            // Free clears the node and lowers the continent's ActiveEvents, so EventManager can
            // place a new event there.
            GetComponentInParent<SpawnNodes>().Free();
            Debug.Log("Node freed");
            Destroy(tempPlane);
            Destroy(this.gameObject);
        }
    }
}
