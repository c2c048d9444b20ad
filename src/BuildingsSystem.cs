/*
 * Groups buildings that are captured together and gates their capture on other groups. Once the
 * conditions hold, it marks every building as capturable. captureFinish then captures them all and
 * registers each with the GameManager.
 */
using UnityEngine;
using WelreNo;

public class BuildingsSystem : MonoBehaviour
{
    public GameObject[] buildings;
    public bool capturedAtStart;
    public GameObject[] conditionToCapture;
    public bool allZoneToCapture;
    public bool captured;

    private GameManager gm;
    private bool m_bCanCapture;

    void Start()
    {
        gm = GameManager.Instance;
        captured = false;
        // gm is set before this because captureFinish uses it.
        if(capturedAtStart)
        {
            captureFinish();
        }

    }

    void Update()
    {
        // m_bCanCapture latches, so the white capturable highlight is applied once, on the first
        // frame CanCapture holds.
        if(!m_bCanCapture && CanCapture())
        {
            m_bCanCapture = true;
            int count = buildings.Length;
            for (int i = 0; i < count; i++)
            {
                buildings[i].GetComponent<BuildingSystem>().ShowCanCapture();
            }
        }
    }
	

    //permet de capturer tous les batiments du buildingsSystem
    public void captureFinish()
    {
        int count = buildings.Length; 
        for(int i = 0; i < count; i++)
        {
            buildings[i].GetComponent<BuildingSystem>().Captured();
            gm.AddBuilding(buildings[i]);
        }
        captured = true;
    }

    public bool CanCapture()
    {
        // With no conditions, capture is open. allZoneToCapture true needs every listed group
        // captured, and false needs any one. With three groups and only the second captured, false
        // returns true at i = 1; with none captured, the loop ends and returns false.
        bool canCapture = allZoneToCapture;

        if(conditionToCapture.Length == 0)
        {
            return true;
        }

        int count = conditionToCapture.Length;
        for(int i = 0; i < count; i++)
        {
            BuildingsSystem bs = conditionToCapture[i].GetComponent<BuildingsSystem>();
            if(!bs.isCaptured())
            {
                if(allZoneToCapture)
                {
                    return false;
                }
            }
            else if(!allZoneToCapture)
            {
                return true;
            }
        }

        return canCapture;
    }

    public bool isCaptured()
    {
        return captured;
    }

    public void ShowHighLightBuildings()
    {
        // Hover highlighting applies only to groups that can be captured and are not captured yet.
        if(!captured && m_bCanCapture)
        {
            int count = buildings.Length;
            for (int i = 0; i < count; i++)
            {
                buildings[i].GetComponent<BuildingSystem>().Show();
            }
        }
    }

    public void HideHighLightBuildings()
    {
        if (!captured && m_bCanCapture)
        {
            int count = buildings.Length;
            for (int i = 0; i < count; i++)
            {
                buildings[i].GetComponent<BuildingSystem>().Hide();
            }
        }
    }
}
