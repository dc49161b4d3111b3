/*
 * Shows the resource bar, count and name of whichever continent the player last clicked. A left
 * click raycasts from the main camera. A Continent-tagged hit selects that object's Continent, an
 * Event-tagged hit selects the Continent above the event, and a Planet-tagged hit clears the
 * selection and resets the panel. While a continent is selected, each frame draws its current
 * resources into the bar and text.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;

public class ContinentUIManager : MonoBehaviour
{
    public Image ResourceBar;
    public TextMeshProUGUI ResourceText;
    public TextMeshProUGUI ContinentName;
    public Continent ContinentInfo;
    public float ResourcePercentages;

    // Start is called before the first frame update
    void Start()
    {
        ContinentInfo = null;
        ResourcePercentages = 1;
    }

    // Update is called once per frame
    void Update()
    {
        if (ContinentInfo != null)
        {
            Debug.Log("###########" + ContinentInfo.gameObject.name);
            // The bar fill is the share of capacity, so 1500 of 3000 gives 0.5.
            ResourcePercentages = (ContinentInfo.Resources / ContinentInfo.MaxResources);

            ResourceBar.fillAmount = ResourcePercentages;
            // Resources are shown rounded to a whole number.
            ResourceText.text = (Mathf.Round(ContinentInfo.Resources)).ToString();
        }

        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit hit = new RaycastHit();

            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit) && hit.transform.gameObject.tag == "Continent")
            {
                Debug.Log(this.gameObject.name);
                ContinentInfo = hit.transform.gameObject.GetComponent<Continent>();
                ContinentName.text = ContinentInfo.name;
                return;
            }
            else if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit) && hit.transform.gameObject.tag == "Event")
            {
                // Clicking an event shows the continent it sits on.
                ContinentInfo = hit.transform.gameObject.GetComponentInParent<Continent>();
                ContinentName.text = ContinentInfo.name;
                return;
            }
            else if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit) && hit.transform.gameObject.tag == "Planet")
            {
                // Clicking bare planet deselects. A ratio of 1 shows a full bar with the plain
                // label instead of a number.
                ContinentInfo = null;
                ResourcePercentages = 1;
                ResourceText.text = "Resources";
                ContinentName.text = "";
                ResourceBar.fillAmount = ResourcePercentages;

            }
           
        }
       
    }
}
